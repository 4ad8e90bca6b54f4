/*
 * Shows one save slot's level and perfect completion percentages on the child TextMeshes "Level
 * Percent" and "Perfect Percent", and sets an "Awake" animator bool on them and on this object.
 * SetDetails must run before Awaken or Sleep, because it fills the animator list. While
 * IgnoreInput is set, Awaken and Sleep do nothing. Hovering the mouse calls Awaken.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveSelect : MonoBehaviour
{
    #region FIELDS

    private List<Animator> animators = new List<Animator>();

    #endregion
    #region PROPERTIES
    public bool IgnoreInput { get; set; }
    private bool wasJustAwoken;
    public bool WasJustAwoken
    {
        get
        {
            return wasJustAwoken;
        }

        set
        {
            wasJustAwoken = value;
        }
    }

    #endregion

    public void SetDetails(int saveNumber, int levelPercent, int perfectPercent)
    {
        // transform.Find returns null if the child is missing, and GetComponent then throws.
        TextMesh levelText = transform.Find("Level Percent").GetComponent<TextMesh>();
        levelText.text = levelPercent + "%";

        TextMesh perfectText = transform.Find("Perfect Percent").GetComponent<TextMesh>();
        perfectText.text = perfectPercent + "%";

        // Each call appends three animators, so calling SetDetails twice toggles each one twice.
        animators.Add(transform.Find("Level Percent").GetComponent<Animator>());
        animators.Add(transform.Find("Perfect Percent").GetComponent<Animator>());
        animators.Add(GetComponent<Animator>());
    }

    public void UpdatePercents(int lvl, int perf)
    {
        // Rewrites only the text and leaves the animator list alone, so it can run any number of
        // times.
        TextMesh levelText = transform.Find("Level Percent").GetComponent<TextMesh>();
        levelText.text = lvl + "%";

        TextMesh perfectText = transform.Find("Perfect Percent").GetComponent<TextMesh>();
        perfectText.text = perf + "%";
    }

    /// <summary>
    /// He wakes up :D
    /// </summary>
    public void Awaken()
    {
        if (IgnoreInput)
            return;

        // Set even when the list is empty, and never cleared here.
        WasJustAwoken = true;

        for (int r = 0; r < animators.Count; r++)
        {
            animators[r].SetBool("Awake", true);
        }
    }

    public void Sleep()
    {
        if (IgnoreInput)
            return;

        for (int r = 0; r < animators.Count; r++)
        {
            animators[r].SetBool("Awake", false);
        }
    }

    void OnMouseEnter()
    {
        Awaken();
    }
}
