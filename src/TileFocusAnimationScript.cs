/*
 * Plays a one-shot focus effect on a tile. StartAnimation locks the tile's input, and Update lerps
 * the scale from scaleStart to scaleEnd and the sprite material alpha from alphaStart to alphaEnd
 * over focusTime seconds. Once the scale arrives, ResetAnimation restores the original scale,
 * alpha and input state.
 */
using UnityEngine;

public class TileFocusAnimationScript : MonoBehaviour 
{
    public float scaleStart = 1.4f;
    public float scaleEnd = 1.0f;
    public float focusTime = 0.4f;
    private float scaleCurrent;

    [Range(0f, 1f)]
    public float alphaStart = 0.7f;
    [Range(0f, 1f)]
    public float alphaEnd = 1.0f;
    private float alphaCurrent;
    
    public Transform scaleObject;
    [HideInInspector]
    public Vector3 initScale;
    private float initAlpha;

    public bool isRunning = false;
    private float startTime;

    /// <summary>
    /// Input state saved before the animation locks the tile, restored by ResetAnimation.
    /// </summary>
    public bool wasReceivingInput;
    SpriteRenderer spriteRenderer;


    void Start()
    {
        // Always animates its own transform, overriding any inspector value.
        scaleObject = transform;
        scaleCurrent = scaleStart;
        alphaCurrent = alphaStart;
        // Scale factors multiply this captured scale, so scaleStart 1.4 starts the tile 40%
        // larger.
        initScale = scaleObject.localScale;

        if (scaleObject.GetComponent<SpriteRenderer>() != null)
            spriteRenderer = scaleObject.GetComponent<SpriteRenderer>();

        if (spriteRenderer != null)
            initAlpha = spriteRenderer.material.color.a;

        startTime = Time.time;
        isRunning = false;

        // Requires a TileBaseScript on the same object.
        wasReceivingInput = scaleObject.GetComponent<TileBaseScript>().receivesInput;
    }	

	void Update () 
    {
        if (isRunning)
        {
            // With focusTime 0.4, 0.2 s in gives scale 1.2 and alpha 0.85. After focusTime, Lerp
            // clamps the fraction, so the scale lands on scaleEnd and the Approximately check ends
            // the animation.
            scaleCurrent = Mathf.Lerp(scaleStart, scaleEnd, (Time.time - startTime)/focusTime);
            alphaCurrent = Mathf.Lerp(alphaStart, alphaEnd, (Time.time - startTime)/focusTime);
            scaleObject.localScale = initScale * scaleCurrent;

            if (spriteRenderer != null)
            {
                Color color = spriteRenderer.material.color;
                color.a = alphaCurrent;
                spriteRenderer.material.color = color;
            }

            if (Mathf.Approximately(scaleCurrent, scaleEnd))
                ResetAnimation();
        }
	}

    public void StartAnimation()
    {
        // Remembers the input state so ResetAnimation can restore it; a second call while running
        // keeps the state from before the first.
        if (!isRunning)
            wasReceivingInput = scaleObject.GetComponent<TileBaseScript>().receivesInput;
        // Resetting startTime makes a second call replay from the start.
        isRunning = true;
        startTime = Time.time;
        
        if (scaleObject.GetComponent<TileBaseScript>() != null)
            scaleObject.GetComponent<TileBaseScript>().receivesInput = false;
    }

    /// <summary>
    /// Stops without restoring scale or alpha, and turns input on instead of restoring the saved
    /// state.
    /// </summary>
    public void PauseAnimation()
    {
        isRunning = false;
        if (scaleObject.GetComponent<TileBaseScript>() != null)
            scaleObject.GetComponent<TileBaseScript>().receivesInput = true;
    }

    public void ResetAnimation()        
    {
        scaleCurrent = scaleStart;
        alphaCurrent = alphaStart;

        scaleObject.localScale = initScale;
        if (spriteRenderer != null)
            spriteRenderer.material.color = new Color(1, 1, 1, initAlpha);

        startTime = Time.time;
        isRunning = false;

        if (scaleObject.GetComponent<TileBaseScript>() != null)
            scaleObject.GetComponent<TileBaseScript>().receivesInput = wasReceivingInput;
    }
}
