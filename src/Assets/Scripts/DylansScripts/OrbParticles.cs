/*
 * Makes a Unity particle system's particles circle this object's center instead of moving on their
 * own. Start builds one RotateParticle for each particle to be shown, each with a random radius.
 * Every frame, Update advances each RotateParticle and then copies its position, and for a while
 * its fading-in color, onto the live particle with the same index. When orbits is false, the
 * object watches its TileItem. Once the TileItem reports Dying, it fades every particle out, plays
 * the "Free Death" animation and destroys itself half a second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrbParticles : MonoBehaviour
{
    #region FIELDS

    private List<RotateParticle> myParticles;

    public bool orbits;
    public int particleCount = 300;
    public int bonusParticles = 0;

    public bool UsesSceneScale = true;
    private float scale = 2f;

    public Color color;

    Animator anim;
     TileItem tile;
    bool dying = false;
    #endregion

    void Awake()
    {
        // Tile and animator are only fetched when orbits is false, and Update reads tile only
        // under the same condition, because && short-circuits.
        if (orbits == false)
        {
            tile = gameObject.transform.GetComponent<TileItem>();
            anim = GetComponent<Animator>();
            anim.enabled = false;
        }
    }

    void Start()
    {
        myParticles = new List<RotateParticle>();

        if (UsesSceneScale == true)
        {
            scale = Scene_Puzzle.Scale;
        }

        for (int r = 0; r < particleCount + bonusParticles; r++)
        {
            // The square root of a uniform value spreads radii evenly over the disc's area rather
            // than bunching them at the center. The int Random.Range excludes its upper bound. For
            // example, with particleCount 300, scale 2 and a draw of 9000: sqrt(9000/π) ≈ 53.5,
            // then /100 gives 0.535, then ×2 gives about 1.07.
            float rad = Mathf.Sqrt(Random.Range(1, particleCount * 30) / Mathf.PI) / 100f * scale;
            myParticles.Add(new RotateParticle(rad, scale));

            myParticles[myParticles.Count - 1].color = color;
        }
        // From here on particleCount includes the bonus particles, so Update drives every
        // RotateParticle that was built.
        particleCount += bonusParticles;
    }

    void Update()
    {
        if (orbits == false && tile.Dying == true && dying == false)
        {
            dying = true;

            anim.Play("Free Death");
            for (int r = 0; r < myParticles.Count; r++)
            {
                myParticles[r].Die();
            }

            // The half-second delay matches the longest fade-out time that RotateParticle.Die
            // picks (0.3 to 0.5 seconds). Destroy is called by name through Invoke.
            Invoke("Destroy", .5f);
            anim.enabled = true;
        }

        for (int r = 0; r < myParticles.Count; r++)
        {
            myParticles[r].Update();
        }

        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.maxParticles];
        int count = particleSystem.GetParticles(particles);

        for (int i = 0; i < count; i++)
        {
            // Live particles beyond the built list are killed with a negative lifetime, and
            // emission is stopped. This also keeps myParticles[i] in range below.
            if (i >= particleCount)
            {
                particles[i].lifetime = -1;
                particleSystem.emissionRate = 0;
            }
            else
            {
                if (particles[i].lifetime < 1f)
                {
                    // Lifetime is topped back up before it runs out, so the particle system never
                    // expires a particle that is being steered.
                    particles[i].lifetime = 10;
                }

                particles[i].position = myParticles[i].GetPosition();

                if (myParticles[i].ChangingColors == true)
                {
                    particles[i].color = myParticles[i].color;

                    // Color copying stops once the fade-in reaches an alpha of exactly 1, which is
                    // the default maxAlpha.
                    if (particles[i].color.a == 1)
                    {
                        myParticles[i].ChangingColors = false;
                    }
                }

                // This runs once per particle. The SetUp flag keeps the size from being multiplied
                // by scale on every frame.
                if (myParticles[i].SetUp == false)
                {
                    particles[i].velocity = Vector3.zero;
                    particles[i].axisOfRotation = new Vector3(Random.Range(-.1f, .1f), Random.Range(-0.1f, 0.1f));

                    myParticles[i].SetUp = true;

                    particles[i].size *= scale;
                }
            }
        }

        particleSystem.SetParticles(particles, count);
    }

    void Destroy()
    {
        Destroy(gameObject);
    }
}

class RotateParticle
{
    #region FIELDS

    /// <summary>
    /// These fields describe a second, smaller circle. Its radius is up to a tenth of Radius, and
    /// it has its own speed and angle. It is added on top of the main orbit as a wobble.
    /// </summary>
    float vel2;
    float rad2;
    float t2;

    public bool SetUp = false;

    bool dying = false;

    float maxAlpha = 1f;
    float scaleMod = 1f;
    float fadeTime = 0.5f;

    public bool ChangingColors = true;
    #endregion

    #region PROPERTIES

    public float Velocity { get; set; }

    public Color color { get; set; }

    public float Radius { get; set; }

    public float T { get; set; }

    public bool Dying { get { return dying; } }

    /// <summary>
    /// True only after Die has been called and the alpha has faded to 0.
    /// </summary>
    public bool Dead { get { return dying && color.a <= 0; } }

    public Vector2 currPosition = Vector2.zero;
    #endregion

    public RotateParticle(float r, float scale)
    {
        BuildRotateParticle(r, scale);
    }

    void BuildRotateParticle(float r, float scale)
    {
        Radius = r;
        Velocity = Random.Range(-1.8f, 1.8f) * scale;
        // Dividing by 5·r makes angular speed inversely proportional to radius, so outer particles
        // move at a similar linear speed. The random sign sets the direction of travel. For
        // example, a draw of 1 with scale 2 and r 1.07 gives 2/5.35 ≈ 0.37 radians per second.
        Velocity /= 5f * r;
        T = Random.Range(0, Mathf.PI * 2);

        rad2 = Random.Range(0, Radius * .1f);
        vel2 = Random.Range(-2f, 2f) * scale;
        t2 = Random.Range(0, Mathf.PI * 2);
    }

    public void SetScaleAlpha(float targetScale, float targetAlpha)
    {
        maxAlpha = targetAlpha;
        scaleMod = targetScale;
    }

    public void Die()
    {
        dying = true;
        fadeTime = Random.Range(.3f, .5f);
    }

    public void Update()
    {
        T += Time.deltaTime * Velocity;
        t2 += Time.deltaTime * vel2;

        float x = Radius * Mathf.Cos(T) + rad2 * Mathf.Cos(t2);
        float y = Radius * Mathf.Sin(T) + rad2 * Mathf.Sin(t2);

        currPosition = new Vector2(x, y);

        if (dying == false)
        {
            if (color.a < maxAlpha)
            {
                // Each frame adds deltaTime/fadeTime to alpha, so fading from 0 to 1 takes
                // fadeTime (0.5 seconds by default). The result is capped at maxAlpha.
                color = new Color(color.r, color.g, color.b, Mathf.Min(color.a + (Time.deltaTime / fadeTime), maxAlpha));
            }
        }
        else if (dying == true)
        {
            // The fade-out uses the fadeTime chosen by Die and stops at 0.
            color = new Color(color.r, color.g, color.b, Mathf.Max(0, color.a - (Time.deltaTime / fadeTime)));
        }
    }

    public Vector2 GetPosition()
    {
        return currPosition;
    }
}
