using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Drives every menu panel through Animator "Show"/"Hide" triggers and keeps a bool per panel so a
/// trigger fires only when the visible state actually changes.
/// </summary>
public class GUI_manager : MonoBehaviour {

    private GraphicRaycaster raycaster;

    public Animator GameplayMainFrame; // Игровая рама, панэли, фпс, очки, и разное.
    private bool gameplayMainFrame_IsActive; // Активен ли игровой фрэйм? - Да/Нет

    public Animator BotFastInventoryPanel; // Нижняя панэлька с быстрыми предметами

    public GameObject FastInventoryPanel_ingame; // Обычный хотбар (без кнопок для вызова чего либо)
    public GameObject FastInventoryPanel_in_inventory; // панэль в инвентаре
    public GameObject FastInventoryPanel_in_chest; // панэль в сундуке
    [HideInInspector]
    public bool fast_inventory_panel_is_active; // Активен ли быстрый хотбар? - Да/Нет
    private bool fast_chest_panel_is_active; // Активен ли быстрый хотбар в сундуках? - Да/Нет

    public Animator CraftingPanel; // Панэль с предметами для крафта
    private bool CraftingPanel_IsActive; // Активна ли панэль крафта? - Да/Нет

    public Animator InventoryPanel; // Инвентарь с предметами
    private bool InventoryPanel_IsActive; // Активен ли инвентарь? - Да/Нет

    public Animator BuildPanel; // Панэль для отображения предметов, которые можно создать на месте
    private bool BuildPanel_IsActive; // Активна ли панэль строительства? - Да/Нет

    public Animator BlackScreen; // Панэля чёрного экрана
    private bool BlackScreen_IsActive; // Активен ли чёрный экран? - Да/Нет

    public ToggleGroup Сells_ToggleGroup;
    public ItemInfo_Manager ItemInfo_Panel; // панэль информации с предметом.

    public Animator chest_inventory;

    public Animator mainMenu; // Главное мениу
    private bool mainMenu_IsActive; // Активен ли главное меню? - Да/Нет
    public Animator settingPanel; // Меню настроек
    private bool settingPanel_IsActive; // Активна ли панэль настроек? - Да/Нет
    public Animator newGameAcceptPanel; // Меню с вариантами для принятия решения
    private bool newGameAcceptPanel_IsActive; // Активен ли панэль с вопросом? - Да/Нет
	public Animator deadScreen;
	private bool deadScreen_IsActive; // Активен ли экран смерти



    /// <summary>
    /// Set in Awake, so other scripts can use it from their own Start onward; a second instance
    /// overwrites the first.
    /// </summary>
    public static GUI_manager Instance;

    void Awake () {
        Instance = this;
    }

    /// <summary>
    /// All panel objects are activated first so their Animators exist and run, then the main menu
    /// is shown; the panels rely on their animations to look hidden.
    /// </summary>
    void Start () {

        raycaster = GetComponent<GraphicRaycaster> ();

        EnableAllWindows ();

        // Every IsActive flag starts false, so this fires the main menu "Show" trigger exactly
        // once.
        GUI_MainMenu (true);
    }

    /// <summary>
    /// Passing the state already recorded does nothing, so repeated calls never queue a second
    /// trigger.
    /// </summary>
    public void GUI_MainMenu (bool value) {
        if (value == false) { // Если ничего не выбрано или что-либо выбираеться...
            if (mainMenu_IsActive) { // значение об активности герб-меню = true (активно - да)
                mainMenu.SetTrigger ("Hide"); // анимация скрытия тоддлбара (в аниматоре: Hide)
                mainMenu_IsActive = false; // значение об активности герб-меню = false (активно - нет)
            }
        } else if (value == true) { // если выбрано меню игры
            if (!mainMenu_IsActive) { // значение об активности герб-меню = false (активно - нет)
                mainMenu.SetTrigger ("Show"); // анимация показа ищи в аниматоре
                mainMenu_IsActive = true; // значение об активности герб-меню = true (активно - да)
            }
        }
    }


