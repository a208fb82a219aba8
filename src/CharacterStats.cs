/*
 * Tracks the player's health, food, water and experience in survival mode and mirrors them onto UI
 * bars. Each frame Update drains food and water, heals or starves health from them, feeds health
 * to a heartbeat sound parameter, and compares health against prevHealth to toggle the damage
 * indicator. AddExp, called from PlayCraft or elsewhere, adds experience; on a level-up it starts
 * the bar animation and calls SetLvlTexts to unlock craft and build toggles. Once animTimer runs
 * out, Update calls UnFull to redraw the bar with the carried-over remainder. In creative mode the
 * component disables itself in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterStats : MonoBehaviour
{
	public float currentHealth = 1f;

	public float currentFood = 1f;

	public float currentWater = 1f;

	public float currentExp;

	public int lvl = 1;

	/// <summary>
	/// Fraction of the food bar lost per second; at 0.005 a full bar empties in 200 seconds.
	/// </summary>
	public float hungerSpeed = 0.005f;

	/// <summary>
	/// At 0.0125 per second a full water bar empties in 80 seconds, faster than food.
	/// </summary>
	public float thirstSpeed = 0.0125f;

	/// <summary>
	/// Health lost per second for each of food and water that is empty; with both empty the loss is
	/// doubled.
	/// </summary>
	public float deathSpeed;

	/// <summary>
	/// Experience needed for the next level; it grows by expMult on each level-up, so 500 becomes
	/// 512.5 after the first.
	/// </summary>
	public float expToLvl = 500f;

	public float expMult = 1.025f;

	public Image healthBar;

	public Image foodBar;

	public Image waterBar;

	public Slider expBar;

	public Text lvlText;

	public GameObject health;

	public GameObject food;

	public GameObject water;

	public GameObject exp;

	public bool runInEditMode;

	/// <summary>
	/// Set on a level-up while the full-bar animation plays; Update counts animTimer down only
	/// while this is true.
	/// </summary>
	public bool barIsFull;

	public Animator anim;

	public GUI_manager guiManager;

	/// <summary>
	/// Static request flag: any code can set it to have PlayCraft run once on the next Update,
	/// which clears it first.
	/// </summary>
	public static bool playCraft;

	public DamageIndicator dmgIndi;

	/// <summary>
	/// Health seen at the last drop; Update compares against it to tell damage from recovery.
	/// </summary>
	private float prevHealth;

	private bool pain;

	/// <summary>
	/// Seconds between a level-up and UnFull redrawing the bar; restored to 1.15 after each use.
	/// </summary>
	private float animTimer = 1.15f;

	public GameObject[] craftTexts;

	public GameObject[] buildTexts;

	public Toggle[] craftToggles;

	public Image[] craftImages;

	public Toggle[] buildToggles;

	public Image[] buildImages;

	[FMODUnity.EventRef]
	public string FMODEvent_heart_beat;

	private FMOD.Studio.EventInstance FMODEventInstance_heart_beat;

	[FMODUnity.EventRef]
	public string FMODEvent_craft;

	private FMOD.Studio.EventInstance FMODEventInstance_craft;

	private void Awake()
	{
		FMODEventInstance_heart_beat = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_heart_beat);
		FMODEventInstance_craft = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_craft);
	}

	public void PlayCraft()
	{
		FMODUnity.RuntimeManager.PlayOneShot(FMODEvent_craft, transform.position);
		// Action 3 grants 50 experience times the shop multiplier.
		AddExp(3);
	}

	public void TextsDisabler()
	{
		foreach (GameObject craftText in craftTexts)
		{
			craftText.SetActive(false);
		}
		foreach (GameObject buildText in buildTexts)
		{
			buildText.SetActive(false);
		}
	}

	private void Start()
	{
		// Creative mode hides all four stat bars and disables this component, so Update never runs
		// and the heartbeat event is never started.
		if (SaveLoadManager.isCreative)
		{
			health.SetActive(false);
			food.SetActive(false);
			water.SetActive(false);
			exp.SetActive(false);
			TextsDisabler();
			enabled = false;
			return;
		}
		FMODEventInstance_heart_beat.setParameterValue("pl_Health", 100f);
		FMODEventInstance_heart_beat.start();
		healthBar.fillAmount = currentHealth;
		foodBar.fillAmount = currentFood;
		waterBar.fillAmount = currentWater;
		// Equals currentExp / expToLvl written in two steps; 250 of 500 gives 250 / 5 / 100 = 0.5.
		expBar.value = currentExp / (expToLvl / 100f) / 100f;
		prevHealth = currentHealth;
		lvlText.text = "Lvl. " + lvl;
	}

	/// <summary>
	/// Redraws every bar and the level label from the current fields without changing them, for use
	/// after the values are set from outside.
	/// </summary>
	public void StatsReset()
	{
		healthBar.fillAmount = currentHealth;
		foodBar.fillAmount = currentFood;
		waterBar.fillAmount = currentWater;
		expBar.value = currentExp / (expToLvl / 100f) / 100f;
		lvlText.text = "Lvl. " + lvl;
	}

	private void Update()
	{
		// The experience bar is hidden during the tutorial and shown again afterwards; AddExp also
		// ignores gains while the tutorial runs.
		if (TutorialManager.isTutor)
		{
			if (exp.activeSelf)
			{
				exp.SetActive(false);
			}
		}
		else if (!exp.activeSelf)
		{
			exp.SetActive(true);
		}
		if (currentHealth <= 0f)
		{
			// Runs every frame while health is at or below zero, not once.
			guiManager.GUI_DeadScreen(true);
		}
		if (playCraft)
		{
			playCraft = false;
			PlayCraft();
		}
		// Health 0.4 sets the heartbeat parameter to 40.
		FMODEventInstance_heart_beat.setParameterValue("pl_Health", currentHealth * 100f);
		// The guard stops draining once the value reaches zero, but the last step can leave it
		// slightly negative, which the checks below count as empty.
		if (currentFood > 0f)
		{
			foodBar.fillAmount = (currentFood -= Time.deltaTime * hungerSpeed);
		}
		if (currentWater > 0f)
		{
			waterBar.fillAmount = (currentWater -= Time.deltaTime * thirstSpeed);
		}
		// Both regeneration terms can apply in the same frame; with food and water both at 1,
		// health rises by 0.002 + 0.002 = 0.004 per second. Food below 0.75 or water below 0.5
		// stops its share.
		if (currentHealth < 1f)
		{
			if (currentFood >= 0.75f)
			{
				healthBar.fillAmount = (currentHealth += Time.deltaTime * (currentFood / 500f));
			}
			if (currentWater >= 0.5f)
			{
				healthBar.fillAmount = (currentHealth += Time.deltaTime * (currentWater / 500f));
			}
		}
		if (currentFood <= 0f)
		{
			healthBar.fillAmount = (currentHealth -= Time.deltaTime * deathSpeed);
		}
		if (currentWater <= 0f)
		{
			healthBar.fillAmount = (currentHealth -= Time.deltaTime * deathSpeed);
		}
		if (barIsFull)
		{
			animTimer -= Time.deltaTime;
		}
		// Fires about 1.15 seconds after a level-up; resetting barIsFull stops the countdown until
		// the next level-up.
		if (animTimer <= 0f)
		{
			UnFull();
			barIsFull = false;
			animTimer = 1.15f;
		}
		// A drop since the last frame shows the damage indicator, and the next frame without a
		// drop clears it through the pain branch. Under starvation health drops every frame, so
		// Hurtness is called each frame. Rising health only moves prevHealth up, so a later drop
		// is measured from the new high.
		if (prevHealth > currentHealth)
		{
			pain = true;
			prevHealth = currentHealth;
			healthBar.fillAmount = currentHealth;
			dmgIndi.Hurtness();
		}
		else if (pain && prevHealth <= currentHealth)
		{
			pain = false;
			healthBar.fillAmount = currentHealth;
			dmgIndi.Safeness();
		}
		else if (prevHealth < currentHealth)
		{
			prevHealth = currentHealth;
		}
	}

	public void AddExp(int action)
	{
		if (TutorialManager.isTutor)
		{
			return;
		}
		// Action codes 1 to 4 add 20, 10, 50 and 100 times the multiplier; any other code adds
		// nothing but still refreshes the bar and label.
		int expirienceMultiplayer = ShopController.Instance.GetExpirienceMultiplayer();
		switch (action)
		{
		case 1:
			currentExp += (float)(20 * expirienceMultiplayer);
			break;
		case 2:
			currentExp += (float)(10 * expirienceMultiplayer);
			break;
		case 3:
			currentExp += (float)(50 * expirienceMultiplayer);
			break;
		case 4:
			currentExp += (float)(100 * expirienceMultiplayer);
			break;
		}
		// The bar is set before the level check, so on a level-up it shows full until UnFull
		// redraws it with the remainder.
		expBar.value = currentExp / (expToLvl / 100f) / 100f;
		if (currentExp >= expToLvl)
		{
			lvl++;
			anim.SetTrigger("Full");
			barIsFull = true;
			// Extra experience carries over: 520 against 500 leaves 20, drawn later as 20 / 512.5,
			// about 0.04. Only one level is gained per call, even if the gain covers several.
			currentExp = Mathf.Max(0f, currentExp - expToLvl);
			expToLvl *= expMult;
			SetLvlTexts();
		}
		else
		{
			lvlText.text = "Lvl. " + lvl;
		}
	}

	public void SetLvlTexts()
	{
		// The level is capped at 25 here, so later level-ups keep it at 25 while expToLvl still
		// grows.
		if (lvl > 25)
		{
			lvl = 25;
		}
		// Only the case for the exact current level runs, and levels without a case change
		// nothing, so unlocks accumulate from earlier calls. Level 1 locks and greys every entry.
		// Unlocks: craft 0 at 2, build 0–5 at 3–8, build 7 at 10, craft 1 at 11, build 6 and 8 at
		// 13, build 9–14 at the odd levels 15–25.
		switch (lvl)
		{
		case 1:
			craftToggles[0].interactable = false;
			craftImages[0].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[0].interactable = false;
			buildImages[0].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[1].interactable = false;
			buildImages[1].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[2].interactable = false;
			buildImages[2].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[3].interactable = false;
			buildImages[3].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[4].interactable = false;
			buildImages[4].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[5].interactable = false;
			buildImages[5].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[6].interactable = false;
			buildImages[6].color = new Color(0f, 0f, 0f, 0.5f);
			craftToggles[1].interactable = false;
			craftImages[1].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[7].interactable = false;
			buildImages[7].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[8].interactable = false;
			buildImages[8].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[9].interactable = false;
			buildImages[9].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[10].interactable = false;
			buildImages[10].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[11].interactable = false;
			buildImages[11].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[12].interactable = false;
			buildImages[12].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[13].interactable = false;
			buildImages[13].color = new Color(0f, 0f, 0f, 0.5f);
			buildToggles[14].interactable = false;
			buildImages[14].color = new Color(0f, 0f, 0f, 0.5f);
			break;
		case 2:
			craftTexts[0].SetActive(false);
			craftToggles[0].interactable = true;
			craftImages[0].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 3:
			buildTexts[0].SetActive(false);
			buildToggles[0].interactable = true;
			buildImages[0].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 4:
			buildTexts[1].SetActive(false);
			buildToggles[1].interactable = true;
			buildImages[1].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 5:
			buildTexts[2].SetActive(false);
			buildToggles[2].interactable = true;
			buildImages[2].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 6:
			buildTexts[3].SetActive(false);
			buildToggles[3].interactable = true;
			buildImages[3].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 7:
			buildTexts[4].SetActive(false);
			buildToggles[4].interactable = true;
			buildImages[4].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 8:
			buildTexts[5].SetActive(false);
			buildToggles[5].interactable = true;
			buildImages[5].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 10:
			buildTexts[7].SetActive(false);
			buildToggles[7].interactable = true;
			buildImages[7].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 11:
			craftTexts[1].SetActive(false);
			craftToggles[1].interactable = true;
			craftImages[1].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 13:
			buildTexts[6].SetActive(false);
			buildToggles[6].interactable = true;
			buildImages[6].color = new Color(1f, 1f, 1f, 1f);
			buildTexts[8].SetActive(false);
			buildToggles[8].interactable = true;
			buildImages[8].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 15:
			buildTexts[9].SetActive(false);
			buildToggles[9].interactable = true;
			buildImages[9].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 17:
			buildTexts[10].SetActive(false);
			buildToggles[10].interactable = true;
			buildImages[10].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 19:
			buildTexts[11].SetActive(false);
			buildToggles[11].interactable = true;
			buildImages[11].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 21:
			buildTexts[12].SetActive(false);
			buildToggles[12].interactable = true;
			buildImages[12].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 23:
			buildTexts[13].SetActive(false);
			buildToggles[13].interactable = true;
			buildImages[13].color = new Color(1f, 1f, 1f, 1f);
			break;
		case 25:
			buildTexts[14].SetActive(false);
			buildToggles[14].interactable = true;
			buildImages[14].color = new Color(1f, 1f, 1f, 1f);
			break;
		}
	}

	public void UnFull()
	{
		// Called once the full-bar animation time has passed, to show the experience left after
		// the level-up.
		expBar.value = currentExp / (expToLvl / 100f) / 100f;
		lvlText.text = "Lvl. " + lvl;
	}
}
