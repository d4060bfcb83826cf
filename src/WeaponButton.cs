/*
 * Drives one weapon build button. On its first Update it finds the grid, the building GUI, the
 * info panel and its own button, and stores the cost and the localized name. From then on, every
 * frame, it fixes the disabled sprite for a few weapon ids once they are opened. ShowInfo fills
 * the shared info panel and clears the button's new-item marker. The name follows language changes
 * through a subscription made in Init and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponButton : MonoBehaviour {
    /// <summary>
    /// Weapon id used for the cost, the name, the opened checks and the sprite swaps in Update.
    /// </summary>
    public int m_weaponId;

    /// <summary>
    /// Disabled sprites that Update puts in place once the matching weapon opens.
    /// </summary>
    public Sprite m_blockDisabledImage;
    public Sprite m_discoDisabledImage;
    public Sprite m_teleportDisabledImage;
    public Sprite m_hookDisabledImage;
    public Sprite m_monstroDisabledImage;

    private Animator m_newAnim;
    /// <summary>
    /// Init runs from the first Update, not from Start.
    /// </summary>
    private bool m_inited;
    private string m_cost;
    private string m_name;
    private Image m_icon;
    private Button m_button;
    private BuildingGUI m_buildingGUI;

    private WeaponInfo m_weaponInfo;

    void Start () {
		
	}

    void Init() {
        m_inited = true;

        PlacementGrid grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();
        m_buildingGUI = GameObject.Find("Canvas").GetComponent<GUIManager>().GetBuildingGUI();
        m_button = GetComponent<Button>();
        // Built once here and not rebuilt later.
        m_cost = "$" + grid.GetCost(m_weaponId);
        m_name = m_buildingGUI.GetWeaponNameById(m_weaponId);
        m_icon = transform.GetComponent<Image>();
        m_weaponInfo = GameObject.Find("WeaponInfo").GetComponent<WeaponInfo>();
        // Animator on the child named avaible that shows the new-item marker.
        m_newAnim = transform.Find("avaible").GetComponent<Animator>();

        Localization.Instance.OnChangeLang += UpdateText;
        UpdateText();
    }

    public void OnDestroy() {
        Localization.Instance.OnChangeLang -= UpdateText;
    }

    /// <summary>
    /// Only the name follows the language; the cost text stays as built in Init.
    /// </summary>
    private void UpdateText() {
        m_name = m_buildingGUI.GetWeaponNameById(m_weaponId);
    }

    void Update () {
        // The other scene objects are found here on the first frame.
        if (!m_inited) {
            Init();
        }

        // Без этого заблокированная кнопка не меняет свое изображение на разблокированное.
        // Поэтому если оружие этого типа было разлочено, а кнопка в неактивном состоянии, мы меняем фон
        if (m_weaponId == 11 && m_buildingGUI.IsWeaponOpened(m_weaponId)) {
            // Only a button that is still not interactable needs the swap. The inequality check
            // stops the sprite state from being assigned again every frame.
            if (!m_button.interactable) {
                if (m_button.spriteState.disabledSprite != m_blockDisabledImage) {
                    // Copies the highlighted and pressed sprites, so only the disabled sprite
                    // changes.
                    var tempSprite = new SpriteState {
                        disabledSprite = m_blockDisabledImage,
                        highlightedSprite = m_button.spriteState.highlightedSprite,
                        pressedSprite = m_button.spriteState.pressedSprite
                    };
                    m_button.spriteState = tempSprite;
                }
            }
        }

        // Same swap for id 23, using the disco sprite.
        if (m_weaponId == 23 && m_buildingGUI.IsWeaponOpened(m_weaponId)) {
            if (!m_button.interactable) {
                if (m_button.spriteState.disabledSprite != m_discoDisabledImage) {
                    var tempSprite = new SpriteState {
                        disabledSprite = m_discoDisabledImage,
                        highlightedSprite = m_button.spriteState.highlightedSprite,
                        pressedSprite = m_button.spriteState.pressedSprite
                    };
                    m_button.spriteState = tempSprite;
                }
            }
        }

        // Same swap for the teleport id defined by BuildingGUI.
        if (m_weaponId == BuildingGUI.TELEPORT_ID && m_buildingGUI.IsWeaponOpened(m_weaponId)) {
            if (!m_button.interactable) {
                if (m_button.spriteState.disabledSprite != m_teleportDisabledImage) {
                    var tempSprite = new SpriteState {
                        disabledSprite = m_teleportDisabledImage,
                        highlightedSprite = m_button.spriteState.highlightedSprite,
                        pressedSprite = m_button.spriteState.pressedSprite
                    };
                    m_button.spriteState = tempSprite;
                }
            }
        }

        // Same swap for id 12, using the hook sprite.
        if (m_weaponId == 12 && m_buildingGUI.IsWeaponOpened(m_weaponId)) {
            if (!m_button.interactable) {
                if (m_button.spriteState.disabledSprite != m_hookDisabledImage) {
                    var tempSprite = new SpriteState {
                        disabledSprite = m_hookDisabledImage,
                        highlightedSprite = m_button.spriteState.highlightedSprite,
                        pressedSprite = m_button.spriteState.pressedSprite
                    };
                    m_button.spriteState = tempSprite;
                }
            }
        }

        // Same swap for id 32, using the monstro sprite.
        if (m_weaponId == 32 && m_buildingGUI.IsWeaponOpened(m_weaponId)) {
            if (!m_button.interactable) {
                if (m_button.spriteState.disabledSprite != m_monstroDisabledImage) {
                    var tempSprite = new SpriteState {
                        disabledSprite = m_monstroDisabledImage,
                        highlightedSprite = m_button.spriteState.highlightedSprite,
                        pressedSprite = m_button.spriteState.pressedSprite
                    };
                    m_button.spriteState = tempSprite;
                }
            }
        }

    }

    /// <summary>
    /// Does nothing while the button is not interactable. Otherwise it passes the icon, name, cost
    /// and the button's local x to the info panel, then clears the new-item flag both here and in
    /// BuildingGUI.
    /// </summary>
    public void ShowInfo() {
        if (m_button.interactable) {
            m_weaponInfo.Show(m_icon.sprite, m_name, m_cost, transform.localPosition.x);
            m_newAnim.SetBool("new", false);

            m_buildingGUI.DontBlinkAsNewAnymore(m_weaponId);
        }
    }
}