    /// <summary>
    /// Shows or hides the gameplay frame and the bottom hotbar together; each half checks its own
    /// flag, so one may already be in the target state.
    /// </summary>
    public void GUI_GameplayMenu (bool value) {
        if (value == false) { // Если ничего не выбрано или что-либо выбираеться...
            if (gameplayMainFrame_IsActive) { // значение об активности панэли = true (активно - да)
                GameplayMainFrame.SetTrigger ("Hide"); // анимация скрытия тоддлбара (в аниматоре: Hide)
                gameplayMainFrame_IsActive = false; // значение об активности панэли = false (активно - нет)
            }
			if (fast_inventory_panel_is_active) { // значение показа быстрых иконок = true (активно - да)
                BotFastInventoryPanel.SetTrigger ("Hide"); // анимация скрытия тоддлбара (в аниматоре: Hide)
                fast_inventory_panel_is_active = false; // значение об активности панэли = false (активно - нет)
            }
        } else if (value == true) { // если выбрано меню игры
            if (!gameplayMainFrame_IsActive) { // значение об активности панэли = false (активно - нет)
                GameplayMainFrame.SetTrigger ("Show"); // анимация показа ищи в аниматоре
                gameplayMainFrame_IsActive = true; // значение об активности панэли = true (активно - да)
            }
            if (!fast_inventory_panel_is_active) { // значение об активности панэли = false (активно - нет)
                BotFastInventoryPanel.SetTrigger ("Show"); // анимация показа ищи в аниматоре
                fast_inventory_panel_is_active = true; // значение об активности панэли = true (активно - да)
            }
        }
    }
	
	/// <summary>
	/// Toggles only the bottom hotbar, sharing fast_inventory_panel_is_active with the inventory,
	/// craft and build menus.
	/// </summary>
	public void GUI_BotPanel (bool value) {
        if (value == false) { // Если ничего не выбрано или что-либо выбираеться...
			if (fast_inventory_panel_is_active) { // значение показа быстрых иконок = true (активно - да)
                BotFastInventoryPanel.SetTrigger ("Hide"); // анимация скрытия тоддлбара (в аниматоре: Hide)
                fast_inventory_panel_is_active = false; // значение об активности панэли = false (активно - нет)
            }
        } else if (value == true) { // если выбран показ
            if (!fast_inventory_panel_is_active) { // значение об активности панэли = false (активно - нет)
                BotFastInventoryPanel.SetTrigger ("Show"); // анимация показа ищи в аниматоре
                fast_inventory_panel_is_active = true; // значение об активности панэли = true (активно - да)
            }
        }
    }
	
	/// <summary>
	/// The hotbar is hidden whether the death screen is being shown or hidden; it does not come
	/// back on its own.
	/// </summary>
	public void GUI_DeadScreen (bool value) {
		GUI_BotPanel(false);
        if (value == false) { // Если ничего не выбрано или что-либо выбираеться...
			if (deadScreen_IsActive) { // значение об активности экрана = true (активно - да)
                deadScreen.SetTrigger ("Hide"); // анимация скрытия тоддлбара (в аниматоре: Hide)
                deadScreen_IsActive = false; // значение об активности экрана = false (активно - нет)
            }
        } else if (value == true) { // если выбран показ
            if (!deadScreen_IsActive) { // значение об активности экрана = false (активно - нет)
                deadScreen.SetTrigger ("Show"); // анимация показа ищи в аниматоре
                deadScreen_IsActive = true; // значение об активности экрана = true (активно - да)
            }
        }
    }
    

    /// <summary>
    /// Opening keeps the hotbar visible and swaps in the inventory variant of the hotbar; closing
    /// also clears the selected cell so no item stays highlighted.
    /// </summary>
    public void GUI_InventoryMenu (bool value) {
        // Without the Animator nothing else runs, including the dimming and hotbar changes.
        if (InventoryPanel == null) {
            print ("Я не могу заставить анимироваться [InventoryPanel] если ты мне её не дал :C");
            return;
        } // Если чего-то нет, то нехер пытаться, суки!
        if (value == true) {
            if (!InventoryPanel_IsActive) {
                InventoryPanel_IsActive = true;
                InventoryPanel.SetTrigger ("Show");

            }
            if (!fast_inventory_panel_is_active) {
                fast_inventory_panel_is_active = true;
                BotFastInventoryPanel.SetTrigger ("Show");
            }
            FastInventoryPanel_in_inventory.SetActive (true);
            BlackScreen_Show ();
        } else {
            if (InventoryPanel_IsActive) {
                InventoryPanel_IsActive = false;
                InventoryPanel.SetTrigger ("Hide");
                // Cleared only when the panel was really open, so a repeated close leaves the
                // selection alone.
                Сells_ToggleGroup.SetAllTogglesOff ();
            }
            FastInventoryPanel_in_inventory.SetActive (false);
            BlackScreen_Hide ();
        }
        BlockRaycast ();
    }

