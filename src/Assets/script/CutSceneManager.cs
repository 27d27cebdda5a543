/*
 * Runs one of four scripted dialog scenes, chosen by sceneNb. Each press of Jump or Switch
 * Direction raises nbKeyDown, and the active scene method plays the leave and arrival animations
 * for that step. The final step starts a coroutine that loads the next scene after two seconds.
 * Every animated object is looked up by name with GameObject.Find, which only returns active
 * objects, so each named object must be active in the loaded scene. Escape either quits from the
 * untouched intro or returns to the intro.
 */
using UnityEngine;
using System.Collections;

// manages all scenes, depending on sceneNb
public class CutSceneManager: MonoBehaviour
{
    // 0 => intro, 1 => toolate, 2 => win, 3 => not enough animals
    public int sceneNb;
    /// <summary>
    /// Counts presses since the scene loaded. Each scene method compares it against its own step
    /// numbers, and presses past the last step match no branch and do nothing.
    /// </summary>
    private int nbKeyDown = 0;

    public GameObject fox, spirit;

    public GUISkin skin;

    /// <summary>
    /// Scenes 1 to 3 share the same opening of black backdrop, fox arrival and first dialog line.
    /// Scene 0 shows nothing new until the first press.
    /// </summary>
    void Start()
    {
        if (sceneNb == 1)
        {
            GameObject.Find("black").GetComponent<Animation>().Play("dialogArrival");
            GameObject.Find("foxyRoot").GetComponent<Animation>().Play("foxyArrival");

            GameObject.Find("dialogLine0").GetComponent<Animation>().Play("dialogArrival");
        }
        else if (sceneNb == 2)
        {
            GameObject.Find("black").GetComponent<Animation>().Play("dialogArrival");
            GameObject.Find("foxyRoot").GetComponent<Animation>().Play("foxyArrival");

            GameObject.Find("dialogLine0").GetComponent<Animation>().Play("dialogArrival");
        }
        else if (sceneNb == 3)
        {
            GameObject.Find("black").GetComponent<Animation>().Play("dialogArrival");
            GameObject.Find("foxyRoot").GetComponent<Animation>().Play("foxyArrival");

            GameObject.Find("dialogLine0").GetComponent<Animation>().Play("dialogArrival");
        }
    }

    /// <summary>
    /// The two-second wait lets the leave animations started in the same step play before the scene
    /// is replaced.
    /// </summary>
    IEnumerator NextLevel(string name)
    {
        yield return new WaitForSeconds(2);
        Application.LoadLevel(name);
        yield return null;
    }

    void SceneIntro()
    {
        if (Input.GetButtonDown("Jump") || Input.GetButtonDown("Switch Direction"))
        {
            nbKeyDown++;

            if (nbKeyDown == 1)
            {
                GameObject.Find("dialogLineEnter").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine0").GetComponent<Animation>().Play("dialogArrival");
                // title
                GameObject.Find("title").GetComponent<Animation>().Play("titleLeave");
            }
            else if (nbKeyDown == 2)
            {
                GameObject.Find("dialogLine0").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("spiritRoot").GetComponent<Animation>().Play("spiritArrival");
                GameObject.Find("dialogLine1").GetComponent<Animation>().Play("dialogArrival");
            }
            else if (nbKeyDown == 3)
            {
                GameObject.Find("spiritRoot").GetComponent<Animation>().Play("spiritGoAway");

                GameObject.Find("dialogLine1").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine2").GetComponent<Animation>().Play("dialogArrival");

                GameObject.Find("foxyRoot").GetComponent<Animation>().Play("foxyArrival");
            }
            else if (nbKeyDown == 4)
            {
                GameObject.Find("black").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine2").GetComponent<Animation>().Play("dialogLeave");

                GameObject.Find("foxyRoot").GetComponent<Animation>().Play("foxyGoAway");
                
                StartCoroutine(NextLevel("game"));
            }
        }
    }

