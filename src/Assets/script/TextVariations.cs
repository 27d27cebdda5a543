/*
 * Picks one of five praise words at random for the child TextMesh, tints it red to yellow and
 * tilts it up to 30 degrees.
 */
using UnityEngine;

public class TextVariations: MonoBehaviour
{
    private TextMesh t;
    private string[] texts = { "Great!", "Awesome!", "Super!", "Clever!", "Brilliant!"};

    void Start()
    {
        t = GetComponentInChildren<TextMesh>();

        t.text = texts[Random.Range(0, texts.Length)];
        t.color = new Color(1, Random.Range(0.0f, 1.0f), 0);
        t.transform.rotation = Quaternion.Euler(0, 0, Random.Range(-30.0f, 30.0f));
    }

    void Update()
    {

    }
}
