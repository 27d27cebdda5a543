using UnityEngine;

// destroy a GameObject after a certain delay
public class DelayedKill: MonoBehaviour
{
    public float delay;

    void Start()
    {
        // delay is in seconds, counted from Start.
        Destroy(gameObject, delay);
    }
}
