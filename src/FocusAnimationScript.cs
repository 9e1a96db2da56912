using UnityEngine;
 
/// <summary>
/// Scales the object from scaleStart to scaleEnd times its initial scale, and fades its sprite
/// material alpha, over focusTime seconds.
/// </summary>
public class FocusAnimationScript : MonoBehaviour {
    public float scaleStart = 1.2f, scaleEnd = 1.0f;
    public float focusTime = 0.5f;
    public float waitTime;       // wait time after each complete animation
    public bool oneShot;            // if the animation is not needed more than once
    public bool reverses;           // when set to true, the animation doesn't restart from beginning. instead it goes from scaleEnd to scaleStart everytime
 
    [RangeAttribute(0.0f, 1.0f)]    // just for showing the slider in unity editor.
    public float alphaStart = 0.7f;   
 
    [RangeAttribute(0.0f, 1.0f)]    // just for showing the slider in unity editor
    public float alphaEnd = 1.0f;   
 
    Transform focusObject;
    /// <summary>
    /// Multiplier applied to initScale, not an absolute scale.
    /// </summary>
    public float scaleCurrent;         // current scale
    float alphaCurrent;             // current alpha
 
    [HideInInspector]               // just for hiding it from editor inspector - for internal use only
    public Vector3 initScale;       // used for saving the initial scale of the component in any, as the focus function will resize it
    float initAlpha;                // inital alpha - alpha can be changed using sprite renderer, color, text etc.
    public bool isRunning;          // whether the animation is running currently or not
    private float startTime;        // animation start time. used for internal calculations.
    bool waiting;                   // whether the animation is waiting or not
    SpriteRenderer spriteRenderer;  // sprite renderer component, useful for changing alpha of the animated object
    void Start() {
        focusObject = transform;    // this object
        // The object shows the start pose from Start on, but nothing moves until StartAnimation
        // sets isRunning.
        scaleCurrent = scaleStart;  // set initial the current scale same as start scale
        alphaCurrent = alphaStart;  // same for alpha too
 
        // Captured before the first resize; every later scale is initScale times a multiplier, so
        // effects never compound.
        initScale = focusObject.localScale; // set the initial scale
        focusObject.localScale = initScale * scaleStart;    // set initial scale as start scale, as we don't know where animation is starting
 
        if (focusObject.GetComponent<SpriteRenderer>() != null) // if it has sprite renderer component
            spriteRenderer = focusObject.GetComponent<SpriteRenderer>();    // store it in the variable
 
        if (spriteRenderer != null) { // if it has sprite renderer component
            initAlpha = spriteRenderer.color.a; // set the alpha of sprite renderer as init alpha
 
            // Alpha is set on the material, not on spriteRenderer.color, so initAlpha is read but
            // never applied.
            Color colComponent = spriteRenderer.material.color; // same with material color
            colComponent.a = alphaStart;                    // set material alpha same as alpha start
            spriteRenderer.material.color = colComponent;   // set material color as material color
        }
        startTime = Time.time;      // initialize start time
    }
 
    /// <summary>
    /// Cycle: run to scaleEnd, wait waitTime, reset (swapping ends when reverses is set), run
    /// again.
    /// </summary>
    void Update() {
        if (isRunning) {    // if the animation is running
 
            // LERP calculations: scale and alpha
            // start + (end - start) * (current time - start time) / focusTime;
            scaleCurrent = Mathf.Lerp(scaleStart, scaleEnd, (Time.time - startTime) / focusTime);
            // Lerp clamps t to 0..1, so both values hold at their end values once focusTime has
            // passed.
            alphaCurrent = Mathf.Lerp(alphaStart, alphaEnd, (Time.time - startTime) / focusTime);
            // LERP calculation ends
 
            focusObject.localScale = initScale * scaleCurrent; // set the scale as current scale
 
            if (spriteRenderer != null) {    // if sprite renderer exists
                Color spriteColor = spriteRenderer.material.color;
                spriteColor.a = alphaCurrent;
                spriteRenderer.material.color = spriteColor;        // set the alpha as lerped alpha. it will change
            }
 
            // The end is found from scale alone; if scaleStart equals scaleEnd this holds on the
            // first running frame.
            if (Mathf.Approximately(scaleCurrent, scaleEnd)) {   // if the end of the animation has reached
                isRunning = false;  // animation is not running anymore
                if (!oneShot) { // if it's not a one-shot animation, then 
                    waiting = true; // it's waiting right now
                    // startTime now measures the pause before the next cycle.
                    startTime = Time.time; // restart start time ( for waiting time ) not animation start time
                }
            }
            }
 
        // With waitTime 0 the next cycle starts on the first later frame where time has advanced.
        if (waiting && Time.time - startTime > waitTime) {  // if animation is waiting for waitTime, currently
            waiting = false;    // finish the waiting
            startTime = Time.time;  // reset the start time again ( for focus time )
            ResetAnimation();   // reset the animation
            StartAnimation();   // start the animation
        }
        }
 
    public void StartAnimation() {   // just to start the animation
        isRunning = true;
        startTime = Time.time;
        
    }
 
    public void PauseAnimation() {   // just to pause the animation
        isRunning = false;
    }
 
    public void ResetAnimation() {   // reset the animation to the beginning
 
        // Swapping makes the next run go back the way it came, e.g. 1.2 to 1.0, then 1.0 to 1.2.
        if (reverses) { // if it reverse during animation not restart, let's say it bounced
            float temp = scaleStart;    // swap start and end scale values
            scaleStart = scaleEnd;
            scaleEnd = temp;
 
            temp = alphaStart;      // swap start and end alpha values
            alphaStart = alphaEnd;
            alphaEnd = temp;
        }
 
        scaleCurrent = scaleStart;  // set current scale as start scale
        alphaCurrent = alphaStart;  // same with alpha
 
        focusObject.localScale = initScale * scaleStart;    // also set the focus object's scale as start scale
 
        if (spriteRenderer != null) {    // same thing with alpha
            Color colComponent = spriteRenderer.material.color;
            colComponent.a = alphaStart; 
            spriteRenderer.material.color = colComponent;
        }
        startTime = Time.time;      // reset the start time of animation
        // The caller must call StartAnimation to run again.
        isRunning = false;          // animation is not running right now
    }
}
