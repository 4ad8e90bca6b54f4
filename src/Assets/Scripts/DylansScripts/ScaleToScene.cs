/*
 * Matches this object's x and y scale to Scene_Puzzle.Scale on Awake.
 */
using UnityEngine;

public class ScaleToScene : MonoBehaviour
{
    void Awake()
    {
        transform.localScale = new Vector3(Scene_Puzzle.Scale, Scene_Puzzle.Scale);
    }
}