    /// <summary>
    /// Unlike the inventory, crafting hides the hotbar while open and brings it back on close.
    /// </summary>
    public void GUI_CraftMenu (bool value) {
        if (CraftingPanel == null) {
            print ("Вася, ты Дурак? Я не могу заставить анимироваться [CraftingPanel] если ты мне её не дал :C");
            return;
        } // Если чего-то нет, то нехер пытаться, суки!
        if (value == true) {
            if (!CraftingPanel_IsActive) {
                CraftingPanel_IsActive = true;
                CraftingPanel.SetTrigger ("Show");
            }
            BlackScreen_Show ();
            if (fast_inventory_panel_is_active) {
                BotFastInventoryPanel.SetTrigger ("Hide");
                fast_inventory_panel_is_active = false;
            }
        } else {
            if (CraftingPanel_IsActive) {
                CraftingPanel_IsActive = false;
                CraftingPanel.SetTrigger ("Hide");
                Сells_ToggleGroup.SetAllTogglesOff ();
            }
            BlackScreen_Hide ();
            if (!fast_inventory_panel_is_active) {
                fast_inventory_panel_is_active = true;
                BotFastInventoryPanel.SetTrigger ("Show");
            }
        }
        BlockRaycast ();
    }

    /// <summary>
    /// Clears the cell selection both on open and on close, so building always starts without a
    /// chosen item.
    /// </summary>
    public void GUI_BuildMenu (bool is_active) {
        if (BuildPanel == null) {
            print ("Вася, ты Дурак? Я не могу заставить анимироваться [BuildPanel] если ты мне её не дал :C");
            return;
        } // Если чего-то нет, то нехер пытаться, суки!
        if (is_active == true) {
            if (!BuildPanel_IsActive) {
                BuildPanel_IsActive = true;
                BuildPanel.SetTrigger ("Show");
            }
            BlackScreen_Show ();
            Сells_ToggleGroup.SetAllTogglesOff ();
            if (fast_inventory_panel_is_active) {
                BotFastInventoryPanel.SetTrigger ("Hide");
                fast_inventory_panel_is_active = false;
            }
            BlockRaycast ();

        } else {
            if (BuildPanel_IsActive) {
                BuildPanel_IsActive = false;
                BuildPanel.SetTrigger ("Hide");
            }
            Сells_ToggleGroup.SetAllTogglesOff ();
            BlackScreen_Hide ();
            if (!fast_inventory_panel_is_active) {
                BotFastInventoryPanel.SetTrigger ("Show");
                fast_inventory_panel_is_active = true;
            }
            BlockRaycast ();
        }
    }
    
    /// <summary>
    /// Has no state flag, so every call fires the trigger again, even if the chest is already in
    /// that state.
    /// </summary>
    public void GUI_ChestInventory (bool ActiveAndEnable) {
        if (ActiveAndEnable) {
            chest_inventory.SetTrigger ("Show");
            BlackScreen_Show ();
            // Swaps the plain hotbar for the chest variant; closing swaps them back.
            FastInventoryPanel_ingame.SetActive (false);
            FastInventoryPanel_in_chest.SetActive (true);
        } else {
            chest_inventory.SetTrigger ("Hide");
            BlackScreen_Hide ();
            FastInventoryPanel_in_chest.SetActive (false);
            FastInventoryPanel_ingame.SetActive (true);
        }
    }

    /// <summary>
    /// Restores the plain hotbar and removes the dimming without touching any panel flags.
    /// </summary>
    public void GUI_ResetHotBar () {
        FastInventoryPanel_ingame.SetActive (true);
        FastInventoryPanel_in_inventory.SetActive (false);
        FastInventoryPanel_in_chest.SetActive (false);
        BlackScreen_Hide ();
    }