    /// <summary>
    /// Has a single step: any first press returns to the intro.
    /// </summary>
    void SceneTooLate()
    {
        if (Input.GetButtonDown("Jump") || Input.GetButtonDown("Switch Direction"))
        {
            nbKeyDown++;

            if (nbKeyDown == 1)
            {
                GameObject.Find("black").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine0").GetComponent<Animation>().Play("dialogLeave");

                GameObject.Find("foxyRoot").GetComponent<Animation>().Play("foxyComeBack");

                StartCoroutine(NextLevel("intro"));
            }
        }
    }

    void SceneWin()
    {
        if (Input.GetButtonDown("Jump") || Input.GetButtonDown("Switch Direction"))
        {
            nbKeyDown++;

            if (nbKeyDown == 1)
            {
                GameObject.Find("spiritRoot").GetComponent<Animation>().Play("spiritArrival");
                GameObject.Find("dialogLine0").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine1").GetComponent<Animation>().Play("dialogArrival");
            }
            else if (nbKeyDown == 2)
            {
                GameObject.Find("dialogLine1").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine2").GetComponent<Animation>().Play("dialogArrival");
            }
            else if (nbKeyDown == 3)
            {
                GameObject.Find("dialogLine2").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine3").GetComponent<Animation>().Play("dialogArrival");

                // Setting emissionRate to 0 stops new particles while the existing ones live out
                // their lifetime.
                GameObject.Find("spiritRoot").GetComponentInChildren<ParticleSystem>().emissionRate = 0;
            }
            else if (nbKeyDown == 4)
            {
                GameObject.Find("dialogLine3").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine4").GetComponent<Animation>().Play("dialogArrival");
            }
            else if (nbKeyDown == 5)
            {
                GameObject.Find("dialogLine4").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine5").GetComponent<Animation>().Play("dialogArrival");
            }

            // This is a plain if rather than else if, but it tests a value no earlier branch uses,
            // so only one branch runs per press.
            if (nbKeyDown == 6)
            {
                GameObject.Find("black").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine5").GetComponent<Animation>().Play("dialogLeave");

                GameObject.Find("foxyRoot").GetComponent<Animation>().Play("foxyComeBack");
                GameObject.Find("spiritRoot").GetComponent<Animation>().Play("spiritComeBack");

                StartCoroutine(NextLevel("intro"));
            }
        }
    }

    void SceneNotEnough()
    {
        if (Input.GetButtonDown("Jump") || Input.GetButtonDown("Switch Direction"))
        {
            nbKeyDown++;

            if (nbKeyDown == 1)
            {
                GameObject.Find("spiritRoot").GetComponent<Animation>().Play("spiritArrival");
                GameObject.Find("dialogLine0").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine1").GetComponent<Animation>().Play("dialogArrival");
            }
            else if (nbKeyDown == 2)
            {
                GameObject.Find("dialogLine1").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine2").GetComponent<Animation>().Play("dialogArrival");
            }
            else if (nbKeyDown == 3)
            {
                GameObject.Find("dialogLine2").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine3").GetComponent<Animation>().Play("dialogArrival");
            }
            else if (nbKeyDown == 4)
            {
                GameObject.Find("dialogLine3").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine4").GetComponent<Animation>().Play("dialogArrival");

                GameObject.Find("spiritRoot").GetComponent<Animation>().Play("spiritGoAway");
            }
            if (nbKeyDown == 5)
            {
                GameObject.Find("black").GetComponent<Animation>().Play("dialogLeave");
                GameObject.Find("dialogLine4").GetComponent<Animation>().Play("dialogLeave");

                GameObject.Find("foxyRoot").GetComponent<Animation>().Play("foxyComeBack");

                StartCoroutine(NextLevel("intro"));
            }
        }
    }
    /// <summary>
    /// sceneNb values outside 0 to 3 run no dialog; only the Escape handling below applies.
    /// </summary>
    void Update()
    {
        if (sceneNb == 0)
            SceneIntro();
        if (sceneNb == 1)
            SceneTooLate();
        if (sceneNb == 2)
            SceneWin();
        if (sceneNb == 3)
            SceneNotEnough();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Quitting happens only on the intro scene before any press; everywhere else, Escape
            // reloads the intro.
            if (Application.loadedLevelName == "intro" && nbKeyDown == 0)
                Application.Quit();
            else
                Application.LoadLevel("intro");
        }
    }
}
