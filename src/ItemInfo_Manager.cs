/*
 * Shows and hides per-item info panels for the inventory, crafting and building item lists when a
 * MyId-tagged toggle changes state, and hands out item sprites by index. Each toggle handler
 * remembers the last chosen toggle of its list and uses it to decide whether a Show trigger is
 * needed. When a toggle turns off, the handler asks that toggle's group about its other toggles to
 * decide whether to hide. Panels are found by linear search through the serialized ItemInfoPanel
 * lists, using counts that Update caches every frame. In the editor, the same Update refreshes
 * each list entry's hidden name whenever a list's length changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[ExecuteInEditMode]
public class ItemInfo_Manager : MonoBehaviour {

    /// <summary>
    /// Ticking this in the inspector forces one rename pass on the next Update, after which
    /// ReNameElements clears it again.
    /// </summary>
    public bool reimportElementNames;
    /// <summary>
    /// A private flag with no setter, so the trace prints in the toggle handlers run only if this
    /// initializer is changed to true.
    /// </summary>
    bool debug = false;

    [Space (20)]
    [Header ("Листы аниматоров панэлек панэлек и их айдишники для поиска")]
    public List<ItemInfoPanel> inventory_items;
    /// <summary>
    /// Cached copy of inventory_items.Count, taken in Update, which bounds the lookup loops; the
    /// matching past_ value is the count at the last rename pass.
    /// </summary>
    int inventory_items_count;
    int past_inventory_items_count;
    /// <summary>
    /// The MyId of the inventory toggle that last turned on, or null when nothing is selected; it
    /// lets a repeated On for the same id skip a second Show trigger.
    /// </summary>
    MyId past_ChosenInventoryToggle = null;

    [Space (20)]
    public List<ItemInfoPanel> crafting_items;
    int crafting_items_count;
    int past_crafting_items_count;
    MyId past_ChosenCraftingToggle = null;

    [Space (20)]
    public List<ItemInfoPanel> building_items;
    int building_items_count;
    int past_building_items_count;
    MyId past_ChosenBuildingToggle = null;

    [Space (20)]
    public Sprite[] Sprites_by_id;
    int Sprites_by_id_count;
    int past_Sprites_by_id_count;


    /// <summary>
    /// With ExecuteInEditMode this also runs in the editor, keeping counts and names current while
    /// the lists are edited.
    /// </summary>
    void Update () {
        Test_CountOfListsChanged ();
    }
    

    /// <summary>
    /// For an On event, the panel for this id is shown unless the previous selection had the same
    /// id. For example, turning on id 3 with nothing selected shows panel 3 and stores 3. Turning
    /// on id 5 next shows panel 5 and stores 5, and panel 3 gets no trigger here. For an Off event,
    /// the panel is hidden unless the toggle reported by LastToggleInGroup has this same id.
    /// </summary>
    public void Inventory_ItemToggle (MyId my_id_script) {
        if (debug) print ("[Проверка] проверить значение тоггла");
        if (my_id_script.IsOn ()) {
            if (debug) print ("[Ответ] ВКЛЮЧЕН");
            if (debug) print ("[Проверка] проверка на нулёвость");
            // No earlier selection, so there is nothing to compare with and the panel is always
            // shown.
            if (past_ChosenInventoryToggle == null) { // Если он первый
                if (debug) print ("[Ответ] ПУСТО.");
                ShowInventoryPanel (my_id_script);
                past_ChosenInventoryToggle = my_id_script;
            } else { // Если не первый
                if (debug) print ("[Ответ] ТУТ ЧТО ТО ЕСТЬ.");
                if (debug) print ("[Проверка] сравниваю ID");
                // Same id as before: Show is not triggered again, but the stored reference is
                // replaced with the toggle that sent this event.
                if (past_ChosenInventoryToggle.id == my_id_script.id) {
                    if (debug) print ("[Ответ] РАВНЫ");
                    /* если вкл и равны*/
                    past_ChosenInventoryToggle = my_id_script;
                } else {
                    if (debug) print ("[Ответ] РАЗЛИЧНЫ.");
                    ShowInventoryPanel (my_id_script);
                    past_ChosenInventoryToggle = my_id_script;
                }
            }
        } else { // ИНАЧЕ (! ВЫКЛЮЧЕН)
            if (debug) print ("[Ответ] ВЫКЛЮЧЕН");
            // Its result decides the Off branch: null, an id of 0, a different id, or the same id.
            Toggle lastToggle = my_id_script.LastToggleInGroup ();
            if (lastToggle != null) { // проверка на "нет ни одного активного" включенного трансформа
                if (debug) print ("[Проверка] не отрицателен ли id");
                // A reported toggle with id 0 is handled like having none: hide and forget the
                // selection.
                if (lastToggle.GetComponent<MyId> ().id != 0) { // Проверка на не 0 ИД
                    if (debug) print ("[Ответ] НЕ, ВСЁ НОРМ");
                    if (debug) print ("[Проверка] сравниваю  ID");
                    // Continuing the example, if id 3 turns off while the reported toggle has id
                    // 5, then 3 is not 5, so panel 3 is hidden and the stored selection stays 5.
                    if (my_id_script.id == lastToggle.gameObject.GetComponent<MyId> ().id) { // Проверка на равенство ИД
                        if (debug) print ("[Ответ] РАВНЫ");
                        if (debug) print ("ниче не делаю");
                    } else { // Проверка на равенство ИД
                        if (debug) print ("[Ответ] РАЗЛИЧНЫ.");
                        HideInventoryPanel (my_id_script);
                    }
                } else { // Проверка на не 0 ИД
                    if (debug) print ("[Ответ] ОН ОТРИЦАТЕЛЕН, как так?");
                    HideInventoryPanel (my_id_script);
                    past_ChosenInventoryToggle = null;
                }
            } else { // проверка на "нет ни одного активного" включенного трансформа
                // No toggle reported at all, so the panel is hidden and the selection is cleared.
                // The next On event then goes down the first-selection path.
                HideInventoryPanel (my_id_script);
                past_ChosenInventoryToggle = null;
            }
        }
        if (debug) print ("##########################");
    }

    /// <summary>
    /// Same decision tree as Inventory_ItemToggle, but driven by crafting_items and
    /// past_ChosenCraftingToggle.
    /// </summary>
    public void Crafting_ItemToggle (MyId my_id_script) {
        if (debug) print ("[Проверка] проверить значение тоггла");
        if (my_id_script.IsOn ()) {
            if (debug) print ("[Ответ] ВКЛЮЧЕН");
            if (debug) print ("[Проверка] проверка на нулёвость");
            if (past_ChosenCraftingToggle == null) { // Если он первый
                if (debug) print ("[Ответ] ПУСТО.");
                ShowCraftingPanel (my_id_script);
                past_ChosenCraftingToggle = my_id_script;
            } else { // Если не первый
                if (debug) print ("[Ответ] ТУТ ЧТО ТО ЕСТЬ.");
                if (debug) print ("[Проверка] сравниваю ID");
                if (past_ChosenCraftingToggle.id == my_id_script.id) {
                    if (debug) print ("[Ответ] РАВНЫ");
                    /* если вкл и равны*/
                    past_ChosenCraftingToggle = my_id_script;
                } else {
                    if (debug) print ("[Ответ] РАЗЛИЧНЫ.");
                    ShowCraftingPanel (my_id_script);
                    past_ChosenCraftingToggle = my_id_script;
                }
            }
        } else { // ИНАЧЕ (! ВЫКЛЮЧЕН)
            if (debug) print ("[Ответ] ВЫКЛЮЧЕН");
            Toggle lastToggle = my_id_script.LastToggleInGroup ();
            if (lastToggle != null) { // проверка на "нет ни одного активного" включенного трансформа
                if (debug) print ("[Проверка] не отрицателен ли id");
                if (lastToggle.GetComponent<MyId> ().id != 0) { // Проверка на не 0 ИД
                    if (debug) print ("[Ответ] НЕ, ВСЁ НОРМ");
                    if (debug) print ("[Проверка] сравниваю  ID");
                    if (my_id_script.id == lastToggle.gameObject.GetComponent<MyId> ().id) { // Проверка на равенство ИД
                        if (debug) print ("[Ответ] РАВНЫ");
                        if (debug) print ("ниче не делаю");
                    } else { // Проверка на равенство ИД
                        if (debug) print ("[Ответ] РАЗЛИЧНЫ.");
                        HideCraftingPanel (my_id_script);
                    }
                } else { // Проверка на не 0 ИД
                    if (debug) print ("[Ответ] ОН ОТРИЦАТЕЛЕН, как так?");
                    HideCraftingPanel (my_id_script);
                    past_ChosenCraftingToggle = null;
                }
            } else { // проверка на "нет ни одного активного" включенного трансформа
                HideCraftingPanel (my_id_script);
                past_ChosenCraftingToggle = null;
            }
        }
        if (debug) print ("##########################");
    }

    /// <summary>
    /// Same decision tree as Inventory_ItemToggle, but driven by building_items and
    /// past_ChosenBuildingToggle.
    /// </summary>
    public void Building_ItemToggle (MyId my_id_script) {
        if (debug) print ("[Проверка] проверить значение тоггла");
        if (my_id_script.IsOn ()) {
            if (debug) print ("[Ответ] ВКЛЮЧЕН");
            if (debug) print ("[Проверка] проверка на нулёвость");
            if (past_ChosenBuildingToggle == null) { // Если он первый
                if (debug) print ("[Ответ] ПУСТО.");
                ShowBuildingsPanel (my_id_script);
                past_ChosenBuildingToggle = my_id_script;
            } else { // Если не первый
                if (debug) print ("[Ответ] ТУТ ЧТО ТО ЕСТЬ.");
                if (debug) print ("[Проверка] сравниваю ID");
                if (past_ChosenBuildingToggle.id == my_id_script.id) {
                    if (debug) print ("[Ответ] РАВНЫ");
                    /* если вкл и равны*/
                    past_ChosenBuildingToggle = my_id_script;
                } else {
                    if (debug) print ("[Ответ] РАЗЛИЧНЫ.");
                    ShowBuildingsPanel (my_id_script);
                    past_ChosenBuildingToggle = my_id_script;
                }
            }
        } else { // ИНАЧЕ (! ВЫКЛЮЧЕН)
            if (debug) print ("[Ответ] ВЫКЛЮЧЕН");
            Toggle lastToggle = my_id_script.LastToggleInGroup ();
            if (lastToggle != null) { // проверка на "нет ни одного активного" включенного трансформа
                if (debug) print ("[Проверка] не отрицателен ли id");
                if (lastToggle.GetComponent<MyId> ().id != 0) { // Проверка на не 0 ИД
                    if (debug) print ("[Проверка] сравниваю  ID");
                    if (my_id_script.id == lastToggle.gameObject.GetComponent<MyId> ().id) { // Проверка на равенство ИД
                        if (debug) print ("[Ответ] РАВНЫ");
                        if (debug) print ("ниче не делаю");
                    } else { // Проверка на равенство ИД
                        if (debug) print ("[Ответ] РАЗЛИЧНЫ.");
                        HideBuildingsPanel (my_id_script);
                    }
                } else { // Проверка на не 0 ИД
                    if (debug) print ("[Ответ] ОН ОТРИЦАТЕЛЕН, как так?");
                    HideBuildingsPanel (my_id_script);
                    past_ChosenBuildingToggle = null;
                }
            } else { // проверка на "нет ни одного активного" включенного трансформа
                HideBuildingsPanel (my_id_script);
                past_ChosenBuildingToggle = null;
            }
        }
        if (debug) print ("##########################");
    }


    /// <summary>
    /// An id with no entry in the list gives null, and then no trigger is sent.
    /// </summary>
    void ShowInventoryPanel (MyId my_id_script) {
        // Инвентарь предметов
        Animator found_go = FindGo_ByID_InInventory (my_id_script.id);
        if (found_go != null){
            found_go.SetTrigger ("Show");
        }
        if (debug) print ("Анимация (Show)");
    }

    void HideInventoryPanel (MyId my_id_script) {
        // Инвентарь предметов
        Animator found_go = FindGo_ByID_InInventory (my_id_script.id);
        if (found_go != null){
            found_go.SetTrigger ("Hide");
        }
        if (debug) print ("Анимация (Hide)");
    }
    void ShowCraftingPanel (MyId my_id_script) {
        // Инвентарь крафта
        Animator found_go = FindGo_ByID_InCrafting (my_id_script.id);
        if (found_go != null){
            found_go.SetTrigger ("Show");
        }
        if (debug) print ("Анимация (Show)");
    }

    void HideCraftingPanel (MyId my_id_script) {
        // Инвентарь крафта
        Animator found_go = FindGo_ByID_InCrafting (my_id_script.id);
        if (found_go != null){
            found_go.SetTrigger ("Hide");
        }
        if (debug) print ("Анимация (Hide)");
    }

    void ShowBuildingsPanel (MyId my_id_script) {
        // Инвентарь строительства
        Animator found_go = FindGo_ByID_InBuildings (my_id_script.id);
        if (found_go != null){
            found_go.SetTrigger ("Show");
        }
        if (debug) print ("Анимация (Show)");
    }

    void HideBuildingsPanel (MyId my_id_script) {
        // Инвентарь строительства
        Animator found_go = FindGo_ByID_InBuildings (my_id_script.id);
        if (found_go != null){
            found_go.SetTrigger ("Hide");
        }
        if (debug) print ("Анимация (Hide)");
        
    }

    /// <summary>
    /// Scans the whole list without stopping, so when two entries share an id, the later one's
    /// animator is returned. Before the first Update the cached count is 0, so the search returns
    /// null.
    /// </summary>
    Animator FindGo_ByID_InInventory (int id) {
        Animator go = null;

        for (int i = 0; i < inventory_items_count; i++) {
            if (id == inventory_items[i].my_id) {
                go = inventory_items[i].InfoPanel_anim;
            }
        }
        return go;
    }
    Animator FindGo_ByID_InCrafting (int id) {
        Animator go = null;

        for (int i = 0; i < crafting_items_count; i++) {
            if (id == crafting_items[i].my_id) {
                go = crafting_items[i].InfoPanel_anim;
            }
        }
        return go;
    }
    Animator FindGo_ByID_InBuildings (int id) {
        Animator go = null;

        for (int i = 0; i < building_items_count; i++) {
            if (id == building_items[i].my_id) {
                go = building_items[i].InfoPanel_anim;
            }
        }
        return go;
    }

    /// <summary>
    /// No bounds check: an id below 0 or at or past the array length throws
    /// IndexOutOfRangeException.
    /// </summary>
    public Sprite FindSprite_ByID (int id) {
        return Sprites_by_id[id];
    }

    /// <summary>
    /// Copies each panel's GameObject name into its entry, or null when no animator is assigned, so
    /// the inspector lists show which panel each element points to.
    /// </summary>
    void ReNameElements () {
        for (int i = 0; i < inventory_items_count; i++) {
            if (inventory_items[i].InfoPanel_anim != null) {
                inventory_items[i].name = inventory_items[i].InfoPanel_anim.gameObject.name;
            } else {
                inventory_items[i].name = null;
            }
        }
        for (int i = 0; i < crafting_items_count; i++) {
            if (crafting_items[i].InfoPanel_anim != null) {
                crafting_items[i].name = crafting_items[i].InfoPanel_anim.gameObject.name;
            } else {
                crafting_items[i].name = null;
            }
        }
        for (int i = 0; i < building_items_count; i++) {
            if (building_items[i].InfoPanel_anim != null) {
                building_items[i].name = building_items[i].InfoPanel_anim.gameObject.name;
            } else {
                building_items[i].name = null;
            }
        }
        for (int i = 0; i < Sprites_by_id_count; i++) {
            if (Sprites_by_id[i].name != null && Sprites_by_id[i] != null) {
                Sprites_by_id[i].name = Sprites_by_id[i].name;
            } else {
                Sprites_by_id[i].name = null;
            }
        }
        // Cleared here so that a manual reimport request runs once instead of every frame.
        reimportElementNames = false;
    }


    /// <summary>
    /// Reads current list lengths into the caches, then renames only when a length moved or a
    /// reimport was requested. For example, adding a fourth inventory entry makes the count 4
    /// against a stored 3, so a rename runs and 4 is stored.
    /// </summary>
    void Test_CountOfListsChanged () {
        inventory_items_count = inventory_items.Count;
        crafting_items_count = crafting_items.Count;
        building_items_count = building_items.Count;

        // Inventory, crafting and building lengths are compared with their values from the last
        // rename pass, together with the sprite count pair and the reimport flag.
        if (inventory_items_count != past_inventory_items_count || crafting_items_count != past_crafting_items_count ||
            building_items_count != past_building_items_count || Sprites_by_id_count != past_Sprites_by_id_count || reimportElementNames) {
            ReNameElements ();
            past_inventory_items_count = inventory_items_count;
            past_crafting_items_count = crafting_items_count;
            past_building_items_count = building_items_count;
            past_Sprites_by_id_count = Sprites_by_id_count;
        }
    }

    /// <summary>
    /// One serialized list row: the animator that receives Show and Hide, and the id that toggles
    /// are matched against.
    /// </summary>
    [System.Serializable]
    public class ItemInfoPanel {
        [HideInInspector]
        public string name;
        public Animator InfoPanel_anim;
        public int my_id;
    }

    [Serializable]
    public class Sprites_and_id {
        [HideInInspector]
        public string name;
        public Sprite sprite;
        public int id;
    }
}// END OF SCRIPT
