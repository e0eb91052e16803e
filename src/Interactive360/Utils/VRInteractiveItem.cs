using System;
using UnityEngine;

namespace Interactive360.Utils
{
    /// <summary>
    /// Put on an object with a collider; VREyeRaycaster calls it and it raises the matching event.
    /// </summary>
    public class VRInteractiveItem : MonoBehaviour
    {
        public event Action OnOver;
        public event Action OnOut;
        public event Action OnClick;
        public event Action OnDoubleClick;
        public event Action OnUp;
        public event Action OnDown;

        public void Over() { OnOver?.Invoke(); }
        public void Out() { OnOut?.Invoke(); }
        public void Click() { OnClick?.Invoke(); }
        public void DoubleClick() { OnDoubleClick?.Invoke(); }
        public void Up() { OnUp?.Invoke(); }
        public void Down() { OnDown?.Invoke(); }
    }
}
