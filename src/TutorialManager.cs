/*
 * Runs a step-by-step tutorial by saving the current step number under the ES2 key "TutorStage"
 * and unlocking craft and build toggles as steps are reached. Each public Tutor_N method shows a
 * quest text in English or Russian. Most also start a coroutine that polls the player's slots, the
 * hotbar, a UI object or a static flag every half second. When the goal is met, the coroutine
 * saves the next step and fires a "Show" trigger on one of the page animators. Check resumes a
 * saved tutorial by reapplying every unlock earned up to the loaded step and calling that step's
 * method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// player, cam and sharkT are read only by the Shark coroutine, which measures player-to-shark
    /// distance and turns the camera toward the shark.
    /// </summary>
    public Transform player, cam, sharkT;
    public GameObject sharkG;
    /// <summary>
    /// Holds the Shark coroutine in its camera-turning loop while true; only Tutor_22 clears it.
    /// </summary>
    bool sharkMeetUp = false;

    public Animator questInfoAnim;
    public Text questInfo;

    public GameObject[] pages;
    /// <summary>
    /// Indexed directly by the steps (1, 3, 4, 6 to 11, 13 to 15, 17, 22, 25 to 29, 34, 36, 37, 40,
    /// 41, 44), so the array must be at least 45 long.
    /// </summary>
    public Animator[] pageAnims;

    /// <summary>
    /// Craft and build toggles pair index-for-index with their images; an unlocked entry is
    /// interactable and drawn opaque white, a locked one non-interactable and drawn
    /// half-transparent black.
    /// </summary>
    public Toggle[] craftToggles;
    public Image[] craftImages;
    public Toggle[] buildToggles;
    public Image[] buildImages;

    /// <summary>
    /// Snapshot of SaveLoadManager's player slots taken in Start; every inventory count in the
    /// tutorial sums over this array, so slots added to the source list after Start are not
    /// counted.
    /// </summary>
    Pickable[] slots;
    /// <summary>
    /// 1 selects the English quest texts and 2 the Russian ones; any other value leaves
    /// questInfo.text unchanged.
    /// </summary>
    public int lang = 1;
    /// <summary>
    /// Counted separately from slots by the steps that require an item to be on the hotbar (7, 13
    /// and 19).
    /// </summary>
    public Pickable[] hotbar;

    public GameObject inventoryWindow;

    public GameObject planButton;

    public CharacterStats statsScript;

    /// <summary>
    /// Each coroutine sets this to its own step number, with 151 for the first half of step 15 and
    /// 22 for the shark meeting; StopCoroutines resets it to 0.
    /// </summary>
    public int activeRoutine = 0;

    /// <summary>
    /// Static, so the value survives scene loads and is readable without a reference to this
    /// component; Awake sets it when a saved stage exists, and TutorSkip and Tutor_25 clear it.
    /// </summary>
    public static bool isTutor = false;
    /// <summary>
    /// Static copy of the step last loaded or saved; each transition writes it right before saving
    /// it to "TutorStage", so the two stay equal.
    /// </summary>
    public static int step;

    /// <summary>
    /// Only Tutor_2 through Tutor_6 store their coroutine here; coroutines started by the other
    /// steps are not reached by StopCoroutines.
    /// </summary>
    public Coroutine routine;

    public Hook hookScript;

    /// <summary>
    /// Latches for step 13: each turns true the first time its item is seen on the hotbar and stays
    /// true even if the item is later moved off.
    /// </summary>
    bool tutor13planksWas, tutor13bucketWas, tutor13cupWas;

    /// <summary>
    /// Static goal flags that start true; the matching coroutines wait until one becomes false.
    /// Steps 14, 15 and 21 set their flag back to true before waiting, because an earlier step
    /// already waited for it to go false.
    /// </summary>
    public static bool floor = true;
    public static bool waterMaker = true;
    public static bool watermakerFire = true, fire = true, firePlace = true, cup = true;

    // Use this for initialization
    void Start()
    {
        // ToArray copies the list's current contents into a new array, so later additions to
        // playerSlots are not seen here.
        slots = SaveLoadManager.Instance.playerSlots.ToArray();
        // In creative mode every craft and build entry is unlocked, not just the first five and
        // two that NewGame, Continue and TutorSkip handle.
        if (SaveLoadManager.isCreative)
        {
            foreach (Toggle craft in craftToggles)
            {
                craft.interactable = true;
            }
            foreach (Image craft in craftImages)
            {
                craft.color = new Color(1, 1, 1, 1);

            }

            foreach (Toggle build in buildToggles)
            {
                build.interactable = true;
            }
            foreach (Image build in buildImages)
            {
                build.color = new Color(1, 1, 1, 1);

            }
        }
    }

    /// <summary>
    /// Locks only the first five craft entries and the first two build entries; the counter breaks
    /// out after the fifth and second item, so with seven craft toggles, indices 5 and 6 keep their
    /// current state.
    /// </summary>
    public void NewGame()
    {
        int i = 0;
        // i counts items visited and is reset before each loop; the break at 5 limits the change
        // to indices 0 to 4.
        foreach (Toggle craft in craftToggles)
        {
            craft.interactable = false;
            i++;
            if (i == 5) { break; }
        }
        i = 0;
        foreach (Image craft in craftImages)
        {
            craft.color = new Color(0, 0, 0, 0.5f);
            i++;
            if (i == 5) { break; }
        }
        i = 0;
        foreach (Toggle build in buildToggles)
        {
            build.interactable = false;
            i++;
            if (i == 2) { break; }
        }
        i = 0;
        foreach (Image build in buildImages)
        {
            build.color = new Color(0, 0, 0, 0.5f);
            i++;
            if (i == 2) { break; }
        }
    }
    /// <summary>
    /// Unlocks the same index ranges NewGame locks, without touching the saved stage or isTutor.
    /// </summary>
    public void Continue()
    {
        int i = 0;
        foreach (Toggle craft in craftToggles)
        {
            craft.interactable = true;
            i++;
            if (i == 5) { break; }
        }
        i = 0;
        foreach (Image craft in craftImages)
        {
            craft.color = new Color(1, 1, 1, 1);
            i++;
            if (i == 5) { break; }
        }
        i = 0;
        foreach (Toggle build in buildToggles)
        {
            build.interactable = true;
            i++;
            if (i == 2) { break; }
        }
        i = 0;
        foreach (Image build in buildImages)
        {
            build.color = new Color(1, 1, 1, 1);
            i++;
            if (i == 2) { break; }
        }
    }

    /// <summary>
    /// Stops only the coroutine stored in routine and resets activeRoutine; Check calls this before
    /// starting the resumed step.
    /// </summary>
    public void StopCoroutines()
    {
        // The null check covers the case where no step has stored a coroutine yet.
        if(routine != null) { StopCoroutine(routine); }

        activeRoutine = 0;
    }

    /// <summary>
    /// Ends the tutorial: removing the saved key keeps a later Awake from setting isTutor, and the
    /// first five craft and first two build entries are unlocked as in Continue.
    /// </summary>
    public void TutorSkip()
    {
        if (ES2.Exists("TutorStage"))
        {
            ES2.Delete("TutorStage");
        }
        isTutor = false;
        int i = 0;
        foreach (Toggle craft in craftToggles)
        {
            craft.interactable = true;
            i++;
            if (i == 5) { break; }
        }
        i = 0;
        foreach (Image craft in craftImages)
        {
            craft.color = new Color(1, 1, 1, 1);
            i++;
            if (i == 5) { break; }
        }
        i = 0;
        foreach (Toggle build in buildToggles)
        {
            build.interactable = true;
            i++;
            if (i == 2) { break; }
        }
        i = 0;
        foreach (Image build in buildImages)
        {
            build.color = new Color(1, 1, 1, 1);
            i++;
            if (i == 2) { break; }
        }
    }
    /// <summary>
    /// Awake runs before Start, so isTutor is already true for any component that reads it in its
    /// own Start once a stage has been saved.
    /// </summary>
    private void Awake()
    {
        if (ES2.Exists("TutorStage"))
        {
            isTutor = true;
        }
    }

    /// <summary>
    /// Resumes a saved tutorial and does nothing when no stage is saved. Each case unlocks
    /// everything earned before that step. For example, step 17 unlocks craft 0 to 2 and build 0 to
    /// 1, then calls Tutor_17. A loaded value outside 1 to 23 only disables texts and stops the
    /// stored coroutine.
    /// </summary>
    public void Check()
    {
        if (ES2.Exists("TutorStage"))
        {
            statsScript.TextsDisabler();
            step = ES2.Load<int>("TutorStage");
            // Clears any earlier step's coroutine stored in routine before the loaded step starts
            // its own.
            StopCoroutines();

            switch (step)
            {
                case 1:
                    TutorStart();
                    break;
                case 2:
                    Tutor_2();
                    break;
                case 3:
                    Tutor_3();
                    break;
                case 4:
                    // From step 4 on, craft entry 0 is unlocked, matching what Tutor_3_Cor grants
                    // when it completes step 3.
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    Tutor_4();
                    break;
                case 5:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    Tutor_5();
                    break;
                case 6:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    Tutor_6();
                    break;
                case 7:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    Tutor_7();
                    break;
                case 8:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    Tutor_8();
                    break;
                case 9:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    Tutor_9();
                    break;
                case 10:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    // Build entry 0 joins from step 10, matching the unlock done at the end of
                    // Tutor_9_Cor.
                    buildToggles[0].interactable = true;
                    buildImages[0].color = new Color(1, 1, 1, 1);
                    Tutor_10();
                    break;
                case 11:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    buildToggles[0].interactable = true;
                    buildImages[0].color = new Color(1, 1, 1, 1);
                    // Craft entries 1 and 2 join from step 11.
                    craftToggles[1].interactable = true;
                    craftImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[2].interactable = true;
                    craftImages[2].color = new Color(1, 1, 1, 1);
                    Tutor_11();
                    break;
                case 12:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    buildToggles[0].interactable = true;
                    buildImages[0].color = new Color(1, 1, 1, 1);
                    craftToggles[1].interactable = true;
                    craftImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[2].interactable = true;
                    craftImages[2].color = new Color(1, 1, 1, 1);
                    Tutor_12();
                    break;
                case 13:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    buildToggles[0].interactable = true;
                    buildImages[0].color = new Color(1, 1, 1, 1);
                    craftToggles[1].interactable = true;
                    craftImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[2].interactable = true;
                    craftImages[2].color = new Color(1, 1, 1, 1);
                    Tutor_13();
                    break;
                case 14:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    buildToggles[0].interactable = true;
                    buildImages[0].color = new Color(1, 1, 1, 1);
                    craftToggles[1].interactable = true;
                    craftImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[2].interactable = true;
                    craftImages[2].color = new Color(1, 1, 1, 1);
                    Tutor_14();
                    break;
                case 15:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    buildToggles[0].interactable = true;
                    buildImages[0].color = new Color(1, 1, 1, 1);
                    craftToggles[1].interactable = true;
                    craftImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[2].interactable = true;
                    craftImages[2].color = new Color(1, 1, 1, 1);
                    Tutor_15();
                    break;
                case 16:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    buildToggles[0].interactable = true;
                    buildImages[0].color = new Color(1, 1, 1, 1);
                    craftToggles[1].interactable = true;
                    craftImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[2].interactable = true;
                    craftImages[2].color = new Color(1, 1, 1, 1);
                    Tutor_16();
                    break;
                case 17:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    buildToggles[0].interactable = true;
                    buildImages[0].color = new Color(1, 1, 1, 1);
                    craftToggles[1].interactable = true;
                    craftImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[2].interactable = true;
                    craftImages[2].color = new Color(1, 1, 1, 1);
                    // Build entry 1 joins from step 17, matching Tutor_16_Cor.
                    buildToggles[1].interactable = true; 
                    buildImages[1].color = new Color(1, 1, 1, 1);
                    Tutor_17();
                    break;
                case 18:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    buildToggles[0].interactable = true;
                    buildImages[0].color = new Color(1, 1, 1, 1);
                    craftToggles[1].interactable = true;
                    craftImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[2].interactable = true;
                    craftImages[2].color = new Color(1, 1, 1, 1);
                    buildToggles[1].interactable = true;
                    buildImages[1].color = new Color(1, 1, 1, 1);
                    // Craft entry 3 joins from step 18, matching Tutor_17_Cor.
                    craftToggles[3].interactable = true;
                    craftImages[3].color = new Color(1, 1, 1, 1);
                    Tutor_18();
                    break;
                case 19:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    buildToggles[0].interactable = true;
                    buildImages[0].color = new Color(1, 1, 1, 1);
                    craftToggles[1].interactable = true;
                    craftImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[2].interactable = true;
                    craftImages[2].color = new Color(1, 1, 1, 1);
                    buildToggles[1].interactable = true;
                    buildImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[3].interactable = true;
                    craftImages[3].color = new Color(1, 1, 1, 1);
                    Tutor_19();
                    break;
                case 20:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    buildToggles[0].interactable = true;
                    buildImages[0].color = new Color(1, 1, 1, 1);
                    craftToggles[1].interactable = true;
                    craftImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[2].interactable = true;
                    craftImages[2].color = new Color(1, 1, 1, 1);
                    buildToggles[1].interactable = true;
                    buildImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[3].interactable = true;
                    craftImages[3].color = new Color(1, 1, 1, 1);
                    Tutor_20();
                    break;
                case 21:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    buildToggles[0].interactable = true;
                    buildImages[0].color = new Color(1, 1, 1, 1);
                    craftToggles[1].interactable = true;
                    craftImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[2].interactable = true;
                    craftImages[2].color = new Color(1, 1, 1, 1);
                    buildToggles[1].interactable = true;
                    buildImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[3].interactable = true;
                    craftImages[3].color = new Color(1, 1, 1, 1);
                    Tutor_21();
                    break;
                case 22:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    buildToggles[0].interactable = true;
                    buildImages[0].color = new Color(1, 1, 1, 1);
                    craftToggles[1].interactable = true;
                    craftImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[2].interactable = true;
                    craftImages[2].color = new Color(1, 1, 1, 1);
                    buildToggles[1].interactable = true;
                    buildImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[3].interactable = true;
                    craftImages[3].color = new Color(1, 1, 1, 1);
                    Tutor_22();
                    break;
                case 23:
                    craftToggles[0].interactable = true;
                    craftImages[0].color = new Color(1, 1, 1, 1);
                    buildToggles[0].interactable = true;
                    buildImages[0].color = new Color(1, 1, 1, 1);
                    craftToggles[1].interactable = true;
                    craftImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[2].interactable = true;
                    craftImages[2].color = new Color(1, 1, 1, 1);
                    buildToggles[1].interactable = true;
                    buildImages[1].color = new Color(1, 1, 1, 1);
                    craftToggles[3].interactable = true;
                    craftImages[3].color = new Color(1, 1, 1, 1);
                    // Craft entry 4 is also set inside Tutor_23, so this pair is repeated for that
                    // step.
                    craftToggles[4].interactable = true;
                    craftImages[4].color = new Color(1, 1, 1, 1);
                    Tutor_23();
                    break;


            }
        }
    }

    /// <summary>
    /// Begins the tutorial at step 1: locks every craft entry, but no build entry, saves step 1 and
    /// shows page 1. No polling starts here; step 2 begins when Tutor_2 is called.
    /// </summary>
    public void TutorStart()
    {
        isTutor = true;
        foreach (Toggle craft in craftToggles)
        {
            craft.interactable = false;
        }
        foreach (Image craft in craftImages)
        {
            craft.color = new Color(0, 0, 0, 0.5f);

        }
        step = 1;
        ES2.Save(step, "TutorStage");
        // Page index 1 is shown here, while Tutor_2 opens the quest panel.
        pageAnims[1].SetTrigger("Show");
    }

    /// <summary>
    /// The only quest method that sets and saves its own step number before waiting; the other
    /// Tutor_N methods rely on the value already loaded or saved by the previous coroutine.
    /// </summary>
    public void Tutor_2()
    {
        step = 2;
        ES2.Save(step, "TutorStage");
        questInfoAnim.SetTrigger("Show");
        // Cases cover only lang 1 and 2; other values keep whatever text the panel already shows.
        switch (lang)
        {
            case 1:
                questInfo.text = "Hook up 2 planks and 4 seaweeds";
                break;
            case 2:
                questInfo.text = "Собери 2 доски и 4 водоросли";
                break;
        }
        // Stored in routine so StopCoroutines can cancel it when Check resumes a different step.
        routine = StartCoroutine(Tutor_2_Cor());
    }

    /// <summary>
    /// Polls twice a second until the slots hold at least 2 items of ID 1 and at least 4 of ID 4
    /// while the hook is in hand, then saves step 3 and shows page 3.
    /// </summary>
    IEnumerator Tutor_2_Cor()
    {
        bool cond = true;
        activeRoutine = 2;
        while (cond)
        {
            // Only the first propID and quantity entry of each slot are read; for example, two
            // slots with ID 1 holding 1 and 3 sum to 4.
            int planks = slots.Where(slot => slot.propID[0] == 1).Sum(slot => slot.quantity[0]);
            int weeds = slots.Where(slot => slot.propID[0] == 4).Sum(slot => slot.quantity[0]);
            // All three conditions are checked on the same poll, so collected items alone do not
            // finish the step while the hook is not held.
            if (planks >= 2 && weeds >= 4 && hookScript.inHand)
            {
                cond = false;
            }

            // The wait also runs after cond turns false, so the step finishes half a second after
            // the goal is met.
            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 3;
        ES2.Save(step, "TutorStage");
        pageAnims[3].SetTrigger("Show");
    }

    public void Tutor_3()
    {

        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Craft 2 ropes";
                break;
            case 2:
                questInfo.text = "Создай 2 веревки";
                break;

        }
        routine = StartCoroutine(Tutor_3_Cor());
    }

    /// <summary>
    /// Waits for at least 2 items of ID 10, then saves step 4 and unlocks craft entry 0 before
    /// showing page 4.
    /// </summary>
    IEnumerator Tutor_3_Cor()
    {
        activeRoutine = 3;
        bool cond = true;
        while (cond)
        {
            int ropes = slots.Where(slot => slot.propID[0] == 10).Sum(slot => slot.quantity[0]);
            if (ropes >= 2)
            {
                cond = false;
            }

            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 4;
        ES2.Save(step, "TutorStage");
        craftToggles[0].interactable = true;
        craftImages[0].color = new Color(1, 1, 1, 1);
        pageAnims[4].SetTrigger("Show");
    }

    public void Tutor_4()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Craft a hammer";
                break;
            case 2:
                questInfo.text = "Создай молоток";
                break;

        }
        routine = StartCoroutine(Tutor_4_Cor());
    }

    /// <summary>
    /// After an item of ID 12 appears, saves step 5 and picks the next page from current stock, so
    /// the page can point past goals already met.
    /// </summary>
    IEnumerator Tutor_4_Cor()
    {
        activeRoutine = 4;
        bool cond = true;
        while (cond)
        {
            int hammer = slots.Where(slot => slot.propID[0] == 12).Sum(slot => slot.quantity[0]);
            if (hammer > 0)
            {
                cond = false;
            }

            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 5;
        ES2.Save(step, "TutorStage");
        // Counts are taken once, after the loop, from the same slots snapshot.
        int planks = slots.Where(slot => slot.propID[0] == 1).Sum(slot => slot.quantity[0]);
        int ropes = slots.Where(slot => slot.propID[0] == 10).Sum(slot => slot.quantity[0]);
        // Checked in order: fewer than 10 of ID 1 gives page 6; otherwise fewer than 5 of ID 10
        // gives page 7; otherwise page 8. For example, 12 of ID 1 and 3 of ID 10 gives page 7.
        if (planks < 10)
        {
            pageAnims[6].SetTrigger("Show");
        }
        else if (ropes < 5)
        {
            pageAnims[7].SetTrigger("Show");
        }
        else
        {
            pageAnims[8].SetTrigger("Show");
        }
    }

    public void Tutor_5()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Hook up 10 planks and 10 seaweeds";
                break;
            case 2:
                questInfo.text = "Подбери 10 досок и 10 водорослей";
                break;

        }
        routine = StartCoroutine(Tutor_5_Cor());
    }

    /// <summary>
    /// Needs 10 of ID 1 and 10 of ID 4 with the hook in hand; then saves step 6 and shows page 7 or
    /// page 8, depending on whether 5 of ID 10 are already held.
    /// </summary>
    IEnumerator Tutor_5_Cor()
    {
        activeRoutine = 5;
        bool cond = true;
        while (cond)
        {
            int planks = slots.Where(slot => slot.propID[0] == 1).Sum(slot => slot.quantity[0]);
            int seaweeds = slots.Where(slot => slot.propID[0] == 4).Sum(slot => slot.quantity[0]);
            if (planks >= 10 && seaweeds >= 10 && hookScript.inHand)
            {
                cond = false;
            }

            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 6;
        ES2.Save(step, "TutorStage");
        int ropes = slots.Where(slot => slot.propID[0] == 10).Sum(slot => slot.quantity[0]);
        if (ropes < 5)
        {
            pageAnims[7].SetTrigger("Show");
        }
        else
        {
            pageAnims[8].SetTrigger("Show");
        }
    }

    public void Tutor_6()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Craft 5 ropes";
                break;
            case 2:
                questInfo.text = "Создай 5 веревок";
                break;



        }
        routine = StartCoroutine(Tutor_6_Cor());
    }

    /// <summary>
    /// After 5 of ID 10, saves step 7 and checks the hotbar, not the slots, for ID 12: without it
    /// page 8 is shown, with it page 10.
    /// </summary>
    IEnumerator Tutor_6_Cor()
    {
        activeRoutine = 6;
        bool cond = true;
        while (cond)
        {
            int ropes = slots.Where(slot => slot.propID[0] == 10).Sum(slot => slot.quantity[0]);
            if (ropes >= 5)
            {
                cond = false;
            }

            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 7;
        ES2.Save(step, "TutorStage");
        int hammer = hotbar.Where(slot => slot.propID[0] == 12).Sum(slot => slot.quantity[0]);
        if (hammer < 1)
        {
            pageAnims[8].SetTrigger("Show");
        }
        else
        {
            pageAnims[10].SetTrigger("Show");
        }
    }

    /// <summary>
    /// Chooses its wait from the hotbar at call time. Without ID 12 it asks for the inventory and
    /// runs Tutor_7_Cor. With it, it runs Tutor_8_Cor directly, which waits for planButton and
    /// saves step 9.
    /// </summary>
    public void Tutor_7()
    {
        questInfoAnim.SetTrigger("Show");
        // Read once when the method is called; the chosen branch does not change if the hotbar
        // changes afterwards.
        int hammer = hotbar.Where(slot => slot.propID[0] == 12).Sum(slot => slot.quantity[0]);

        if (hammer < 1)
        {
            switch (lang)
            {
                case 1:
                    questInfo.text = "Open inventory";
                    break;
                case 2:
                    questInfo.text = "Открой инвентарь";
                    break;



            }
            // Not stored in routine, so StopCoroutines does not cancel it.
            StartCoroutine(Tutor_7_Cor());
        }
        else
        {
            switch (lang)
            {
                case 1:
                    questInfo.text = "Pick the hammer";
                    break;
                case 2:
                    questInfo.text = "Выбери молоток";
                    break;



            }
            StartCoroutine(Tutor_8_Cor());
        }
    }

    /// <summary>
    /// Waits until inventoryWindow is active, then hides the quest panel and shows page 9; step
    /// stays unchanged here.
    /// </summary>
    IEnumerator Tutor_7_Cor()
    {
        activeRoutine = 7;

        // activeSelf reads only the window's own flag, so the wait can end even while a parent
        // object is inactive.
        while (!inventoryWindow.activeSelf)
        {
            yield return new WaitForSeconds(0.5f);
        }

        questInfoAnim.SetTrigger("Hide");
        pageAnims[9].SetTrigger("Show");
    }
    public void Tutor_8()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Place the hammer in hotbar and pick it";
                break;
            case 2:
                questInfo.text = "Перенеси молоток на хотбар и выбери его";
                break;



        }
        StartCoroutine(Tutor_8_Cor());
    }

    /// <summary>
    /// Waits for planButton to become active, then saves step 9 and shows page 11; shared by
    /// Tutor_7's hammer branch and Tutor_8.
    /// </summary>
    IEnumerator Tutor_8_Cor()
    {
        activeRoutine = 8;

        while (!planButton.activeSelf)
        {
            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 9;
        ES2.Save(step, "TutorStage");
        pageAnims[11].SetTrigger("Show");
    }

    public void Tutor_9()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Build a floor";
                break;
            case 2:
                questInfo.text = "Построй пол";
                break;
        }
        StartCoroutine(Tutor_9_Cor());
    }

    /// <summary>
    /// Waits for the static floor flag to become false, then saves step 10 and unlocks build entry
    /// 0.
    /// </summary>
    IEnumerator Tutor_9_Cor()
    {
        activeRoutine = 9;

        // floor starts true and is not reset by this class, so if it is already false the loop
        // exits on its first check.
        while (floor)
        {
            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 10;
        ES2.Save(step, "TutorStage");
        buildToggles[0].interactable = true;
        buildImages[0].color = new Color(1, 1, 1, 1);
        pageAnims[13].SetTrigger("Show");
    }

    /// <summary>
    /// Only chooses a page: page 14 when fewer than 5 of ID 1 or fewer than 10 of ID 2 are held,
    /// else page 15. Polling starts only through Tutor_10_1.
    /// </summary>
    public void Tutor_10()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Hook up 5 planks and 10 scraps";
                break;
            case 2:
                questInfo.text = "Собери 5 досок и 10 металла";
                break;

        }
        int planks = slots.Where(slot => slot.propID[0] == 1).Sum(slot => slot.quantity[0]);
        int scraps = slots.Where(slot => slot.propID[0] == 2).Sum(slot => slot.quantity[0]);
        if (planks < 5 || scraps < 10)
        {
            pageAnims[14].SetTrigger("Show");
        }
        else
        {
            pageAnims[15].SetTrigger("Show");
        }
    }

    /// <summary>
    /// Starts the step-10 polling separately from Tutor_10, so the collection check begins only
    /// when this is called.
    /// </summary>
    public void Tutor_10_1()
    {
        StartCoroutine(Tutor_10_Cor());
    }

    /// <summary>
    /// Needs 5 of ID 1 and 10 of ID 2 with the hook in hand; then saves step 11 and shows page 15,
    /// the same page Tutor_10 shows when the stock is already there.
    /// </summary>
    IEnumerator Tutor_10_Cor()
    {
        activeRoutine = 10;
        bool cond = true;
        while (cond)
        {
            int planks = slots.Where(slot => slot.propID[0] == 1).Sum(slot => slot.quantity[0]);
            int scraps = slots.Where(slot => slot.propID[0] == 2).Sum(slot => slot.quantity[0]);
            if (planks >= 5 && scraps >= 10 && hookScript.inHand)
            {
                cond = false;
            }

            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 11;
        ES2.Save(step, "TutorStage");
        pageAnims[15].SetTrigger("Show");
    }

    public void Tutor_11()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Pick the hammer and build water separator";
                break;
            case 2:
                questInfo.text = "Возьми молоток и построй водоопреснитель";
                break;

        }
        StartCoroutine(Tutor_11_Cor());
    }

    /// <summary>
    /// Waits for waterMaker to become false, then saves step 12, shows page 17 and unlocks craft
    /// entries 1 and 2.
    /// </summary>
    IEnumerator Tutor_11_Cor()
    {
        activeRoutine = 11;

        while (waterMaker)
        {
            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 12;
        ES2.Save(step, "TutorStage");
        pageAnims[17].SetTrigger("Show");
        craftToggles[1].interactable = true;
        craftImages[1].color = new Color(1, 1, 1, 1);
        craftToggles[2].interactable = true;
        craftImages[2].color = new Color(1, 1, 1, 1);
    }

    public void Tutor_12()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Craft a bucket, a cup and hook up at least 1 plank";
                break;
            case 2:
                questInfo.text = "Создай ведро, кружку и собери хотя бы 1 доску";
                break;

        }
        StartCoroutine(Tutor_12_Cor());
    }

    /// <summary>
    /// Finishes when the slots hold at least one each of IDs 1, 7 and 30 in the same poll; then
    /// saves step 13 and shows page 22.
    /// </summary>
    IEnumerator Tutor_12_Cor()
    {
        activeRoutine = 12;

        bool cond = true;
        while (cond)
        {
            int planks = slots.Where(slot => slot.propID[0] == 1).Sum(slot => slot.quantity[0]);
            int bucket = slots.Where(slot => slot.propID[0] == 7).Sum(slot => slot.quantity[0]);
            int cup = slots.Where(slot => slot.propID[0] == 30).Sum(slot => slot.quantity[0]);
            if (planks > 0 && bucket > 0 && cup > 0)
            {
                cond = false;
            }

            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 13;
        ES2.Save(step, "TutorStage");
        pageAnims[22].SetTrigger("Show");
    }

    public void Tutor_13()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Place the bucket, the cup and the planks in hotbar";
                break;
            case 2:
                questInfo.text = "Перенеси ведро, кружку и доски на хотбар";
                break;

        }
        StartCoroutine(Tutor_13_Cor());
    }

    /// <summary>
    /// Completes once each of IDs 1, 7 and 30 has been seen on the hotbar at some poll, not
    /// necessarily all at once. For example, ID 30 seen on the first poll and removed, then IDs 1
    /// and 7 seen on the third poll, still completes. It then saves step 14 and shows page 25.
    /// </summary>
    IEnumerator Tutor_13_Cor()
    {
        activeRoutine = 13;

        bool cond = true;
        // Reset at each start, so latches from an earlier run of this step do not carry over.
        tutor13planksWas = false;
        tutor13bucketWas = false;
        tutor13cupWas = false;
        while (cond)
        {
            int planks = hotbar.Where(slot => slot.propID[0] == 1).Sum(slot => slot.quantity[0]);
            if (planks > 0) { tutor13planksWas = true; }
            int bucket = hotbar.Where(slot => slot.propID[0] == 7).Sum(slot => slot.quantity[0]);
            if (bucket > 0) { tutor13bucketWas = true; }
            int cup = hotbar.Where(slot => slot.propID[0] == 30).Sum(slot => slot.quantity[0]);
            if (cup > 0) { tutor13cupWas = true; }
            if (tutor13planksWas && tutor13cupWas && tutor13bucketWas)
            {
                cond = false;
            }

            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 14;
        ES2.Save(step, "TutorStage");
        pageAnims[25].SetTrigger("Show");
    }

    public void Tutor_14()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Pit the cup in the separator, then add planks";
                break;
            case 2:
                questInfo.text = "Поставь кружку в водоопреснитель и добавь дрова";
                break;

        }
        // waterMaker was already cleared to end step 11; setting it back to true makes
        // Tutor_14_Cor wait for a new clear instead of ending at once.
        waterMaker = true;
        StartCoroutine(Tutor_14_Cor());
    }

    IEnumerator Tutor_14_Cor()
    {
        activeRoutine = 14;

        while (waterMaker)
        {
            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 15;
        ES2.Save(step, "TutorStage");
        pageAnims[26].SetTrigger("Show");
    }

    public void Tutor_15()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Scoop water with the bucket from the sea and pour it into the water separator";
                break;
            case 2:
                questInfo.text = "Зачерпни ведром воды из моря и залей её в водоопреснитель";
                break;

        }
        // Set to true so Tutor_15_1_Cor waits for a fresh clear of watermakerFire.
        watermakerFire = true;
        StartCoroutine(Tutor_15_1_Cor());
    }

    /// <summary>
    /// First half of step 15: waits for watermakerFire to clear, then hands off to Tutor_15_Cor and
    /// changes the quest text to waiting for the water.
    /// </summary>
    IEnumerator Tutor_15_1_Cor()
    {
        // 151 marks this first half apart from Tutor_15_Cor, which sets 15.
        activeRoutine = 151;
        while (watermakerFire)
        {
            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        // Unity runs a started coroutine up to its first yield, so Tutor_15_Cor sets activeRoutine
        // to 15 and saves step 16 before the lines below run.
        StartCoroutine(Tutor_15_Cor());
        // Hide and Show are both triggered on the same frame; what is shown depends on how
        // questInfoAnim's controller handles both triggers together.
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Wait until the water is ready, take the mug and drink";
                break;
            case 2:
                questInfo.text = "Дождись пока вода будет готова, забери кружку и выпей";
                break;

        }
    }

    /// <summary>
    /// Saves step 16 before waiting, so a reload during this wait resumes at Tutor_16 and skips the
    /// wait for fire. When fire becomes false, hides the panel and shows page 27.
    /// </summary>
    IEnumerator Tutor_15_Cor()
    {
        activeRoutine = 15;
        step = 16;
        ES2.Save(step, "TutorStage");
        while (fire)
        {
            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        pageAnims[27].SetTrigger("Show");
    }

    public void Tutor_16()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Take the cup and drink";
                break;
            case 2:
                questInfo.text = "Забери кружку и выпей воду";
                break;

        }
        StartCoroutine(Tutor_16_Cor());
    }

    /// <summary>
    /// Waits for the static cup flag to become false, then saves step 17, unlocks build entry 1 and
    /// shows page 28.
    /// </summary>
    IEnumerator Tutor_16_Cor()
    {
        activeRoutine = 16;

        // cup is not set back to true by this class, so if it is already false the step completes
        // on the first check.
        while (cup)
        {
            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 17;
        ES2.Save(step, "TutorStage");
        buildToggles[1].interactable = true;
        buildImages[1].color = new Color(1, 1, 1, 1);
        pageAnims[28].SetTrigger("Show");
    }

    public void Tutor_17()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Hook up materials for fireplace and build it";
                break;
            case 2:
                questInfo.text = "Достань ресурсы для жаровни и построй её";
                break;

        }
        StartCoroutine(Tutor_17_Cor());
    }

    /// <summary>
    /// Waits for firePlace to become false, then saves step 18, unlocks craft entry 3 and shows
    /// page 29.
    /// </summary>
    IEnumerator Tutor_17_Cor()
    {
        activeRoutine = 17;

        while (firePlace)
        {
            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 18;
        ES2.Save(step, "TutorStage");
        craftToggles[3].interactable = true;
        craftImages[3].color = new Color(1, 1, 1, 1);
        pageAnims[29].SetTrigger("Show");
    }

    public void Tutor_18()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Craft a fishing rod";
                break;
            case 2:
                questInfo.text = "Создай удочку";
                break;

        }
        StartCoroutine(Tutor_18_Cor());
    }

    /// <summary>
    /// Waits for at least one item of ID 34 in the slots, then saves step 19 and shows page 34.
    /// </summary>
    IEnumerator Tutor_18_Cor()
    {
        activeRoutine = 18;

        bool cond = true;
        while (cond)
        {
            int fishrod = slots.Where(slot => slot.propID[0] == 34).Sum(slot => slot.quantity[0]);
            if (fishrod > 0)
            {
                cond = false;
            }

            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 19;
        ES2.Save(step, "TutorStage");
        pageAnims[34].SetTrigger("Show");
    }

    public void Tutor_19()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Place the fishing rod at hotbar";
                break;
            case 2:
                questInfo.text = "Перенeси удочку на хотбар и выбери её";
                break;

        }
        StartCoroutine(Tutor_19_Cor());
    }

    /// <summary>
    /// Same item ID as step 18, but counted on the hotbar; completes when any is there, saves step
    /// 20 and shows page 36.
    /// </summary>
    IEnumerator Tutor_19_Cor()
    {
        activeRoutine = 19;

        bool cond = true;
        while (cond)
        {
            // Only quantity is checked, so an item sitting in the hotbar is enough whether or not
            // it is the selected one.
            int fishrod = hotbar.Where(slot => slot.propID[0] == 34).Sum(slot => slot.quantity[0]);
            if (fishrod > 0)
            {
                cond = false;
            }

            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 20;
        ES2.Save(step, "TutorStage");
        pageAnims[36].SetTrigger("Show");
    }

    public void Tutor_20()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Catch a fish";
                break;
            case 2:
                questInfo.text = "Поймай рыбу";
                break;

        }
        StartCoroutine(Tutor_20_Cor());
    }

    /// <summary>
    /// Waits for at least one item of ID 15 in the slots, then saves step 21 and shows page 37.
    /// </summary>
    IEnumerator Tutor_20_Cor()
    {
        activeRoutine = 20;

        bool cond = true;
        while (cond)
        {
            int fish = slots.Where(slot => slot.propID[0] == 15).Sum(slot => slot.quantity[0]);
            if (fish > 0)
            {
                cond = false;
            }

            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        step = 21;
        ES2.Save(step, "TutorStage");
        pageAnims[37].SetTrigger("Show");
    }

    public void Tutor_21()
    {
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Put the planks and the fish in fireplace";
                break;
            case 2:
                questInfo.text = "Закинь дров в жаровню и пожарь рыбу";
                break;

        }
        // firePlace was cleared to end step 17; setting it back to true makes this step wait for
        // another clear.
        firePlace = true;
        StartCoroutine(Tutor_21_Cor());
    }

    /// <summary>
    /// Completes on the next firePlace clear but saves no step; it only hides the panel and shows
    /// page 40.
    /// </summary>
    IEnumerator Tutor_21_Cor()
    {
        activeRoutine = 21;

        while (firePlace)
        {
            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        pageAnims[40].SetTrigger("Show");
    }

    /// <summary>
    /// Activates the shark object and starts the meeting coroutine, which ends by calling Tutor_23.
    /// </summary>
    public void SharkGreetings()
    {
        sharkG.SetActive(true);
        StartCoroutine(Shark());

    }
    /// <summary>
    /// Waits each physics step until the shark is within 25 units of the player, then disables
    /// player movement, shows page 41 and turns the camera toward the shark every frame until
    /// Tutor_22 clears sharkMeetUp.
    /// </summary>
    IEnumerator Shark()
    {
        activeRoutine = 22;
        Vector3 camToSharkV = sharkT.position - cam.position;

        // Distance 25 or more keeps waiting; 24.9 ends the wait.
        while (Vector3.Distance(sharkT.position, player.position) >= 25)
        {
            yield return new WaitForFixedUpdate();
        }


        // Movement stays disabled for the whole camera-turning loop and is enabled again only
        // after the loop ends.
        player.GetComponent<FirstPersonController>().enabled = false;
        pageAnims[41].SetTrigger("Show");
        sharkMeetUp = true;

        // Recomputed every frame because the shark and camera can move while the player watches.
        while (sharkMeetUp)
        {
            camToSharkV = sharkT.position - cam.position; 
            // MoveTowards moves the current unit forward toward the unnormalized offset by at most
            // Time.deltaTime * 3 units, about 0.05 per frame at 60 fps, and assigning forward
            // keeps only the direction. The turn is gradual and gets smaller as the camera lines
            // up with the shark.
            cam.forward = Vector3.MoveTowards(cam.forward, camToSharkV, Time.deltaTime * 3.0f);
            yield return new WaitForEndOfFrame();
        }


        // Movement is given back before step 23 starts, so the player can act on the spear quest.
        player.GetComponent<FirstPersonController>().enabled = true;
        Tutor_23();
    }

    /// <summary>
    /// Ends the shark meeting by clearing the flag the Shark coroutine polls. When Check calls this
    /// at step 22 with no Shark coroutine running, nothing else happens.
    /// </summary>
    public void Tutor_22()
    {
        sharkMeetUp = false;
    }

    /// <summary>
    /// Reachable both from the end of Shark and from Check. Saves step 23, unlocks craft entry 4
    /// and waits in Tutor_23_Cor for an item of ID 19.
    /// </summary>
    public void Tutor_23()
    {
        step = 23;
        ES2.Save(step, "TutorStage");
        questInfoAnim.SetTrigger("Show");
        switch (lang)
        {
            case 1:
                questInfo.text = "Create a spear to protect the raft from the shark";
                break;
            case 2:
                questInfo.text = "Создай копье для защиты плота от акулы";
                break;

        }
        // Set here as well as in Check's case 23, so the entry is unlocked whichever path reaches
        // this step.
        craftToggles[4].interactable = true;
        craftImages[4].color = new Color(1, 1, 1, 1);
        StartCoroutine(Tutor_23_Cor());
    }

    /// <summary>
    /// Waits for at least one item of ID 19 in the slots, then shows page 44 without saving a new
    /// step.
    /// </summary>
    IEnumerator Tutor_23_Cor()
    {
        activeRoutine = 23;


        bool cond = true;
        while (cond)
        {
            int spear = slots.Where(slot => slot.propID[0] == 19).Sum(slot => slot.quantity[0]);
            if (spear > 0)
            {
                cond = false;
            }

            yield return new WaitForSeconds(0.5f);
        }
        questInfoAnim.SetTrigger("Hide");
        pageAnims[44].SetTrigger("Show");
    }

    /// <summary>
    /// Finishes the tutorial: clears isTutor, has the stats script set its level texts and deletes
    /// the saved stage, so a later Awake leaves isTutor false.
    /// </summary>
    public void Tutor_25()
    {
        isTutor = false;
        statsScript.SetLvlTexts();
        // Unlike TutorSkip, this deletes the key without checking ES2.Exists first.
        ES2.Delete("TutorStage");
    }
}
