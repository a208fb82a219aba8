/*
 * Fills one inventory cell from a Pickable slot. Entry 0 of its propID, quantity and propCond
 * arrays picks the icon sprite and the stack counter, and for slot cells the health bar fill and
 * colour. SetID_in_that_cell runs at Start and can be called again to refresh the cell. It caches
 * the Toggle, its group and the counter Text, and LastToggleInGroup relies on that cache. For slot
 * cells it may also pass the slot to activeSlot and refresh a linked MyId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class MyId : MonoBehaviour
{
    public Gradient health_bar_colors;
    public bool isSlot;
    public Pickable slot;
    public GameObject my_item;
    Sprite sprite;
    public GameObject my_counter;
    Text my_counter_text;

    bool toggle_value;
    public Toggle my_toggle;
    ToggleGroup my_group;
    public int id = -1;
    public ItemInfo_Manager Item_info_manager;
    
    public Image health;

    public ActiveItem activeSlot;
    public bool inventory;
    public MyId gameMyIdScrpt;

    // Use this for initialization
    void Start()
    {
        SetID_in_that_cell();
    }

    //Public Methods
    public bool IsOn()
    {
        my_toggle = GetComponent<Toggle>();
        my_group = my_toggle.group;
        my_counter_text = my_counter.GetComponent<Text>();

        toggle_value = my_toggle.isOn;

        return toggle_value;
    }

    public Toggle LastToggleInGroup()
    {
        // my_group must already be cached by IsOn or SetID_in_that_cell. Returns null when no
        // toggle in the group is on.
        List<Toggle> active_toggles = my_group.ActiveToggles().ToList<Toggle>();
        Toggle toggle = null;


        if (active_toggles.Count > 0)
            toggle = active_toggles.Last();

        return toggle;
    }

    public void SetID_in_that_cell()
    {
        id = slot.propID[0];

        // An id of 0 hides the icon image; any other id shows it.
        if (id == 0)
            my_item.GetComponent<Image>().enabled = false;
        else
            my_item.GetComponent<Image>().enabled = true;
       
        my_toggle = GetComponent<Toggle>();
        my_group = my_toggle.group;
        my_counter_text = my_counter.GetComponent<Text>();
        
        int count = slot.quantity[0];

        // The counter appears only for stacks above one, so a count of 1 or 0 hides it.
        if (count > 1)
        {
            my_counter.SetActive(true);
            my_counter_text.text = System.Convert.ToString(count);
        }
        else
        {
            my_counter.SetActive(false);
        }

        sprite = Item_info_manager.FindSprite_ByID(id);
        
            my_item.GetComponent<Image>().sprite = sprite;

        //slot item part

        if (isSlot)
        {
            // propCond is read as a percentage, so 40 gives a fill of 0.4.
            float amount = (System.Convert.ToSingle(slot.propCond[0])) / 100;
            
            health.fillAmount = amount;

            if (my_toggle.isOn && activeSlot)
                activeSlot.SetActiveSlot(slot, this);

            if(inventory)
            {
                gameMyIdScrpt.SetID_in_that_cell();
            }

            // The three checks run in order and the last match wins: 0.8 gives green, 0.5 amber,
            // 0.2 red, and exactly 0.65 gives amber.
            if (health.fillAmount > 0.65f)
                health.color = new Vector4(0, 1, 0, 0.55f);

            if (health.fillAmount <= 0.65f)
                health.color = new Vector4(1, 0.75f, 0, 0.85f);

            if (health.fillAmount <= 0.32f)
                health.color = new Vector4(0.72f, 0, 0, 0.75f);

        }
    }
}
