/*
 * Enables objectToActivate when ActivateObject is called; the field must be assigned beforehand.
 */
using UnityEngine;

public class ActivateGameObject : MonoBehaviour {
    public GameObject objectToActivate;

    public void ActivateObject() {
        Debug.Log("Hey there!  Activating an object, " + objectToActivate.name);
        objectToActivate.SetActive(true);
    }
}
