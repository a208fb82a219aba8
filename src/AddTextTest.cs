/*
 * Counts the displayed cash number up or down by 600 in steps of 9, showing one step per frame.
 * Setting add or sub from outside starts the count in Update. Add or Sub then keeps restarting
 * itself after each end-of-frame wait until the target is reached. The attached Animator gets a
 * trigger on the first step and "Norm" at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AddTextTest : MonoBehaviour
{
    private Text uiText;
    private Animator anim;

    public bool add;
    public bool sub;
    public int cash;
    private int targetCash;
  [HideInInspector]
	public float refvel = 0.0f;

  // Use this for initialization
  void Start () {
        uiText = GetComponent<Text>();
        anim = GetComponent<Animator>();
        
    }
	
	// Update is called once per frame
	void Update () {
        // The target is fixed from cash at this moment, so it is always 600 away from the value
        // shown before the count starts.
        if (add == true)
        {
            targetCash = cash + 600;
            StartCoroutine(Add());
        }
        if (sub == true)
        {
            targetCash = cash - 600;
            StartCoroutine(Sub());
        }
    }

    /// <summary>
    /// Each call adds 9 and either schedules the next step or clamps. For example, cash 1000 gives
    /// a target of 1600; after 66 steps cash is 1594, and the 67th step makes it 1603, which falls
    /// into the else branch.
    /// </summary>
    IEnumerator Add()
    {
        cash = cash + 9;
        if (cash < targetCash)
        {
            yield return new WaitForEndOfFrame();
            uiText.text = System.Convert.ToString(cash);
            //Текст меняется с запозданием, поэтому анимировать нужно по изменению текста.
            StartCoroutine(Add());
            // The flag is cleared only here, after the first end-of-frame wait, so the start
            // trigger fires once per count.
            if (add == true)
            {
                anim.SetTrigger("Add");
                add = false;
            }
        }
        else
        {
            // Clamping removes the overshoot, because 600 is not a multiple of 9.
            cash = targetCash;
            uiText.text = System.Convert.ToString(cash);
            anim.SetTrigger("Norm");
        }
        yield return null;
    }

    IEnumerator Sub()
    {
        cash = cash - 9;
        if (cash > targetCash)
        {
            yield return new WaitForEndOfFrame();
            uiText.text = System.Convert.ToString(cash);
            //Текст меняется с запозданием, поэтому анимировать нужно по изменению текста.
            StartCoroutine(Sub());
            if (sub == true)
            {
                anim.SetTrigger("Subtract");
                sub = false;
            }
        }
        else
        {
            cash = targetCash;
            uiText.text = System.Convert.ToString(cash);
            anim.SetTrigger("Norm");
        }
    }
}
