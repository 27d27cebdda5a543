/*
 * Collectible animal: when the object named fox enters its trigger, it registers with that Fox,
 * drops its collider and starts following the fox. It follows at a random offset plus a slow
 * elliptical sway, easing toward the target each frame. On pickup it switches to the follow
 * animation if one is set and moves its model or particle child back ten units. It then spawns the
 * praise text, and a leaf ring parented to itself.
 */
using UnityEngine;

public class Animal: MonoBehaviour
{
    public string animalName = string.Empty;
    public float defaultAnimSpeed = 0.3f;
    public string followAnimName = string.Empty;
    public float followAnimSpeed = 1.0f;

    private bool isFollowing = false;
    private Transform target;
    private Vector3 dist;
    private Animation anim;
    private ParticleSystem ps;

    // smooth move
    private float xAmplitude, yAmplitude, speed;
    // feedback
    public GameObject text;

    public Color[] colors;

    void Start()
    {
        // Random offset from the fox of up to 4 units in x and y, with z left at 0.
        dist = new Vector3(Random.Range(-4.0f, 4.0f), Random.Range(-4.0f, 4.0f));

        anim = GetComponentInChildren<Animation>();

        if (anim != null)
        {
            // default animation
            anim[anim.clip.name].speed = defaultAnimSpeed;
        }
        else
        {
            ps = GetComponentInChildren<ParticleSystem>();
        }
        // random color
        SkinnedMeshRenderer smr = GetComponentInChildren<SkinnedMeshRenderer>();

        if (smr != null)
        {
            Material m = smr.material;
            // The tint is picked from the instance ID. For example, ID -14 with 4 colors gives 14
            // % 4 = 2, so colors[2].
            m.color = colors[Mathf.Abs(GetInstanceID()) % colors.Length];
        }

        xAmplitude = Random.Range(-1.5f, 1.5f);
        yAmplitude = Random.Range(-1.5f, 1.5f);
        speed = Random.Range(0.01f, 0.04f);
    }

    void Update()
    {
        if (isFollowing)
        {
            // p traces an ellipse with half-axes |xAmplitude| and |yAmplitude|, going round once
            // every 2π seconds.
            Vector3 p = xAmplitude * Vector3.right * Mathf.Cos(Time.time) + 
                yAmplitude * Vector3.up * Mathf.Sin(Time.time);

            // Each frame the animal covers a fixed fraction (0.01 to 0.04) of the remaining gap.
            // With speed 0.02 and a gap of 10, it moves 0.2, so the easing depends on frame rate.
            transform.position = Vector3.Lerp(transform.position, target.transform.position + dist + p, speed);
            
        }
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.name == "fox")
        {
            isFollowing = true;
            // count one more fellow
            c.GetComponent<Fox>().AddAnimal();

            target = c.transform;

            // kill colliders
            Destroy(GetComponentInChildren<Collider>());
            
            
            if (followAnimName != string.Empty && anim != null)
            {
                // follow animation
                anim[followAnimName].speed = followAnimSpeed;
                anim.CrossFade(followAnimName);
            }

            if (anim != null)
            {
                // hide model
                anim.transform.localPosition = -10.0f * Vector3.forward;
            }
            else
            {
                ps.transform.localPosition = -10.0f * Vector3.forward;
            }

            // feedback
            Instantiate(text, transform.position, Quaternion.identity);
            // circle leaves
            Vector3 pos = transform.position;
            if (anim != null)
            {
                pos = anim.transform.position;
            }
            else
            {
                pos = ps.transform.position;
            }
            GameObject go = (GameObject)Instantiate(circleLeaves, pos, Quaternion.identity);
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
        }
    }

    public GameObject circleLeaves;
}
