/*
 * On Start, deactivates its own object when running on Android or iPhone and the matching hide
 * flag is set.
 */
using UnityEngine;

public class HideIfPlatform : MonoBehaviour
{
    public bool hideOnAndroid;
    public bool hideOnIphone;

    void Start()
    {
        // && binds tighter than ||, so each flag is paired only with its own platform check.
        gameObject.SetActive(!(hideOnAndroid && Application.platform == RuntimePlatform.Android || hideOnIphone && Application.platform == RuntimePlatform.IPhonePlayer));
    }
}