    public void GUI_SettingsPanel (bool value) {
        if (value == false) { // Если ничего не выбрано или что-либо выбираеться...
            if (settingPanel_IsActive) { // значение об активности панэли = true (активно - да)
                settingPanel.SetTrigger ("Hide"); // анимация скрытия тоддлбара (в аниматоре: Hide)
                settingPanel_IsActive = false; // значение об активности панэли = false (активно - нет)
            }
        } else if (value == true) { // если выбран показ
            if (!settingPanel_IsActive) { // значение об активности панэли = false (активно - нет)
                settingPanel.SetTrigger ("Show"); // анимация показа ищи в аниматоре
                settingPanel_IsActive = true; // значение об активности панэли = true (активно - да)
            }
        }
    }

    public void GUI_NewGameAcceptPanel (bool value) {
        if (value == false) { // Если ничего не выбрано или что-либо выбираеться...
            if (newGameAcceptPanel_IsActive) { // значение об активности панэли = true (активно - да)
                newGameAcceptPanel.SetTrigger ("Hide"); // анимация скрытия тоддлбара (в аниматоре: Hide)
                newGameAcceptPanel_IsActive = false; // значение об активности панэли = false (активно - нет)
            }
        } else if (value == true) { // если выбран показ
            if (!newGameAcceptPanel_IsActive) { // значение об активности панэли = false (активно - нет)
                newGameAcceptPanel.SetTrigger ("Show"); // анимация показа ищи в аниматоре
                newGameAcceptPanel_IsActive = true; // значение об активности панэли = true (активно - да)
            }
        }
    }

    /// <summary>
    /// Each reference is optional; a missing one is skipped here, although the show/hide methods
    /// for some of them will fail without it.
    /// </summary>
    void EnableAllWindows () {
        if (GameplayMainFrame != null) {
            GameplayMainFrame.gameObject.SetActive (true);
        }
        if (BotFastInventoryPanel != null) {
            BotFastInventoryPanel.gameObject.SetActive (true);
        }
        if (CraftingPanel != null) {
            CraftingPanel.gameObject.SetActive (true);
        }
        if (InventoryPanel != null) {
            InventoryPanel.gameObject.SetActive (true);
        }
        if (BuildPanel != null) {
            BuildPanel.gameObject.SetActive (true);
        }
        if (BlackScreen != null) {
            BlackScreen.gameObject.SetActive (true);
        }
        if (chest_inventory != null) {
            chest_inventory.gameObject.SetActive (true);
        }
        if (mainMenu != null) {
            mainMenu.gameObject.SetActive (true);
        }
        if (settingPanel != null) {
            settingPanel.gameObject.SetActive (true);
        }
        if (newGameAcceptPanel != null) {
            newGameAcceptPanel.gameObject.SetActive (true);
        }
		if (deadScreen != null) {
            deadScreen.gameObject.SetActive (true);
        }
	}
    

    /// <summary>
    /// Shared dimming layer; each open call turns it on, and any single close turns it off, even if
    /// another panel still stands open.
    /// </summary>
    void BlackScreen_Show () {
        if (BlackScreen == null) {
            print ("Вася, ты Дурак? Я не могу заставить анимироваться [BlackScreen] если ты мне её не дал :C");
            return;
        } // Если чего-то нет, то нехер пытаться, суки!
        if (!BlackScreen_IsActive) {
            BlackScreen_IsActive = true;
            BlackScreen.SetTrigger ("Show");
        }
    }

    void BlackScreen_Hide () {
        if (BlackScreen == null) {
            print ("Вася, ты Дурак? Я не могу заставить анимироваться [BlackScreen] если ты мне её не дал :C");
            return;
        } // Если чего-то нет, то нехер пытаться, суки!
        if (BlackScreen_IsActive) {
            BlackScreen_IsActive = false;
            BlackScreen.SetTrigger ("Hide");
        }
    }

    void BlockRaycast () {
        StartCoroutine (BlokRaycast ());
    }

    /// <summary>
    /// Turns off UI clicks for 0.75 seconds, long enough for a panel animation, then turns them on
    /// again.
    /// </summary>
    IEnumerator BlokRaycast () {
        raycaster.enabled = false;
        yield return new WaitForSeconds(0.75f);
        raycaster.enabled = true;

    }




}// END OF SCRIPT
