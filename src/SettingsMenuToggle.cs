/*
 * Shows an on/off switch as two parts, each showing either an active or a passive object. In edit
 * mode, Update repaints the skin from toggleValue every frame and fires no events. At runtime,
 * SetToggleValue stores the value, repaints and invokes Do_On or Do_Off. PressOn and PressOff
 * repaint and invoke only when asked, and leave toggleValue unchanged.
 */
using UnityEngine;

using UnityEngine.Events;

[ExecuteInEditMode]
public class SettingsMenuToggle : MonoBehaviour
{
   //Inner class Toggle
    [System.Serializable]
    public class ToggleRefs
    {
        [System.Serializable]
        public class TogglePart
        {
            public GameObject active;
            public GameObject passive;
        }

        public TogglePart onPart;
        public TogglePart offPart;

        public bool toggleValue;
        [HideInInspector]
        public bool last_toggleValue;
    }

    //refs
    public ToggleRefs toggleRefs;

    public UnityEvent Do_On;
    public UnityEvent Do_Off;
    
    void Awake ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
        // In edit mode only the skin follows the value; no event is invoked.
        if (!Application.isPlaying)
        {
            // EDITOR ONLY
            RefreshSkinToggle();
        }
    }

    public void RefreshSkinToggle()
    {
        // With false, the on part shows its passive object and the off part its active one; true
        // reverses both.
        switch (toggleRefs.toggleValue)
        {
            case false:
                {
                    SetActiveSkin_On(false);
                    SetActiveSkin_Off(true);
                }

                break;

            case true:
                {
                    SetActiveSkin_On(true);
                    SetActiveSkin_Off(false);
                }
                break;
        }

        toggleRefs.last_toggleValue = toggleRefs.toggleValue;
    }

    /// <summary>
    /// This always invokes an event, even when the new value equals the stored one.
    /// </summary>
    public void SetToggleValue(bool value)
    {
        toggleRefs.toggleValue = value;

        switch (toggleRefs.toggleValue)
        {
            case false:
                {
                    PressOff(true);
                }

                break;

            case true:
                {
                    PressOn(true);
                }
                break;
        }

        toggleRefs.last_toggleValue = toggleRefs.toggleValue;
    }

    /// <summary>
    /// With doInvoke false, a caller can repaint without firing Do_On. toggleValue is not touched,
    /// so a later RefreshSkinToggle repaints from the stored value.
    /// </summary>
    public void PressOn(bool doInvoke)
    {
        SetActiveSkin_On(true);
        SetActiveSkin_Off(false);

        if (doInvoke)
        {
            Do_On.Invoke();
        }
    }

    public void PressOff(bool doInvoke)
    {
        SetActiveSkin_On(false);
        SetActiveSkin_Off(true);

        if (doInvoke)
        {
            Do_Off.Invoke();
        }
    }

    /// <summary>
    /// All four objects in onPart and offPart must be assigned. Each part ends with one of its two
    /// objects active and the other inactive.
    /// </summary>
    private void SetActiveSkin_On(bool value)
    {
        //set active
        toggleRefs.onPart.active.SetActive(value);
        //set deactive
        toggleRefs.onPart.passive.SetActive(!value);
        
    }

    private void SetActiveSkin_Off(bool value)
    {
        //set active
        toggleRefs.offPart.active.SetActive(value);
        //set deactive
        toggleRefs.offPart.passive.SetActive(!value);
    }

} // !class
