// Stand-in for the engine's XR input (UnityEngine.XR): the headset's presence and recentring.
// The host sets the device state, as the headset would.
using System;

namespace UnityEngine.XR
{
    public enum XRNode { LeftEye, RightEye, CenterEye, Head, LeftHand, RightHand }

    public struct InputFeatureUsage<T>
    {
        public string name;
        public InputFeatureUsage(string name) { this.name = name; }
    }

    public static class CommonUsages
    {
        public static readonly InputFeatureUsage<bool> userPresence = new InputFeatureUsage<bool>("UserPresence");
    }

    public struct InputDevice
    {
        public bool isValid => InputDevices.headsetConnected;
        public bool TryGetFeatureValue(InputFeatureUsage<bool> usage, out bool value)
        {
            value = isValid && InputDevices.userPresent;
            return isValid;
        }
    }

    public static class InputDevices
    {
        /// <summary>Host: the headset is connected, and worn.</summary>
        public static bool headsetConnected = true, userPresent = true;
        public static InputDevice GetDeviceAtXRNode(XRNode node) => new InputDevice();
    }

    public static class InputTracking
    {
        /// <summary>Host: turns the tracking space so the head faces forward again.</summary>
        public static Action recentered;
        public static void Recenter() => recentered?.Invoke();
    }
}
