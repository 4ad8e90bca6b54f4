/*
 * Moves the object in a circle of radius Distance around a settable centre in its parent's space,
 * at angle T + offset. T advances by Velocity per second, and offset spreads orbs evenly as number
 * / total of a full turn. ChangeNumbers slides offset to a new slot at SpeedMod radians per second
 * instead of jumping. Start, SetScale and SetDistance each multiply Distance again.
 */
using UnityEngine;

public class OrbitOrb : MonoBehaviour
{
    #region FIELDS
    float OrbNumber, TotalOrbs;

    public float Distance, Velocity;

    public float SpeedMod = 4f;

    public bool IsDemonOwned;

    float OrbitCenterX, OrbitCenterY;
    float offset;

    float targetOffset;
    bool changingOffset;
    #endregion

    #region PROPERTIES

    public float T { get; set; }

    #endregion

    // Use this for initialization
    public void Init(float number, float total)
    {
        OrbNumber = number;
        TotalOrbs = total;
        // Orb 1 of 4 gets offset π/2 and starts at (Distance, 0) from the centre, while orb 0
        // starts straight above it.
        offset = (OrbNumber / TotalOrbs) * 2 * Mathf.PI;

        targetOffset = offset;
    }

    /// <summary> Changes how many thing we're orbiting, so we can orbit more smoothly. </summary>
    public void ChangeNumbers(float number, float total)
    {
        OrbNumber = number;
        TotalOrbs = total;
        targetOffset = (OrbNumber / TotalOrbs) * 2 * Mathf.PI;

        // Update moves offset toward the target and clears this flag on arrival.
        changingOffset = true;
    }

    void Start()
    {
        if (IsDemonOwned == true)
        {
            // The two-argument Vector3 leaves the z scale at 0.
            transform.localScale = new Vector3(Scene_Puzzle.Scale, Scene_Puzzle.Scale);
            Distance *= Scene_Puzzle.Scale;
        }
    }

    public void SetScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale);
        Distance *= scale;
    }

    public void SetDistance()
    {
        Distance *= transform.parent.localScale.x;
    }

    // Update is called once per frame
    void Update()
    {
        if (changingOffset == true)
        {
            if (offset < targetOffset)
            {
                offset += Time.deltaTime * SpeedMod;
                // Snapping to the target stops overshoot; from π/2 to 2π/3 at SpeedMod 4 this
                // takes about 0.13 s.
                if (offset >= targetOffset)
                {
                    offset = targetOffset;
                    changingOffset = false;
                }
            }
            else
            {
                offset -= Time.deltaTime * SpeedMod;
                if (offset <= targetOffset)
                {
                    offset = targetOffset;
                    changingOffset = false;
                }
            }

        }

        T += Time.deltaTime * Velocity;
        // Sine drives x and cosine drives y, so a positive Velocity turns the orb clockwise from
        // the top.
        transform.localPosition = new Vector3(Mathf.Sin(T + offset) * Distance + OrbitCenterX, Mathf.Cos(T + offset) * Distance + OrbitCenterY);
    }

    public void Destroy()
    {
        GameObject.Destroy(gameObject);
    }

    public void SetOrbitCenter(float x, float y)
    {
        OrbitCenterX = x;
        OrbitCenterY = y;
    }
}
