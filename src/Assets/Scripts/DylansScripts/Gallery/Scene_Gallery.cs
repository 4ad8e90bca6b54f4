/*
 * Builds the art gallery screen from the "gallery" XML resource: each image element becomes a
 * Gallery_Data entry, and each entry gets a localized name label stacked in textFolder. Entries
 * are matched by index to the images array and to the gallery_name_ and gallery_desc_ strings.
 * Update polls the on-screen buttons, moves the selection on Vertical input, eases the label list
 * so the selection stays in place, and returns to LevelSelect on Back. ChangePictureOffset holds
 * the selection and shows either the chosen picture with its description or a lock overlay with
 * progress toward unlocking it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;
using System.Text;

public class Scene_Gallery : MonoBehaviour {

    public GameObject textFolder;
    public GameObject[] text;
    /// <summary>
    /// Each entry's picture, matched to the XML entry of the same index; its length also sets the
    /// upper bound of the selection.
    /// </summary>
    public GameObject[] images;
    public GameObject Message;

    public GameObject[] Buttons;

    public GameObject GalleryArtName;

    public GameObject LockBack;
    public GameObject LockStar;
    public GameObject LockDemon;
    public GameObject LockCheck;
    public GameObject LockText;
    public GameObject LockBarBottom;
    public GameObject LockBarTop;

    List<SpriteRenderer> myImages = new List<SpriteRenderer>();

    List<GameObject> texts = new List<GameObject>();

    List<GalleryNameController> nameControllers = new List<GalleryNameController>();

    List<Gallery_Data> myData = new List<Gallery_Data>();

    List<Collider_Button> buttons;

    /// <summary>
    /// Gap between name labels and also the distance the list scrolls per selection step, so the
    /// two stay aligned.
    /// </summary>
    static float textDistance = 0.4f;

    /// <summary>
    /// Resting height of the list, captured in Start before any scrolling; the scroll target is
    /// measured from it.
    /// </summary>
    private float textFolderBaseY;
    private string targetScene;

    /// <summary>
    /// Index of the selected entry, kept between 0 and images.Length - 1 by ChangePictureOffset.
    /// </summary>
    private int currOffset;

    /// <summary>
    /// Fully transparent colour used to hide pictures while leaving their objects active.
    /// </summary>
    private Color invisible = new Color(0f, 0f, 0f, 0f);

    private TextMesh message;
    private TextMesh lockText;

    private Sprite_ProgressBar progressBar;

    // Use this for initialization
    void Start () {
        TextAsset galleryData = (TextAsset)Resources.Load("gallery");
        message = Message.GetComponent<TextMesh>();

        lockText = LockText.GetComponent<TextMesh>();

        progressBar = LockBarTop.GetComponent<Sprite_ProgressBar>();
        progressBar.Reset();

        buttons = new List<Collider_Button>();
        for (int r = 0; r < Buttons.Length; r++)
        {
            buttons.Add(Buttons[r].GetComponent<Collider_Button>());
        }
        for (int r = 0; r < images.Length; r++)
        {
            myImages.Add(images[r].GetComponent<SpriteRenderer>());
        }
        textFolderBaseY = textFolder.transform.position.y;
        XmlDocument g = new XmlDocument();
        // Stops the parser from fetching external resources such as DTDs that the document
        // references.
        g.XmlResolver = null;
        g.LoadXml(galleryData.text);

        // Each image element becomes one entry in document order, and that order is the index used
        // for names, descriptions and pictures.
        XmlNodeList imageNodes = g.GetElementsByTagName("image");

        foreach (XmlNode node in imageNodes)
        {
            XmlNodeList nodeValues = node.ChildNodes;
            Gallery_Data data = new Gallery_Data();
            foreach (XmlNode node2 in nodeValues)
            {
                if (node2.Name == "name")
                {
                    data.name = node2.InnerText;
                }
                else if (node2.Name == "locktype")
                {
                    // The lock type is stored as its integer value, and Convert.ToInt32 throws
                    // FormatException on non-numeric text; child elements with other names are
                    // ignored.
                    data.locktype = (Gallery_Data.LockType)Convert.ToInt32(node2.InnerText);
                }
                else if (node2.Name == "locknumber")
                {
                    data.number = Convert.ToInt32(node2.InnerText);
                }
                else if (node2.Name == "message")
                {
                    data.message = node2.InnerText;
                }
            }
            myData.Add(data);
            Debug.Log(data.ToString());
        }

        for (int r = 0; r < myData.Count;r ++)
        {
            texts.Add((GameObject)Instantiate(GalleryArtName));
            // Entry 2, for example, reads the string keyed "gallery_name_2".
            texts[r].GetComponent<TextMesh>().text = Language.GetString("gallery_name_" + r);

            if (Language.CurrLanguage == "Spanish")
            {
                // Spanish names are drawn at 75% character size.
                texts[r].GetComponent<TextMesh>().characterSize *= .75f;
            }

            texts[r].transform.parent = textFolder.transform;
            // Label r sits r * 0.4 below the folder origin, so label 3 is at y = -1.2.
            texts[r].transform.localPosition = new Vector3(0f, r * -textDistance);
            nameControllers.Add(texts[r].GetComponent<GalleryNameController>());
            nameControllers[r].Init(r, Language.GetString("gallery_name_" + r), myData[r].IsLocked());
        }

        // Applies the first selection so the picture and lock overlay are correct before the first
        // frame.
        ChangePictureOffset(0);
    }
	

	// Update is called once per frame
	void Update () {

        for (int w = 0; w < buttons.Count; w++)
        {
            if (buttons[w].Chosen)
            {
                targetScene = buttons[w].MyTarget;

                if (buttons[w].MyTargetType == Collider_Button.TargetType.Scene)
                {
                    // Scene buttons load targetScene after 0.4 s; returning skips the other
                    // buttons, input and scrolling for this frame.
                    Invoke("ChangeScene", .4f);

                    return;
                }
                else if (buttons[w].MyTargetType == Collider_Button.TargetType.Function)
                {
                    // Function buttons name a method on this component for Invoke to call;
                    // Unchoose clears the choice so it does not run again next frame.
                    Invoke(buttons[w].MyTarget, 0f);
                    buttons[w].Unchoose();
                }
            }


            if (buttons[w].Entered)
            {
                Debug.Log("Time to call the update function!");
                // Clearing the flag before invoking makes the enter function run once per entry.
                buttons[w].Entered = false;
                Invoke(buttons[w].OnEnterFunction, 0f);

            }
        }

        if (Input.GetButtonDown("Vertical"))
        {
            // Up selects the previous entry, down the next.
            if (Input.GetAxisRaw("Vertical") > 0)
            {
                ChangePictureOffset(-1);
            }
            else if (Input.GetAxisRaw("Vertical") < 0)
            {
                ChangePictureOffset(1);
            }
        }

        // Eases the list toward base + 0.4 * currOffset, closing 10% of the gap each frame; at
        // currOffset 3 the target is base + 1.2, which lifts label 3 to where label 0 rested.
        textFolder.transform.position = new Vector3(textFolder.transform.position.x, Mathf.Lerp(textFolder.transform.position.y, (textDistance * currOffset) + textFolderBaseY, .1f), 0f);

        if (Input.GetButtonDown("Back"))
        {
            Debug.Log("Back button pressed");
            Global.ChangeScene("LevelSelect");
        }
    }

    /// <summary>
    /// Takes no parameters, as Invoke by name requires, and does the same step as pressing up.
    /// </summary>
    void MoveUp()
    {
        ChangePictureOffset(-1);
    }

    void MoveDown()
    {
        ChangePictureOffset(1);
    }

    void ChangePictureOffset(int diff)
    {
        // Clamping makes presses past either end do nothing; offset 0 with diff -1 stays 0.
        currOffset = Mathf.Clamp(currOffset + diff, 0, images.Length - 1);
        Debug.Log("My offset is " + currOffset);

        // Hides every lock piece first so only those for the selected entry's lock type come back
        // on below.
        LockBack.SetActive(false);
        LockBarBottom.SetActive(false);
        LockBarTop.SetActive(false);
        LockText.SetActive(false);
        LockCheck.SetActive(false);
        LockStar.SetActive(false);
        LockDemon.SetActive(false);

        nameControllers[currOffset].GetSeen();

        // Cleared so a locked entry shows no description.
        message.text = String.Empty;

        for (int w = 0; w < images.Length; w++)
        {
            if (w == currOffset)
            {
                if (myData[w].IsLocked())
                {
                    LockBack.SetActive(true);
                    LockBarBottom.SetActive(true);
                    LockBarTop.SetActive(true);
                    LockText.SetActive(true);


                    if (myData[w].locktype == Gallery_Data.LockType.Check)
                    {
                        LockCheck.SetActive(true);
                        // Shows progress over requirement, such as "12 / 30", and sets the bar
                        // from the entry's LockPercent.
                        lockText.text = SaveManager.GetCheckCount() + " / " + myData[w].number;
                        progressBar.SetPercentage(myData[w].LockPercent());
                    }
                    if (myData[w].locktype == Gallery_Data.LockType.Star)
                    {
                        LockStar.SetActive(true);
                        lockText.text = SaveManager.GetStarCount() + " / " + myData[w].number;
                        progressBar.SetPercentage(myData[w].LockPercent());
                    }
                    if (myData[w].locktype == Gallery_Data.LockType.Demon)
                    {
                        LockDemon.SetActive(true);
                        lockText.text = SaveManager.GetHighDemonScore() + " / " + myData[w].number;
                        progressBar.SetPercentage(myData[w].LockPercent());
                    }

                    // A locked picture stays hidden behind the overlay.
                    myImages[w].color = invisible;
                }
                else
                {
                    myImages[w].color = Color.white;
                    message.text = Language.GetString("gallery_desc_" + w);
                }
            }
            else
            {
                // Every unselected picture is made transparent, so only one shows at a time.
                myImages[w].color = invisible;
            }
        }
    }

    void ChangeScene()
    {
        // Runs after the delay set in Update, using the targetScene stored when the button was
        // chosen.
        Global.ChangeScene(targetScene);
    }
}
