/*
 * Loads localized strings from an XML resource into a static key-to-text table and serves them by
 * key, storing the chosen language in PlayerPrefs so it survives restarts. The table and the
 * per-language font data are built lazily. The first GetString or GetFontMaster call runs
 * Initialize, which registers the font sets and then loads the stored or base language through
 * SetLanguage. GetString also expands a control placeholder through a platform-suffixed key and
 * turns escaped line breaks into real ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Provides language support across the game.
/// </summary>
public class Language : MonoBehaviour {
    //These are unified between all platforms, as the code is, for the most part, platform independent
    private const string baseLanguage = "English";
    private const string baseLangGroup = "lang";
    private const string playerPrefKey = "Language_LastLanguage";

    /// <summary>
    /// Maps keys to translated text for the active language; it is null until the first load and is
    /// replaced wholesale on every SetLanguage call.
    /// </summary>
    private static Dictionary<string, string> text;
    private static Dictionary<string, FontMaster> FontData;

    private static Dictionary<string, int> newIdsTracked;

    public static string BaseLanguage {
        get {
            return baseLanguage;
        }
    }

    /// <summary>
    /// The current language that will be used
    /// If no language selected yet, will return BaseLanguage
    /// </summary>
    public static string CurrLanguage {
        get {
            if (PlayerPrefs.HasKey(playerPrefKey)) {
                return PlayerPrefs.GetString(playerPrefKey);
            }
            return baseLanguage;
        }
    }

    /// <summary>
    /// Each FontMaster added here lists a Dialogue font and then an Other font, with matching
    /// scales, because FontMaster indexes both lists by FontType's value.
    /// </summary>
    private static void Initialize() {
        string currLanguage = baseLanguage;

        FontData = new Dictionary<string, FontMaster>();
        FontMaster fm = new FontMaster();
        fm.LanguageName = baseLanguage;
        fm.FontNames.Add("FiraSans-Medium");
        fm.FontNames.Add("Alegreya-Regular");

        fm.Scales.Add(1);
        fm.Scales.Add(1);
        FontData.Add(fm.LanguageName, fm);

        fm = new FontMaster();
        fm.LanguageName = "Japanese";
        fm.FontNames.Add("GL-AntiquePlus");
        fm.FontNames.Add("honokamarugo");
        fm.Scales.Add(.8f);
        fm.Scales.Add(.9f);
        FontData.Add(fm.LanguageName, fm);

        fm = new FontMaster();
        fm.LanguageName = "Spanish";
        fm.FontNames.Add("FiraSans-Medium");
        fm.FontNames.Add("Alegreya-Regular");
        fm.Scales.Add(1);
        fm.Scales.Add(1);
        FontData.Add(fm.LanguageName, fm);

        if (PlayerPrefs.HasKey(playerPrefKey)) {
            currLanguage = PlayerPrefs.GetString(playerPrefKey);
        }
        // This loads the text table too, so one Initialize fills both statics; it also writes the
        // language back to PlayerPrefs.
        SetLanguage(baseLangGroup, currLanguage);
    }

    public static FontMaster GetFontMaster(string key) {
        if (FontData == null) {
            Initialize();
        }

        if (FontData.ContainsKey(key)) {
            return FontData[key];
        }
        return null;
    }

    public static void SetLanguage(string language) {
        SetLanguage(baseLangGroup, language);
    }

    /// <summary>
    /// Sets the language from the resources folder
    /// The language group is an xml file within Resources/lang
    /// </summary>
    /// <param name="language"></param>
    public static void SetLanguage(string langGroup, string language) {
        // The choice is saved before loading, so it is stored even when the language is missing
        // from the XML.
        PlayerPrefs.SetString(playerPrefKey, language);
        PlayerPrefs.Save();

        TextAsset textAsset = Resources.Load("lang/" + langGroup) as TextAsset ;
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(textAsset.text);		

        text = new Dictionary<string, string>();

        // The language is a child element of the root, named after the language; each of its
        // children becomes one entry, mapping its name attribute to its inner text. A repeated
        // name makes Dictionary.Add throw partway through the load.
        XmlElement currElem = xmlDocument.DocumentElement[language];
        if (currElem != null) {
            IEnumerator elemEnum = currElem.GetEnumerator();
            while (elemEnum.MoveNext()) {
                XmlElement langItem = (XmlElement)elemEnum.Current;
                text.Add(langItem.GetAttribute("name"), langItem.InnerText);
            }
        } else {
            // The table stays empty, so every later GetString logs a missing key and returns an
            // empty string.
            Debug.LogError("Language.cs: The specified language does not exist: " + language);
        }
    }

    /// <summary>
    /// Returns the string with a particular name (or key) in the current language
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static string GetString(string name) {
        if (text == null) {
            Initialize();
        }

        if (!text.ContainsKey(name)) {
            Debug.LogError("Language.cs: The specified string key does not exist: " + name);
            return string.Empty;
        }

        string ans = text[name];
        // Only the first {ctrls_ placeholder is expanded, though Replace swaps every copy of that
        // same tag. For example, on Windows "Press {ctrls_jump}" looks up ctrls_jumpwin and
        // inserts its text; the lookup is recursive, so that text may hold another placeholder.
        if (ans.Contains("{ctrls_")) {
            string tag = ans.Substring(ans.IndexOf("{ctrls_"));
            tag = tag.Substring(1, tag.IndexOf("}") - 1);

            string newTag = tag + GetPlatformKey();
            string newText = GetString(newTag);

            tag = "{" + tag + "}";
            Debug.Log("Tag is " + tag + ", newText is " + newText + ", newTag is " + newTag);
            ans = ans.Replace(tag, newText);
            Debug.Log("Ans is " + ans);

        }

        // Turns the two-character sequence backslash-n stored in the XML into a real line break.
        return ans.Replace("\\n", "\n");
    }

    /// <summary>
    /// Reads the stored language directly and ignores FontData, so Japanese gets .8 and every other
    /// language gets 1.
    /// </summary>
    public static float GetScale() {
        if (PlayerPrefs.HasKey(playerPrefKey)) {
            switch (PlayerPrefs.GetString(playerPrefKey)) {
                case "Japanese":
                    return .8f;
            }
        }
        return 1;
    }

    /// <summary>
    /// The result is cached in platform after the first call; any platform not matched below gets
    /// psm.
    /// </summary>
    public static string GetPlatformKey() {
        if (platform.Length > 0) {
            return platform;
        }

        switch (Application.platform) {
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsWebPlayer:
            case RuntimePlatform.WindowsEditor:
                platform = "win";
                break;
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.OSXDashboardPlayer:
                platform = "osx";
                break;
            case RuntimePlatform.LinuxPlayer:
                platform = "lnx";
                break;
            case RuntimePlatform.Android:
                platform = "adr";
                break;
            default:
                platform = "psm";
                break;
        }
        return platform;
    }
    private static string platform = string.Empty;

}

public class FontMaster {
    public string LanguageName;
    public List<string> FontNames = new List<string>();
    public List<float> Scales = new List<float>();

    public enum FontType {
        Dialogue,
        Other
    }

    public string GetFontName(FontType font) {
        return FontNames[(int)font];
    }

    public float GetScale(FontType font) {
        return Scales[(int)font];
    }
}
