/*
 * Player fox: it runs along x at a constant signed speed that Switch Direction flips. Jump allows
 * up to two jumps before landing, and a Run, Jump or Fall state picks the animation crossfades.
 * Animals report in through AddAnimal, and a 140-second countdown ends the level in tooLate.
 * Inside the ending trigger, reaching the spirit loads win or notEnoughAnimals. OnGUI draws the
 * goal text, the animal count and the remaining seconds with a black outline.
 */
using UnityEngine;

public class Fox: MonoBehaviour
{
    public float maxSpeed = 3.0f;
    public float jumpSpeed = 5.0f;

    private CharacterController controller;
    private Vector3 ySpeed = Vector3.zero;
    private Vector3 speed;
    /// <summary>
    /// Signed horizontal speed: its magnitude stays maxSpeed and its sign is the run direction.
    /// </summary>
    private float algebricSpeed;

    private int nbJumpsMax = 2;
    /// <summary>
    /// Reset to nbJumpsMax only on landing. The jump from the ground counts too, so one more jump
    /// is left in the air.
    /// </summary>
    private int nbJumpsLeft = 2;

    enum State
    {
        Run, Jump, Fall,
    };

    private State state;
    private Animation anim;
    private float timeSinceStateStart = 0.0f;

    public GameObject impulsion;
    public GameObject leafExplosion;

    public GUISkin skin;

    /// <summary>
    /// Seconds left before the level is lost.
    /// </summary>
    private float timeCount = 140.0f;
    private int nbAnimals = 0;

    public Transform spirit;
    private bool ending = false;

    void Start()
    {
        controller = GetComponent<CharacterController>();
        
        anim = GetComponentInChildren<Animation>();
        algebricSpeed = maxSpeed;

        anim["fox_001_run"].speed = 4;
        anim.Play("fox_001_run");

        anim["fox_002_jump"].speed = 3.3f;
        anim["fox_003_fall"].speed = 3.0f;

        state = State.Run;

        nbAnimals = 0;
    }

    public void AddAnimal()
    {
        nbAnimals++;
    }

