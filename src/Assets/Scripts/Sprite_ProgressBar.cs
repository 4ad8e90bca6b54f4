/*
 * Shrinks a sprite along one axis to show progress, either counting down a timer or easing toward
 * a set percentage. Reset must run once before the bar draws. Its first call goes through Init,
 * which fixes the pivot on the chosen edge, shifts the object by half the sprite's size, and calls
 * Reset again to fill the timer. Each Update then rebuilds the sprite from the stored texture at
 * the current fraction.
 */
using UnityEngine;


public class Sprite_ProgressBar : MonoBehaviour {
    /// <summary>
    /// Multiplied by the sprite's pixel size to get the shift Init applies: a 200-pixel-tall sprite
    /// moves 1 unit.
    /// </summary>
    private const float UnitToPixelsHalved = .005f;
    public enum PivotArea {
        Bottom, Top, Left, Right
    }

    public enum ProgressMode {
        Time, Percent
    }

    public PivotArea MyPivotArea;
    public ProgressMode MyProgressMode;

    public float TargetTime;
    public bool StartPaused;
    public float LerpModifier = .1f;

    public bool OutOfTime {
        get {
            return MyProgressMode == ProgressMode.Time && timeLeft <= 0;
        }
    }
    public bool IsPaused {
        get {
            return isPaused;
        }
    }
    public float TimeLeft {
        get {
            return timeLeft;
        }
    }

    private Vector2 pivot;
    private float timeLeft;

    private Texture2D texture;
    private float percent, targetPercent;
    private bool isPaused;
    private bool initialized;

    private SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Start () {
        if (StartPaused) {
            isPaused = true;
        }
	}

    private void Init() {
        SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        texture = spriteRenderer.sprite.texture;
        // For example, Bottom puts the pivot at the bottom centre and moves the object down by
        // half the sprite's height, so the bar shrinks toward its bottom edge.
        switch (MyPivotArea) {
            case PivotArea.Bottom:
                pivot = new Vector2(.5f, 0);
                spriteRenderer.transform.position = new Vector3(spriteRenderer.transform.position.x,
                                                            spriteRenderer.transform.position.y - spriteRenderer.sprite.rect.height * UnitToPixelsHalved,
                                                            spriteRenderer.transform.position.z);
                break;
            case PivotArea.Top:
                pivot = new Vector2(.5f, 1);
                spriteRenderer.transform.position = new Vector3(spriteRenderer.transform.position.x,
                                                            spriteRenderer.transform.position.y + spriteRenderer.sprite.rect.height * UnitToPixelsHalved,
                                                            spriteRenderer.transform.position.z);
                break;
            case PivotArea.Left:
                pivot = new Vector2(0, .5f);
                spriteRenderer.transform.position = new Vector3(spriteRenderer.transform.position.x - spriteRenderer.sprite.rect.width * UnitToPixelsHalved,
                                                            spriteRenderer.transform.position.y,
                                                            spriteRenderer.transform.position.z);
                break;
            case PivotArea.Right:
                pivot = new Vector2(1, .5f);
                spriteRenderer.transform.position = new Vector3(spriteRenderer.transform.position.x + spriteRenderer.sprite.rect.width * UnitToPixelsHalved,
                                                            spriteRenderer.transform.position.y,
                                                            spriteRenderer.transform.position.z);
                break;

        }
        initialized = true;
        Reset();
    }
	
	// Update is called once per frame
	void Update () {
        if (MyProgressMode == ProgressMode.Time && !isPaused) {
            timeLeft -= Time.deltaTime;
            // percent is the share of TargetTime left: with TargetTime 10 and timeLeft 2.5 it is
            // .25. Time added past TargetTime still shows as full.
            percent = Mathf.Clamp(timeLeft / TargetTime, 0, 1);
            SetImageSize();
        }else if (MyProgressMode == ProgressMode.Percent) {
            // Closes a fixed fraction of the gap each frame, so with LerpModifier .1 going from 0
            // to 1 gives .1, .19, .271 and so on, at a speed that depends on frame rate. Pausing
            // has no effect here.
            percent = Mathf.Lerp(percent, targetPercent, LerpModifier);
            SetImageSize();
        }
	}

    private void SetImageSize() {
        SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        Rect originalRect = spriteRenderer.sprite.rect;

        if (texture == null) {
            Debug.LogError("Texture is null in Sprite_ProgressBar.  Did you forget to call Reset?");
            return;
        }

        switch (MyPivotArea) {
            case PivotArea.Bottom:
                // Full size is the whole texture dimension: a 256-pixel-tall texture at .25 gives
                // 64 pixels. The rect keeps its x and y, and the pivot decides which edge stays
                // put.
                originalRect.height = texture.height * percent;
                break;
            case PivotArea.Top:
                originalRect.height = texture.height * percent;
                break;
            case PivotArea.Left:
            case PivotArea.Right:
                originalRect.width = texture.width * percent;
                break;
        }
        // The old sprite is destroyed because a new one is created every frame this runs.
        Destroy(spriteRenderer.sprite);
        spriteRenderer.sprite = Sprite.Create(texture, originalRect, pivot);
    }

    public void AddTime(float timeIn) {
        timeLeft += timeIn;
    }

    public void SetPercentage(float percentIn) {
        Debug.Log("Setting the percent: " + percentIn);
        targetPercent = Mathf.Clamp(percentIn, 0, 1);
    }

    public void Pause() {
        isPaused = true;
    }

    public void Unpause() {
        isPaused = false;
    }

    public void Reset() {
        // On the first call, Init sets initialized and calls back into Reset, so this return comes
        // after the reset is already done.
        if (!initialized) {
            Init();
            return;
        }

        if (StartPaused) {
            isPaused = true;
        }
        timeLeft = TargetTime;

        spriteRenderer = renderer as SpriteRenderer;
        // Rebuilding the sprite here is what makes the edge pivot chosen in Init take effect.
        spriteRenderer.sprite = Sprite.Create(texture, spriteRenderer.sprite.rect, pivot);
    }

    /// <summary>
    /// Also refills the timer, unlike assigning TargetTime directly.
    /// </summary>
    public void SetTargetTime(float timeIn) {
        TargetTime = timeIn;
        timeLeft = timeIn;
    }
}
