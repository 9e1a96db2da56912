/*
 * Drives a repeating scale-and-fade pulse on the sibling named with "Selector" under the same
 * parent tile. Start records that object's original scale and alpha, then applies the start
 * values. Update first waits out initWaitTime, then lerps scale and alpha over focusTime; once
 * scale reaches scaleEnd it either stops (oneShot) or waits waitTime and restarts through
 * ResetAnimation and StartAnimation. While the parent tile is the current tile, the object is held
 * at its original scale and full alpha. All three phases share startTime, so StartAnimation and
 * ResetAnimation restart the clock.
 */
using UnityEngine;

public class TeleporterTileAnimationScript : MonoBehaviour
{
    public float initWaitTime;
    [HideInInspector]
    public float initInitWaitTime;
    public float waitTime;
    public bool oneShot;
    public bool reverses;

    public Transform scaleObject;
    public float scaleStart = 1.2f;
    public float scaleEnd = 1.0f;
    public float scaleCurrent;
    public float focusTime = 0.5f;

    [Range(0.0f, 1.0f)]
    public float alphaStart = 0.7f;
    [Range(0.0f, 1.0f)]
    public float alphaEnd = 1.0f;
    private float alphaCurrent;

    [HideInInspector]
    public Vector3 initScale;
    [HideInInspector]
    public float initAlpha;

    public bool isRunning;
    private float startTime;
    private bool waiting;

    [HideInInspector]
    public SpriteRenderer spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        // grab required parameters
        foreach (Transform child in transform.parent.transform)
        {
            // Every child whose name contains "Selector" is assigned in turn, so the last match
            // wins; with no match, scaleObject keeps whatever was assigned before Start.
            if (child.name.Contains("Selector") == true)
            {
                scaleObject = child.GetComponent<Transform>();
            }
        }

        scaleCurrent = scaleStart;
        initAlpha = 1.0f;
        alphaCurrent = alphaStart;
        // initScale is captured before scaling so that later steps multiply from the unscaled
        // size; with initScale 1 and scaleStart 1.2 the object starts at 1.2.
        initScale = scaleObject.localScale;
        scaleObject.localScale = initScale * scaleStart;

        // get the spriterenderer if present
        if (scaleObject.GetComponent<SpriteRenderer>() != null)
        {
            spriteRenderer = scaleObject.GetComponent<SpriteRenderer>();
        }

        if (spriteRenderer != null)
        {
            initAlpha = spriteRenderer.color.a;
            Color x = spriteRenderer.color;
            x.a = alphaStart;
            spriteRenderer.color = x;
        }


        // for letting the other component go first before messing with the alpha (testing)
        initInitWaitTime = initWaitTime;
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // init wait time
        if (initWaitTime > 0.0f)
        {
            // Returns early until initWaitTime has passed since Start, then restarts the clock and
            // clears initWaitTime so the delay happens once, unless a caller restores it from
            // initInitWaitTime.
            if (Time.time - startTime < initWaitTime)
            {
                return;
            }
            else
            {
                startTime = Time.time;
                initWaitTime = 0.0f;
            }
        }

        // update scale of the object
        if (isRunning == true)
        {
            // Lerp clamps t to 0..1. With focusTime 0.5 and 0.25 s elapsed, the default 1.2 to 1.0
            // gives 1.1; after 0.5 s the value stays at scaleEnd.
            scaleCurrent =
            Mathf.Lerp(scaleStart, scaleEnd, (Time.time - startTime) / focusTime);

            alphaCurrent =
            Mathf.Lerp(alphaStart, alphaEnd, (Time.time - startTime) / focusTime);

            if (GetComponentInParent<TileBaseScript>().isCurrentTile == true)
            {
                scaleObject.localScale = initScale;
                alphaCurrent = 1.0f;
            }
            else
            {
                scaleObject.localScale = initScale * scaleCurrent;
            }

            // apply alpha
            if (spriteRenderer != null)
            {
                Color newColor = spriteRenderer.color;
                newColor.a = alphaCurrent;
                spriteRenderer.color = newColor;
            }

            // stop the animation when the target scale has been reached
            if (Mathf.Approximately(scaleCurrent, scaleEnd) == true)
            {
                // Approximately becomes true once t clamps to 1, which ends the run; non-oneShot
                // animations then start the wait timer from now.
                isRunning = false;
                if (oneShot == false)
                {
                    waiting = true;
                    startTime = Time.time;
                }
            }
        }

        // count for wait time
        if (waiting == true && (Time.time - startTime) > waitTime)
        {
            waiting = false;
            startTime = Time.time;
            // ResetAnimation clears isRunning and StartAnimation sets it again, so the pair swaps
            // direction (if reverses) and restarts the lerp.
            ResetAnimation();
            StartAnimation();
        }
    }

    public void StartAnimation()
    {
        // Setting enabled resumes Update if the component had been disabled.
        enabled = true;
        isRunning = true;
        startTime = Time.time;
    }

    public void PauseAnimation()
    {
        isRunning = false;
    }

    public void ResetAnimation()
    {
        // Each cycle swaps the ends, so the default values pulse 1.2 to 1.0, then 1.0 to 1.2.
        if (reverses == true)
        {
            // swap starting and end values
            float tempScale = scaleStart;
            scaleStart = scaleEnd;
            scaleEnd = tempScale;
            float tempAlpha = alphaStart;
            alphaStart = alphaEnd;
            alphaEnd = tempAlpha;
        }

        scaleCurrent = scaleStart; // since the animation is still going on, we need initScale since it is modified by TileFocusAnimation
        alphaCurrent = alphaStart;

        if (GetComponentInParent<TileBaseScript>().isCurrentTile == true)
        {
            scaleObject.localScale = initScale;
        }
        else
        {
            scaleObject.localScale = initScale * scaleStart;
        }


        // apply alpha
        if (spriteRenderer != null)
        {
            Color newColor = spriteRenderer.color;
            // Alpha returns to initAlpha rather than alphaStart; the next running Update frame
            // overwrites it with the lerped value.
            newColor.a = initAlpha;
            spriteRenderer.color = newColor;
        }

        startTime = Time.time;
        isRunning = false;
    }

}
