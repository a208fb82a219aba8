/*
 * Keeps a menu button's look in sync while editing. Outside play mode, each frame shows either the
 * active or the inactive object to match interactable, and copies the GameObject's name into every
 * listed Text. Both steps skip work when nothing has changed since the last pass. DoMyEvent
 * forwards to the DoOnClick event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[ExecuteInEditMode]
public class MainMenuButton_Type1 : MonoBehaviour
{
    public ButtonReferences myRefs;
    [Space(10)]
    public bool interactable;
    private bool last_interacteble;
    [Space(50)]
    public UnityEvent DoOnClick;

	// Update is called once per frame
	void Update ()
    {
        if(!Application.isPlaying)
        {
            SetActive(interactable);
            RefreshText();
        }
	}

    #region SkinUpdate

    public void SetActive(bool value)
    {
        interactable = value;

        // last_interacteble starts false, so a first call with false swaps nothing and the objects
        // keep whatever state they already had.
        if (last_interacteble != interactable)
        {
            switch (interactable)
            {
                case false:
                    {
                        if (NullRefsTest())
                        {

                            myRefs.ActiveObj.SetActive(false);
                            myRefs.DeactiveObj.SetActive(true);
                        }
                    }
                    break;

                case true:
                    {
                        if (NullRefsTest())
                        {
                            myRefs.ActiveObj.SetActive(true);
                            myRefs.DeactiveObj.SetActive(false);

                        }
                    }
                    break;
            }
            last_interacteble = interactable;
        }
    }

    private void RefreshText()
    {
        // With an empty Texts list the loop never runs and last_buttonText is never stored, so
        // this check passes again every frame.
        if(myRefs.last_buttonText != gameObject.name)
        {
            for (int i = 0; i < myRefs.Texts.Count; i++)
            {
                string newText = gameObject.name;
                

                if(myRefs.Texts[i])
                    myRefs.Texts[i].text = newText;

                myRefs.last_buttonText = newText;
               
            }
            
        }
    }

    #endregion
    #region Tests

    private bool NullRefsTest()
    {
        bool value = false;

        // Both skin objects must be assigned, or the swap is skipped. last_interacteble is still
        // updated, so the swap is not retried until the value changes.
        if(myRefs.ActiveObj && myRefs.DeactiveObj)
        {
            value = true;
        }

        return value;
    }

    

    #endregion

    public void DoMyEvent()
    {
        DoOnClick.Invoke();
    }

    //Nested classes
    [System.Serializable]
    public class ButtonReferences
    {
        public GameObject ActiveObj;
        public GameObject DeactiveObj;

        public List<Text> Texts;

        [HideInInspector]
        public string last_buttonText;
    }

} 