    void Update()
    {
        timeCount -= Time.deltaTime;

        if (Input.GetButtonDown("Switch Direction"))
        {
            algebricSpeed = -algebricSpeed;
            // Only the animated model is turned; the controller still moves by the sign of
            // algebricSpeed.
            anim.transform.Rotate(0, 180, 0);
            Instantiate(impulsion, transform.position, Quaternion.identity);
            // for effect only when running
            if (state == State.Run)
            {
                Instantiate(leafExplosion, transform.position, Quaternion.identity);
            }
        }

        // jump at two heights
        if (Input.GetButtonDown("Jump") && nbJumpsLeft > 0)
        {
            // The vertical speed is replaced, not added to, so an air jump restarts at jumpSpeed
            // however fast the fox was falling.
            ySpeed = jumpSpeed * Vector3.up;

            // Rewinds the clip so a second jump plays it again from the start.
            if (anim.IsPlaying("fox_002_jump"))
                anim["fox_002_jump"].normalizedTime = 0.0f;

            anim.CrossFade("fox_002_jump", 0.1f);
            Instantiate(impulsion, transform.position, Quaternion.identity);

            // for effect only when running
            if (state == State.Run)
            {
                Instantiate(leafExplosion, transform.position, Quaternion.identity);
            }
            state = State.Jump;
            timeSinceStateStart = 0.0f;

            nbJumpsLeft--;
        }
        else if (controller.isGrounded)
        {
            ySpeed = Vector3.zero;
            anim.CrossFade("fox_001_run", 0.05f);
            if (state != State.Run)
            {
                state = State.Run;
                Instantiate(leafExplosion, transform.position, Quaternion.identity);
                
                timeSinceStateStart = 0.0f;
                nbJumpsLeft = nbJumpsMax;
            }
        }
        else
        {
            // gravity
            ySpeed += Physics.gravity * Time.deltaTime;
        }

        speed = algebricSpeed * Vector3.right + ySpeed;
        controller.Move(speed * Time.deltaTime);

        // fix position
        controller.transform.position -= controller.transform.position.z * Vector3.forward;

        timeSinceStateStart += Time.deltaTime;

        // With jumpSpeed 5 and gravity 9.81, the apex comes at about 0.51 s, so the fall clip
        // starts on the way down.
        if (state == State.Jump && timeSinceStateStart > 0.7f)
        {
            anim.CrossFade("fox_003_fall", 0.3f);
            state = State.Fall;
            timeSinceStateStart = 0.0f;
        }

        // The timeout is checked first, so it still ends the level inside the ending zone.
        if (timeCount <= 0.0f)
        {
            Application.LoadLevel("tooLate");
        }
        else if (ending)
        {
            // Winning needs the fox to the right of the spirit by less than 3 units, and nbAnimals
            // > 24 means at least 25 animals.
            if (transform.position.x > spirit.position.x)
            {
                if (Mathf.Abs(transform.position.x - spirit.position.x) < 3.0f)
                {
                    if (nbAnimals > 24)
                        Application.LoadLevel("win");
                    else
                        Application.LoadLevel("notEnoughAnimals");
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("intro");
        }
    }

    /// <summary>
    /// Draws only the four black offset copies, so the caller can draw the centered text itself
    /// with its own colored markup. GUI.color is then restored.
    /// </summary>
    void OutlinedLabelBlackOnly(int x, int y, int w, int h, string name)
    {
        Color saveColor = GUI.color;
        GUI.color = Color.black;

        GUI.Label(new Rect(x - 1, y, w, h), name);
        GUI.Label(new Rect(x + 1, y, w, h), name);
        GUI.Label(new Rect(x, y - 1, w, h), name);
        GUI.Label(new Rect(x, y + 1, w, h), name);
        
        GUI.color = saveColor;
    }

    /// <summary>
    /// Same outline, followed by the text in the previous GUI.color.
    /// </summary>
    void OutlinedLabel(int x, int y, int w, int h, string name)
    {
        Color saveColor = GUI.color;
        GUI.color = Color.black;

        GUI.Label(new Rect(x - 1, y, w, h), name);
        GUI.Label(new Rect(x + 1, y, w, h), name);
        GUI.Label(new Rect(x, y - 1, w, h), name);
        GUI.Label(new Rect(x, y + 1, w, h), name);

        GUI.color = saveColor;
        GUI.Label(new Rect(x, y, w, h), name);
    }

    void OnGUI()
    {
        // Font size and alignment are set on the assigned skin's label style on every call. Each
        // label uses the full screen rect, so alignment alone places it top center, bottom right
        // or bottom left.
        GUI.skin = skin;

        int w = Screen.width, h = Screen.height;

        GUI.skin.label.fontSize = 20;

        GUI.skin.label.alignment = TextAnchor.UpperCenter;
        OutlinedLabel(0, 0, w, h, "Find animals and get Moo before he leaves");


        GUI.skin.label.alignment = TextAnchor.LowerRight;

        // The outline copies carry no color tag, so GUI.color draws them black, and only the
        // centered copy adds the green tag.
        OutlinedLabelBlackOnly(0, 0, w, h, "Growing Herd\n<size=80>" + nbAnimals + "</size>\nanimals");

        GUI.Label(new Rect(0, 0, w, h), "Growing Herd\n<size=80><color=#008000ff>" + nbAnimals + "</color></size>\nanimals");

        GUI.skin.label.alignment = TextAnchor.LowerLeft;
        // The cast truncates: 9.7 seconds shows 9.
        OutlinedLabelBlackOnly(0, 0, w, h, "Remaining Time\n<size=80>" + (int)timeCount + "</size>\nseconds");

        GUI.Label(new Rect(0, 0, w, h), "Remaining Time\n<size=80><color=#800000ff>" + (int)timeCount + "</color></size>\nseconds");
    }

    void OnTriggerEnter(Collider c)
    {
        // Only the trigger named ending counts; the flag lasts while the fox is inside it.
        if (c.name == "ending")
            ending = true;
    }

    void OnTriggerExit(Collider c)
    {
        if (c.name == "ending")
            ending = false;
    }
}
