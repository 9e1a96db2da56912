/*
 * Builds small scenes through Host and Scenes, loads them and steps frames to check two things: a
 * custom-shaped button counts taps on its box collider only, and sprite scalers size their objects
 * from the camera's view and the screen's aspect.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonAndScalerTests : GameTest
{
    [Fact]
    public void CustomShapeButtonInvokesOnClickForATapOnItsColliderOnly()
    {
        int clicks = 0;
        Host.AddScene("Buttons", name =>
        {
            Scenes.MainCamera();
            var button = Scenes.Make<CustomShapeButton>("Button");
            button.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100f, 50f);
            button.onClick = new UnityEvent();
            button.onClick.AddListener(() => clicks++);
        });
        Host.LoadScene("Buttons");
        Host.Step();

        // Each phase gets its own Step, so the button sees the begin, any held frames and the end
        // in separate frames.
        void Press(Vector2 from, Vector2 to, int heldFrames = 0)
        {
            Host.Touch(from);
            Host.Step();
            for (int i = 0; i < heldFrames; i++)
            {
                Host.Touch(from, TouchPhase.Stationary);
                Host.Step();
            }
            Host.Touch(to, TouchPhase.Ended);
            Host.Step();
        }

        Press(new Vector2(40f, 20f), new Vector2(40f, 20f));
        Assert.Equal(1, clicks);
        Press(new Vector2(10f, 10f), new Vector2(10f, 10f), heldFrames: 4);
        Assert.Equal(2, clicks);
        // A drag that stays inside the 100 by 50 box must not count. Neither must a tap at y 30,
        // which is beyond the box's half height of 25.
        Press(new Vector2(10f, 10f), new Vector2(30f, 10f));
        Press(new Vector2(40f, 30f), new Vector2(40f, 30f));
        Assert.Equal(2, clicks);
    }

    [Fact]
    public void SpriteScalersFillTheCameraViewOrWidenByTheAspect()
    {
        Screen.width = 1440;
        Screen.height = 1080;
        Transform filled = null, plain = null, widened = null;
        Host.AddScene("Scalers", name =>
        {
            Scenes.MainCamera();
            var sprite = Scenes.Make<SpriteRenderer>("Background");
            sprite.sprite = new Sprite { bounds = new Bounds(new Vector3(2f, 5f, 0f)) };
            sprite.gameObject.AddComponent<SpriteScaler>();
            filled = sprite.transform;
            plain = Scenes.Make<SpriteScaler>("NoSprite").transform;
            widened = Scenes.Make<SpriteScalerWidthOnly>("Wide").transform;
            widened.localScale = new Vector3(0.9f, 2f, 1f);
        });
        Host.LoadScene("Scalers");
        Host.Step();

        // A view 10 high (orthographicSize 5) is 13.33 wide at 1440 by 1080, so the 2 by 5 sprite
        // scales by about 6.67 and 2.
        Assert.Equal(new Vector3(10f * 1440f / 1080f / 2f, 10f / 5f, 1f), filled.localScale);
        Assert.Equal(new Vector3(1f, 1f, 1f), plain.localScale);
        // 0.9 × 16/9 × 4/3 ≈ 2.133, while y keeps its 2.
        Assert.Equal(0.9f * 16f / 9f * 1440f / 1080f, widened.localScale.x, 4);
        Assert.Equal(2f, widened.localScale.y);
    }
}
