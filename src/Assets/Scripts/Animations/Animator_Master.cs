/*
 * Steps several Animators through numbered stages by writing the stage index into their integer
 * parameter VarName. After the final stage it changes to TargetScene, or destroys this object if
 * none is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class Animator_Master : MonoBehaviour {
    public string VarName;
    public float[] MaxTimes;
    public string TargetScene;
    public GameObject[] Animators;

    private List<Animator> animators;
    private int index;
    private float timer;

    private bool justChanged;

    void Start() {
        animators = new List<Animator>();
        for (int a = 0; a < Animators.Length; a++) {
            animators.Add(Animators[a].GetComponent<Animator>());
            animators[a].SetInteger(VarName, index);
        }
    }

	void Update () {
        timer += Time.deltaTime;
        // The new index is held for only one frame; the next Update writes -1, so the parameter
        // works like a pulse.
        if (justChanged) {
            justChanged = false;
            for (int a = 0; a < animators.Count; a++) {
                animators[a].SetInteger(VarName, -1);
            }
        }
	
        // A negative time never expires: MaxTimes {2, -1} ends stage 0 after 2 s or a key press,
        // and stage 1 only on a key press.
        if ((timer >= MaxTimes[index] && MaxTimes[index] >= 0) || Input.anyKeyDown) {
            justChanged = true;
            index++;
            for (int a = 0; a < animators.Count; a++) {
                animators[a].SetInteger(VarName, index);
            }

            timer = 0;

            if (index == MaxTimes.Length) {
                if (TargetScene != null && TargetScene.Length > 0) {
                    Global.ChangeScene(TargetScene);
                }else {
                    Destroy(gameObject);
                }
            }
        }
	}
}
