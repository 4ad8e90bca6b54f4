/*
 * Fills a TextMesh with the localized string for key and keeps it in step with the stored
 * language. Update polls Language.CurrLanguage every frame. On a change, ChangeLanguage finds the
 * mesh's font in the old language's font set; when the new set holds a different font at that
 * position, it loads that font and applies its scale.
 */
using UnityEngine;
using System.Diagnostics;

[System.Serializable]
public class LanguageSpecificModifications {
    public string language;
    public float scaleMod = 1;

    public override string ToString() {
        return language + ": " + scaleMod;
    }
}

public class TextMesh_StringFromLanguage : MonoBehaviour {
    /// <summary>
    /// Starting at BaseLanguage means the first ChangeLanguage looks the mesh's font up in the base
    /// language's set.
    /// </summary>
    private string myLanguage = Language.BaseLanguage;

    public string key;
    public LanguageSpecificModifications[] mods;

    private float currScale = 1;

    TextMesh textmesh;
    private float originalScale;

	// Use this for initialization
	void Awake () {
        textmesh = GetComponent<TextMesh>();
        originalScale = textmesh.characterSize;
        UnityEngine.Debug.Log(key);
        currScale = GetSpecificScale();
        UnityEngine.Debug.Log("Specific Scale: " + currScale);
        if (myLanguage != Language.CurrLanguage) {
            ChangeLanguage();
            UnityEngine.Debug.Log("Change Language: " + currScale);
        }
        SetString();
	}

    public void Update() {
        if (myLanguage != Language.CurrLanguage) {
            ChangeLanguage();
        }
    }

    public void SetString() {
        textmesh.text = Language.GetString(key);
        // Scaling from the size captured in Awake keeps repeated calls from compounding.
        textmesh.characterSize = originalScale * currScale;
    }

    public void ChangeKey(string key) {
        this.key = key;
        SetString();
    }

    public void SetVariable(string var) {
        // Works on the displayed text, so SetString and every language change overwrite the
        // substitution; call it again after either.
        textmesh.text = textmesh.text.Replace("{0}", var);
    }

    private void ChangeLanguage() {
        FontMaster currFont = Language.GetFontMaster(myLanguage);
        UnityEngine.Debug.Log("currFont is from " + myLanguage);

        myLanguage = Language.CurrLanguage;
        FontMaster newFont = Language.GetFontMaster(myLanguage);
        UnityEngine.Debug.Log("newFont is from " + myLanguage);

        currScale = GetSpecificScale();

        int i = 0;
        for (; i < currFont.FontNames.Count; i++) {
            UnityEngine.Debug.Log((i + ": " + currFont.FontNames[i] + " =? " + textmesh.font.name));
            if (currFont.FontNames[i] == textmesh.font.name) {
                UnityEngine.Debug.Log("Found it!");
                break;
            }
        }

        // For example, going from English to Japanese with Alegreya-Regular, i is 1, so
        // honokamarugo is loaded and currScale becomes .9 times the mod. Spanish uses the same
        // names as English, so only the mod applies. A font not in the set leaves i at Count, and
        // nothing is swapped.
        if (i < currFont.FontNames.Count && currFont.FontNames[i] != newFont.FontNames[i]) {
            Font newfont = Resources.Load<Font>(newFont.FontNames[i]);
            textmesh.font = newfont;
            textmesh.renderer.material = newfont.material;

            currScale = newFont.Scales[i] * GetSpecificScale();
        }

        SetString();
    }

    private float GetSpecificScale() {
        if (mods == null) {
            return 1;
        }

        for (int i = 0; i < mods.Length; i++) {
            UnityEngine.Debug.Log("Mine: " + myLanguage + ", " + mods[i].ToString());
            if (mods[i].language.Equals(myLanguage)) {
                return mods[i].scaleMod;
            }
        }
        return 1;
    }
}
