// Stands in for the headset SDK (OVRInput, OVRManager): input state that the host sets.
using System.Collections.Concurrent;
using System.Linq;
using UnityEngine;

public static class OVRInput
{
    public enum Controller { None, LTouch, RTouch, Touch, Remote, Gamepad, Touchpad, LTrackedRemote, RTrackedRemote, Active, All }
    public enum Button { None, One, Two, Back, PrimaryIndexTrigger, PrimaryTouchpad, Any }

    /// <summary>Set by the host: the controller in use (None or Touchpad means gaze).</summary>
    public static Controller activeController = Controller.None;
    static readonly ConcurrentDictionary<Button, int> downFrame = new();

    /// <summary>Host: the button goes down on the next frame and up on the frame after.</summary>
    public static void Press(Button b) => downFrame[b] = Time.frameCount + 1;
    public static bool GetDown(Button b) => At(b, 0);
    public static bool GetUp(Button b) => At(b, 1);
    public static Controller GetActiveController() => activeController;

    static bool At(Button b, int after) => b == Button.Any
        ? downFrame.Values.Any(f => f + after == Time.frameCount)
        : downFrame.TryGetValue(b, out int f) && f + after == Time.frameCount;
}

public static class OVRManager
{
    /// <summary>The platform's quit prompt; here it is confirmed at once.</summary>
    public static void PlatformUIConfirmQuit() => Application.Quit();
}
