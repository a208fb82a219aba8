// Part of the plain stand-in for the Unity engine (UI): selectables and toggle groups, own code written from the callers.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Slider : Selectable
    {
        float valueValue;

        /// <summary>Kept in the slider's default range, 0 to 1.</summary>
        public float value
        {
            get { return valueValue; }
            set { valueValue = Mathf.Clamp01(value); }
        }
    }

    /// <summary>
    /// An on/off switch; in a group, turning one on turns the others off, and onValueChanged is
    /// invoked whenever the value changes.
    /// </summary>
    public class Toggle : Selectable
    {
        bool isOnValue;
        ToggleGroup groupValue;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get { return groupValue; }
            set
            {
                if (groupValue != null) groupValue.UnregisterToggle(this);
                groupValue = value;
                OnEnable();
            }
        }

        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                // A group that does not allow switching off keeps its last toggle on.
                if (!value && groupValue != null && !groupValue.allowSwitchOff && !groupValue.AnyOtherOn(this)) return;
                if (isOnValue == value) return;
                isOnValue = value;
                if (value && groupValue != null) groupValue.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }

        protected virtual void OnEnable()
        {
            if (groupValue == null) return;
            groupValue.RegisterToggle(this);
            if (isOnValue) groupValue.NotifyToggleOn(this);
        }

        protected virtual void OnDisable()
        {
            if (groupValue != null) groupValue.UnregisterToggle(this);
        }
    }

    /// <summary>Keeps at most one of its toggles on; a toggle joins when given the group or enabled, and leaves when disabled.</summary>
    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff;

        internal void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle)) toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in toggles.ToArray())
            {
                if (other != toggle) other.isOn = false;
            }
        }

        internal bool AnyOtherOn(Toggle toggle) { return toggles.Exists(t => t != toggle && t.isOn); }

        public IEnumerable<Toggle> ActiveToggles() { return toggles.FindAll(t => t.isOn); }

        public void SetAllTogglesOff()
        {
            bool oldAllowSwitchOff = allowSwitchOff;
            allowSwitchOff = true;
            foreach (Toggle toggle in toggles.ToArray()) toggle.isOn = false;
            allowSwitchOff = oldAllowSwitchOff;
        }
    }
}
