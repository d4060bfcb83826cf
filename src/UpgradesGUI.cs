/*
 * Runs the weapon upgrade screen. It keeps a count of bought upgrades for each weapon id, sells
 * upgrades for one euro each, refunds whole categories and shows the progress of each category.
 * Init must run first, because it looks up the child UI objects the other methods use. Update then
 * opens the explosives tab without a sound on the second frame and redraws the euro balance every
 * frame. A purchase goes UpgradeSelectedWeapon, then UpgradeWeapon, then a PlacementGrid level
 * update; a reset goes through a SetReset* method, the confirmation dialog and DoReset. The same
 * four id groups appear in the DeleteAll*, GetAll* and UpdateButtonsLocks methods and must be kept
 * in step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradesGUI : MonoBehaviour {
    /// <summary>
    /// Reset modes that the SetReset* methods store in m_resetMode and DoReset reads; with
    /// RESET_NONE, DoReset refunds nothing.
    /// </summary>
    private const int RESET_NONE = 0;
    private const int RESET_EXPLOSIVES = 1;
    private const int RESET_FIREGUNS = 2;
    private const int RESET_MELEE = 3;
    private const int RESET_OTHER = 4;

    private GameObject m_explosives;
    private GameObject m_fireguns;
    private GameObject m_melee;
    private GameObject m_other;

    /// <summary>
    /// Grid passed to Init; it receives new weapon levels after purchases and removes placed
    /// objects of a weapon type during refunds.
    /// </summary>
    private PlacementGrid m_grid;

    private Text m_descriptionName;
    private Text m_descriptionCaption;
    private GameObject m_descriptionButton;
    private Text m_euros;
    /// <summary>
    /// Tells UpdateButtonsLocks which weapons are opened.
    /// </summary>
    private BuildingGUI m_buildings;

    private PlayerMoney m_playerMoney;
    private Animator m_moneyAnim;

    /// <summary>
    /// Guards Init so a second call returns at once.
    /// </summary>
    private bool m_inited = false;
    private Text m_resetText;
    private Text m_yesText;
    private Text m_noText;
    private GameObject m_resetMenu;

    /// <summary>
    /// Together with m_updateCount, this delays the first automatic opening of the explosives tab
    /// to the second Update call and keeps it from happening again.
    /// </summary>
    private bool m_upgradesInited;
    private int m_updateCount;
    private int m_resetMode;
    /// <summary>
    /// Upgrades bought per weapon id, from 0 up to the matching entry of m_maxWeaponsLevels; the
    /// level used elsewhere is this count plus one.
    /// </summary>
    private int[] m_weaponsLevels = new int[GameSave.WEAPONS_COUNT];
    /// <summary>
    /// Cap on bought upgrades for each id, filled in Init.
    /// </summary>
    private int[] m_maxWeaponsLevels = new int[GameSave.WEAPONS_COUNT];
    /// <summary>
    /// Weapon id shown in the description panel, or -1 when nothing is selected.
    /// </summary>
    private int m_selectedWeapon = -1;
    /// <summary>
    /// Cleared only around the automatic ShowExplosives call in Update, so that first opening plays
    /// no switch sound.
    /// </summary>
    private bool _needSound = true;

    public void Init(GUIManager guiManager, PlacementGrid grid) {
        if (m_inited) {
            return;
        }

        m_inited = true;
        m_grid = grid;
        m_buildings = guiManager.GetBuildingGUI();

        // Keeps this object alive when other scenes load, so the bought levels survive scene
        // changes.
        DontDestroyOnLoad(this);
        
        m_descriptionName = transform.Find("description").Find("text").GetComponent<Text>();
        m_descriptionCaption = transform.Find("description").Find("caption").GetComponent<Text>();

        m_resetText = transform.Find("confirm_reset").Find("Text").gameObject.GetComponent<Text>();
        m_yesText = transform.Find("confirm_reset").Find("yes").Find("Text").gameObject.GetComponent<Text>();
        m_noText = transform.Find("confirm_reset").Find("no").Find("Text").gameObject.GetComponent<Text>();
        m_resetMenu = transform.Find("confirm_reset").gameObject;
        // The reset confirmation stays hidden until a SetReset* method opens it.
        m_resetMenu.SetActive(false);

        m_descriptionButton = transform.Find("description").Find("button").gameObject;
        m_euros = transform.Find("caption").Find("crystals_left_text").GetComponent<Text>();
        m_moneyAnim = transform.Find("caption").GetComponent<Animator>();

        // Every weapon starts with no upgrades bought and a cap of one.
        for (int i = 0; i < GameSave.WEAPONS_COUNT; i++) {
            m_weaponsLevels[i] = 0;
            m_maxWeaponsLevels[i] = 1;
        }
        // Ids 0, 1 and 9 can take two upgrades instead of one.
        m_maxWeaponsLevels[0] = 2;
        m_maxWeaponsLevels[1] = 2;
        m_maxWeaponsLevels[9] = 2;

        m_explosives = transform.Find("explosives").gameObject;
        m_fireguns = transform.Find("fireguns").gameObject;
        m_melee = transform.Find("melee").gameObject;
        m_other = transform.Find("other").gameObject;

        m_playerMoney = GameObject.Find("PlayerMoney").GetComponent<PlayerMoney>();

        // UpdateText writes to m_resetText, m_yesText and m_noText, so it has to run after they
        // are assigned above.
        UpdateText();

        m_descriptionCaption.text = string.Empty;
        m_descriptionName.text = string.Empty;
    }

    public void OnEnable() {
        // Writes the labels again whenever the language changes while this screen is enabled.
        Localization.Instance.OnChangeLang += UpdateText;
    }

    public void OnDisable() {
        Localization.Instance.OnChangeLang -= UpdateText;
    }

    /// <summary>
    /// Fills the caption, the four category buttons and the reset dialog with localized text; the
    /// dialog texts are shown in upper case.
    /// </summary>
    private void UpdateText() {
        transform.Find("caption").Find("text").GetComponent<Text>().text = Localization.GetText("upgrades_caption");
        transform.Find("categories").Find("b_explosives").Find("text").GetComponent<Text>().text = Localization.GetText("explotions");
        transform.Find("categories").Find("b_fireguns").Find("text").GetComponent<Text>().text = Localization.GetText("fireguns");
        transform.Find("categories").Find("b_melee").Find("text").GetComponent<Text>().text = Localization.GetText("melee");
        transform.Find("categories").Find("b_other").Find("text").GetComponent<Text>().text = Localization.GetText("miscellaneous");
        m_resetText.text = Localization.GetText("confirm_reset_upgrades", Localization.currentLanguage).ToUpper();
        m_yesText.text = Localization.GetText("yes_txt", Localization.currentLanguage).ToUpper();
        m_noText.text = Localization.GetText("no_txt", Localization.currentLanguage).ToUpper();
    }

    private void Update() {
        m_updateCount += 1;
        // m_updateCount reaches 2 on the second frame. After that the flag stops this branch from
        // running again.
        if (!m_upgradesInited && m_updateCount == 2) {
            m_upgradesInited = true;
            _needSound = false;
            ShowExplosives();
            _needSound = true;
        }

        // The balance is read every frame, so changes made anywhere show up here.
        m_euros.text = "€" + PlayerMoney.GetEuros();
    }

    /// <summary>
    /// Shows the localized name and caption of the next upgrade for weapon id. Passing false for
    /// resetSelections keeps the current highlight, as after a purchase.
    /// </summary>
    public void SetWeaponUpgradeDescription(int id, bool resetSelections = true) {
        if (resetSelections) {
            ResetAllSelections();
        }
        
        m_selectedWeapon = id;

        string name = string.Empty;
        // 1-based level of the upgrade that would be bought next.
        int currentLevel = m_weaponsLevels[id] + 1;
        string levelId = "_upgrade_" + currentLevel;

        string weaponId = string.Empty;
        // Turns the id into the localization key prefix; an id with no case keeps an empty prefix.
        switch (id) {
            case 0:
                weaponId = "mine";
                break;
            case 1:
                weaponId = "spring";
                break;
            case 2:
                weaponId = "spring_l";
                break;
            case 3:
                weaponId = "spring_r";
                break;
            case 4:
                weaponId = "crossbow";
                break;
            case 5:
                weaponId = "minigun";
                break;
            case 6:
                weaponId = "gun";
                break;
            case 7:
                weaponId = "gravity_gun";
                break;
            case 8:
                weaponId = "teleport";
                break;
            case 9: // axe
                weaponId = "axe";
                break;
            case 10: // saw
                weaponId = "saw";
                break;
            case 11:
                weaponId = "block";
                break;
            case 12:
                weaponId = "hook";
                break;
            case 13:
                weaponId = "lightning";
                break;
            case 14:
                weaponId = "firegun";
                break;
            case 15:
                weaponId = "rocket";
                break;
            case 17:
                weaponId = "stake";
                break;
            case 18:
                weaponId = "barrel";
                break;
            case 19:
                weaponId = "shotgun";
                break;
            case 21:
                weaponId = "water";
                break;
            case 23:
                weaponId = "disco";
                break;
            case 24:
                weaponId = "sawgun";
                break;
            case 25:
                weaponId = "deathray";
                break;
            case 26: // spikes
                weaponId = "spike";
                break;
            case 27:
                weaponId = "blackhole";
                break;
            case 28:
                weaponId = "laser";
                break;
            case 29:
                weaponId = "zero_gravity";
                break;
            case 30:
                weaponId = "granatomet";
                break;
            case 31:
                weaponId = "acid";
                break;
            case 32:
                weaponId = "monstro";
                break;
            case 33:
                weaponId = "icegun";
                break;
            case 34:
                weaponId = "mini_laser";
                break;
        }

        // When every upgrade is bought, currentLevel is one past the cap and both texts are left
        // empty. Example: mine (id 0, cap 2) with 0 bought gives the name key mine_upgrade_1 and
        // the caption key mine; with 2 bought, currentLevel is 3, which equals 2 + 1, so both
        // texts are empty.
        if (currentLevel == m_maxWeaponsLevels[id] + 1) {
            name = string.Empty;
        } else {
            name = Localization.GetText(weaponId + levelId);
        }

        string caption = string.Empty;
        
        if (currentLevel == m_maxWeaponsLevels[id] + 1) {
            caption = string.Empty;
        } else {
            caption = Localization.GetText(weaponId);
        }

        m_descriptionCaption.text = caption;
        m_descriptionName.text = name;
        // The upgrade button is shown even when both texts are empty.
        m_descriptionButton.SetActive(true);
    }

    /// <summary>
    /// Clears the selection and hides the upgrade button, so UpgradeSelectedWeapon does nothing
    /// until a weapon is chosen again.
    /// </summary>
    public void ResetDescription() {
        m_selectedWeapon = -1;
        ResetAllSelections();
        m_descriptionCaption.text = string.Empty;
        m_descriptionName.text = string.Empty;
        m_descriptionButton.SetActive(false);
    }

    /// <summary>
    /// Every Show* method calls this first, so only the tab it opens stays active; the category
    /// progress bars are also redrawn on each switch.
    /// </summary>
    public void HideAllTabs() {
        ResetDescription();
        m_explosives.SetActive(false);
        m_fireguns.SetActive(false);
        m_melee.SetActive(false);
        m_other.SetActive(false);
        SetProgressor(transform.Find("categories").Find("b_explosives").gameObject, GetAllExplotionsUpgrades());
        SetProgressor(transform.Find("categories").Find("b_fireguns").gameObject, GetAllFiregunsUpgrades());
        SetProgressor(transform.Find("categories").Find("b_melee").gameObject, GetAllMeleeUpgrades());
        SetProgressor(transform.Find("categories").Find("b_other").gameObject, GetAllOtherUpgrades());
    }

    public void ShowExplosives() {
        HideAllTabs();
        m_explosives.SetActive(true);
        // False only while Update opens this tab automatically.
        if (_needSound)
            UISounds.UpgradeMenuSwitch();
    }

    public void ShowFireguns() {
        HideAllTabs();
        m_fireguns.SetActive(true);
        UISounds.UpgradeMenuSwitch();
    }

    public void ShowMelee() {
        HideAllTabs();
        m_melee.SetActive(true);
        UISounds.UpgradeMenuSwitch();
    }

    public void ShowOther() {
        HideAllTabs();
        m_other.SetActive(true);
        UISounds.UpgradeMenuSwitch();
    }

    /// <summary>
    /// Buys one upgrade for the selected weapon and does nothing when no weapon is selected.
    /// </summary>
    public void UpgradeSelectedWeapon() {
        if (m_selectedWeapon != -1) {
            var upgradeResult = UpgradeWeapon(m_selectedWeapon);
            if (upgradeResult > 0) {
                // Shows the texts for the following level and keeps the highlight on the weapon.
                SetWeaponUpgradeDescription(m_selectedWeapon, false);
                // The grid gets the 1-based level: a count that went from 0 to 1 is sent as 2.
                m_grid.UpdateWeaponslevel(m_selectedWeapon, upgradeResult + 1);
                UISounds.UpgradeWeapon();
            } else {
                // Plays for any result that is not positive, which covers both an empty balance
                // and a weapon already at its cap.
                UISounds.NoMoney();
            }
        }
    }

    /// <summary>
    /// Returns the new bought count, or -1 when nothing was bought. Each purchase costs one euro
    /// and redraws all four category bars.
    /// </summary>
    public int UpgradeWeapon(int id) {
        int result = -1;

        if (PlayerMoney.GetEuros() > 0) {
            if (m_weaponsLevels[id] < m_maxWeaponsLevels[id]) {
                m_weaponsLevels[id] += 1;
                result = m_weaponsLevels[id];
                PlayerMoney.IncEuros(-1);
                SetProgressor(transform.Find("categories").Find("b_explosives").gameObject, GetAllExplotionsUpgrades());
                SetProgressor(transform.Find("categories").Find("b_fireguns").gameObject, GetAllFiregunsUpgrades());
                SetProgressor(transform.Find("categories").Find("b_melee").gameObject, GetAllMeleeUpgrades());
                SetProgressor(transform.Find("categories").Find("b_other").gameObject, GetAllOtherUpgrades());
            }

            // The blink plays whenever the balance is above zero, even when the cap blocked the
            // purchase.
            m_moneyAnim.SetTrigger("blink");
        } else {
            m_moneyAnim.SetTrigger("no_money");
        }

        return result;
    }

    /// <summary>
    /// 1-based level: a weapon with no upgrades bought is level 1.
    /// </summary>
    public int GetWeaponLevel(int weaponType) {
        return m_weaponsLevels[weaponType] + 1;
    }

    /// <summary>
    /// Returns the live array, so changes made through it change this component's levels.
    /// </summary>
    public int[] GetWeaponLevels() {
        return m_weaponsLevels;
    }

    /// <summary>
    /// Copy of the bought counts in id order, for saving.
    /// </summary>
    public List<int> GetWeaponLevelsAsList() {
        List<int> save = new List<int>();
        for (int i = 0; i < GameSave.WEAPONS_COUNT; i++) {
            save.Add(m_weaponsLevels[i]);
        }
        return save;
    }

    /// <summary>
    /// upgrades must hold at least WEAPONS_COUNT entries. The values are copied without checking
    /// the caps, and the progress bars are not redrawn here.
    /// </summary>
    public void SetWeaponLevels(List<int> upgrades) {
        for (int i = 0; i < GameSave.WEAPONS_COUNT; i++) {
            m_weaponsLevels[i] = upgrades[i];
        }
    }

    /// <summary>
    /// Sets every weapon to its cap.
    /// </summary>
    public void SetWeaponLevelsToMax() {
        for (int i = 0; i < GameSave.WEAPONS_COUNT; i++) {
            m_weaponsLevels[i] = m_maxWeaponsLevels[i];
        }
    }

    /// <summary>
    /// obj must have a child named progresor that carries an UpgradesProgressor.
    /// </summary>
    public void SetProgressor(GameObject obj, int progress) {
        obj.transform.Find("progresor").GetComponent<UpgradesProgressor>().SetProgress(progress);
    }

    /// <summary>
    /// Removes placed grid objects of this type, sets its count to zero and returns the old count,
    /// which equals the euros spent on it.
    /// </summary>
    private int DeleteUpgrade(int weaponType) {
        m_grid.DeleteObjectsOfType(weaponType);
        var current = m_weaponsLevels[weaponType];
        m_weaponsLevels[weaponType] = 0;
        return current;
    }

    /// <summary>
    /// Refunds one euro per bought upgrade in the explosives group. For example, mine at 2 and id
    /// 15 at 1 give back 3 euros. Uses the same ids as GetAllExplotionsUpgrades.
    /// </summary>
    public void DeleteAllExplosive() {
        var sum = 0;
        sum += DeleteUpgrade(0);
        sum += DeleteUpgrade(15);
        sum += DeleteUpgrade(30);
        sum += DeleteUpgrade(18);

        PlayerMoney.IncEuros(sum);
    }

    /// <summary>
    /// Same refund for the ten firegun ids listed in GetAllFiregunsUpgrades.
    /// </summary>
    public void DeleteAllFireguns() {
        var sum = 0;
        sum += DeleteUpgrade(4);
        sum += DeleteUpgrade(5);
        sum += DeleteUpgrade(14);
        sum += DeleteUpgrade(6);
        sum += DeleteUpgrade(19);
        sum += DeleteUpgrade(28);
        sum += DeleteUpgrade(31);
        sum += DeleteUpgrade(7);
        sum += DeleteUpgrade(24);
        sum += DeleteUpgrade(33);

        PlayerMoney.IncEuros(sum);
    }

    /// <summary>
    /// Same refund for the five melee ids.
    /// </summary>
    public void DeleteAllMelee() {
        var sum = 0;
        sum += DeleteUpgrade(10);
        sum += DeleteUpgrade(9);
        sum += DeleteUpgrade(12);
        sum += DeleteUpgrade(26);
        sum += DeleteUpgrade(17);

        PlayerMoney.IncEuros(sum);
    }

    /// <summary>
    /// Same refund for the eleven ids in the other group.
    /// </summary>
    public void DeleteAllOther() {
        var sum = 0;
        sum += DeleteUpgrade(1);
        sum += DeleteUpgrade(11);
        sum += DeleteUpgrade(21);
        sum += DeleteUpgrade(23);
        sum += DeleteUpgrade(13);
        sum += DeleteUpgrade(8);
        sum += DeleteUpgrade(27);
        sum += DeleteUpgrade(25);
        sum += DeleteUpgrade(29);
        sum += DeleteUpgrade(32);
        sum += DeleteUpgrade(34);

        PlayerMoney.IncEuros(sum);
    }

    /// <summary>
    /// Sum of the bought counts in a group, which HideAllTabs, UpgradeWeapon and DoReset show as
    /// dots on the category button.
    /// </summary>
    public int GetAllExplotionsUpgrades() {
        return m_weaponsLevels[0] + m_weaponsLevels[15] + m_weaponsLevels[30] + m_weaponsLevels[18];
    }

    public int GetAllFiregunsUpgrades() {
        return
            m_weaponsLevels[4] +
            m_weaponsLevels[5] +
            m_weaponsLevels[14] +
            m_weaponsLevels[6] +
            m_weaponsLevels[19] +
            m_weaponsLevels[28] +
            m_weaponsLevels[31] +
            m_weaponsLevels[7] +
            m_weaponsLevels[24] +
            m_weaponsLevels[33];
    }

    public int GetAllMeleeUpgrades() {
        return
            m_weaponsLevels[10] +
            m_weaponsLevels[9] +
            m_weaponsLevels[12] +
            m_weaponsLevels[26] +
            m_weaponsLevels[17];
    }

    public int GetAllOtherUpgrades() {
        return
            m_weaponsLevels[1] +
            m_weaponsLevels[11] +
            m_weaponsLevels[21] +
            m_weaponsLevels[23] +
            m_weaponsLevels[13] +
            m_weaponsLevels[8] +
            m_weaponsLevels[27] +
            m_weaponsLevels[25] +
            m_weaponsLevels[29] +
            m_weaponsLevels[32] +
            m_weaponsLevels[34];
    }

    /// <summary>
    /// Hides the selection highlight in all four tabs.
    /// </summary>
    public void ResetAllSelections() {
        ResetSelection(m_explosives);
        ResetSelection(m_fireguns);
        ResetSelection(m_melee);
        ResetSelection(m_other);
    }

    /// <summary>
    /// Looks only at direct children that carry WeaponInfoForUpgrade, and hides their child named
    /// selection if it exists.
    /// </summary>
    private void ResetSelection(GameObject obj) {
        var objGrid = obj.transform;
        WeaponInfoForUpgrade objToDisable;
        Transform objSelection;
        foreach (Transform child in objGrid) {
            objToDisable = child.GetComponent<WeaponInfoForUpgrade>();
            if (objToDisable != null) {
                objSelection = objToDisable.transform.Find("selection");
                if (objSelection != null) {
                    objSelection.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Upgrades are not written to GameSave in sandbox mode.
    /// </summary>
    public void SaveCurrentUpgrades() {
        if (!GameMode.GetInSandbox()) {
            GameSave.SetUpgrades(m_weaponsLevels);
        }
    }

    /// <summary>
    /// Each upgrade button becomes clickable, and its progress dots visible, only when BuildingGUI
    /// reports that weapon opened. The child names here differ from the localization keys, for
    /// example bombs for id 30.
    /// </summary>
    public void UpdateButtonsLocks() {
        LockButton(m_explosives.transform.Find("mine").gameObject, m_buildings.IsWeaponOpened(0));
        LockButton(m_explosives.transform.Find("rocket").gameObject, m_buildings.IsWeaponOpened(15));
        LockButton(m_explosives.transform.Find("bombs").gameObject, m_buildings.IsWeaponOpened(30));
        LockButton(m_explosives.transform.Find("barel").gameObject, m_buildings.IsWeaponOpened(18));
        LockButton(m_fireguns.transform.Find("crossbow").gameObject, m_buildings.IsWeaponOpened(4));
        LockButton(m_fireguns.transform.Find("minigun").gameObject, m_buildings.IsWeaponOpened(5));
        LockButton(m_fireguns.transform.Find("firegun").gameObject, m_buildings.IsWeaponOpened(14));
        LockButton(m_fireguns.transform.Find("gun").gameObject, m_buildings.IsWeaponOpened(6));
        LockButton(m_fireguns.transform.Find("shotgun").gameObject, m_buildings.IsWeaponOpened(19));
        LockButton(m_fireguns.transform.Find("laser").gameObject, m_buildings.IsWeaponOpened(28));
        LockButton(m_fireguns.transform.Find("gravity").gameObject, m_buildings.IsWeaponOpened(7));
        LockButton(m_fireguns.transform.Find("acid").gameObject, m_buildings.IsWeaponOpened(31));
        LockButton(m_fireguns.transform.Find("sawgun").gameObject, m_buildings.IsWeaponOpened(24));
        LockButton(m_fireguns.transform.Find("frost").gameObject, m_buildings.IsWeaponOpened(33));
        LockButton(m_melee.transform.Find("saw").gameObject, m_buildings.IsWeaponOpened(10));
        LockButton(m_melee.transform.Find("axe").gameObject, m_buildings.IsWeaponOpened(9));
        LockButton(m_melee.transform.Find("hook").gameObject, m_buildings.IsWeaponOpened(12));
        LockButton(m_melee.transform.Find("spikes").gameObject, m_buildings.IsWeaponOpened(26));
        LockButton(m_melee.transform.Find("stake").gameObject, m_buildings.IsWeaponOpened(17));
        LockButton(m_other.transform.Find("spring").gameObject, m_buildings.IsWeaponOpened(1));
        LockButton(m_other.transform.Find("block").gameObject, m_buildings.IsWeaponOpened(11));
        LockButton(m_other.transform.Find("water").gameObject, m_buildings.IsWeaponOpened(21));
        LockButton(m_other.transform.Find("lightning").gameObject, m_buildings.IsWeaponOpened(13));
        LockButton(m_other.transform.Find("teleport").gameObject, m_buildings.IsWeaponOpened(8));
        LockButton(m_other.transform.Find("zero_g").gameObject, m_buildings.IsWeaponOpened(29));
        LockButton(m_other.transform.Find("monstro").gameObject, m_buildings.IsWeaponOpened(32));
        LockButton(m_other.transform.Find("minilaser").gameObject, m_buildings.IsWeaponOpened(34));
        LockButton(m_other.transform.Find("disco").gameObject, m_buildings.IsWeaponOpened(23));
        LockButton(m_other.transform.Find("deathray").gameObject, m_buildings.IsWeaponOpened(25));
        LockButton(m_other.transform.Find("blackhole").gameObject, m_buildings.IsWeaponOpened(27));
    }

    /// <summary>
    /// interactable sets both whether the button responds and whether its dots are shown.
    /// </summary>
    private void LockButton(GameObject obj, bool interactable) {
        obj.transform.Find("button").GetComponent<Button>().interactable = interactable;
        obj.transform.Find("progresor").gameObject.SetActive(interactable);
    }

    /// <summary>
    /// Each SetReset* method records its category and opens the confirmation dialog; DoReset then
    /// acts on the recorded choice.
    /// </summary>
    public void SetResetExplosives() {
        m_resetMode = RESET_EXPLOSIVES;
        m_resetMenu.SetActive(true);
        UISounds.PlayGuiButton();
    }

    public void SetResetFireguns() {
        m_resetMode = RESET_FIREGUNS;
        m_resetMenu.SetActive(true);
        UISounds.PlayGuiButton();
    }

    public void SetResetMelee() {
        m_resetMode = RESET_MELEE;
        m_resetMenu.SetActive(true);
        UISounds.PlayGuiButton();
    }

    public void SetResetOther() {
        m_resetMode = RESET_OTHER;
        m_resetMenu.SetActive(true);
        UISounds.PlayGuiButton();
    }

    /// <summary>
    /// In sandbox mode this does nothing and the dialog stays open. Otherwise it refunds the chosen
    /// group, closes the dialog, redraws the bars, stores the levels and saves the grid's placed
    /// objects, so the removed objects stay removed.
    /// </summary>
    public void DoReset() {
        if (!GameMode.GetInSandbox()) {
            // m_resetMode is not cleared afterwards and keeps the last choice until another
            // SetReset* call.
            switch (m_resetMode) {
                case RESET_EXPLOSIVES:
                    DeleteAllExplosive();
                    break;
                case RESET_FIREGUNS:
                    DeleteAllFireguns();
                    break;
                case RESET_MELEE:
                    DeleteAllMelee();
                    break;
                case RESET_OTHER:
                    DeleteAllOther();
                    break;
            }

            HideResetMenu();

            SetProgressor(transform.Find("categories").Find("b_explosives").gameObject, GetAllExplotionsUpgrades());
            SetProgressor(transform.Find("categories").Find("b_fireguns").gameObject, GetAllFiregunsUpgrades());
            SetProgressor(transform.Find("categories").Find("b_melee").gameObject, GetAllMeleeUpgrades());
            SetProgressor(transform.Find("categories").Find("b_other").gameObject, GetAllOtherUpgrades());

            GameSave.SetUpgrades(m_weaponsLevels);

            // Found by name here, not through m_grid.
            GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>()._SaveObjects();
        }
    }

    public void HideResetMenu() {
        m_resetMenu.SetActive(false);
        UISounds.PlayGuiButton();
    }
}
