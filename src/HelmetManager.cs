/*
 * Tracks which helmets are unlocked and which one is worn, and puts the helmet sprite on the
 * ragdoll's head or the door drop. Start registers a single instance, copies the inspector lists
 * and loads the saved unlocks and selection from PlayerPrefs. Unlocking saves the list and shows a
 * short notice, breaking a helmet spawns a physics piece that fades out, and the robot skin hides
 * helmets entirely. Most methods reach scene objects through fixed child paths, so they need the
 * ragdoll or the GameBackground door hierarchy to exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelmetManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not Awake, so other scripts see null until this object's Start has run.
    /// </summary>
    static HelmetManager m_instanceSingleton = null;
    public static HelmetManager instance
    {
        get
        {
            return m_instanceSingleton;
        }
    }

    /// <summary>
    /// Static, so they are shared by every instance; Start refills them from the inspector lists.
    /// </summary>
    static List<Sprite> m_helmets = new List<Sprite>();
    static List<GameObject> m_brokenHelmets = new List<GameObject>();

    [SerializeField]
    bool m_openAllHelmets;

    [SerializeField]
    int m_currentHelmet;

    [SerializeField]
    List<Sprite> m_helmetsPref = new List<Sprite>();

    [SerializeField]
    List<GameObject> m_brokenHelmetsPref = new List<GameObject>();

    [SerializeField]
    GameObject m_openHatPref;

    /// <summary>
    /// By helmet index, like m_helmetsPref: the FatalityType whose scene opens that helmet, or -1.
    /// </summary>
    [SerializeField]
    List<int> m_helmetsFatality = new List<int>();

    SpriteRenderer m_helmetSpriteRenderer;

    Animator m_openHelmetAnim;

    /// <summary>
    /// Indices of unlocked helmets, written to the "helmets" key through SaveString after every
    /// change.
    /// </summary>
    List<int> m_openHelmetsIndex = new List<int>();

    /// <summary>
    /// Rolling buffer of the last ten typed characters, used to spot the debug word.
    /// </summary>
    string m_chitLenght = string.Empty;

    // Use this for initialization
    void Start()
    {
        // Any later copy destroys itself, so the first instance keeps ownership of the static
        // lists.
        if(m_instanceSingleton != null) {
            Destroy(gameObject);
            return;
        }
        m_instanceSingleton = this;

        m_helmets = new List<Sprite>(m_helmetsPref);
        m_brokenHelmets = new List<GameObject>(m_brokenHelmetsPref);

        // An empty save means nothing was stored yet, so only helmet 0 starts unlocked.
        if(PlayerPrefs.GetString("helmets") != string.Empty) {
            m_openHelmetsIndex = SaveString.FromString(PlayerPrefs.GetString("helmets"));
        }
        else {
            m_openHelmetsIndex.Add(0);
            //set default
        }
            
        // GetInt gives 0 when the key is absent, so a fresh save wears helmet 0.
        m_currentHelmet = PlayerPrefs.GetInt("currentHat");

        SetOpenHelmets();

    }
    void Update()
    {
        // Debug builds only: H unlocks a random helmet, and typing "cleanhats" resets unlocks to
        // helmet 0.
        if(Debug.isDebugBuild) {
            if(Input.GetKeyDown(KeyCode.H))
            {
                OpenRandomHelmet();
            }

            if(Input.anyKey) {
                m_chitLenght += Input.inputString;
                // Keeps the last ten characters: a 12-character buffer loses its first 2;
                // "cleanhats" has 9 characters, so it still fits.
                if(m_chitLenght.Length > 10) {
                    m_chitLenght = m_chitLenght.Remove(0, m_chitLenght.Length - 10);
                }

                if(m_chitLenght.Contains("cleanhats"))
                {
                    m_openHelmetsIndex.Clear();
                    m_openHelmetsIndex.Add(0);
                    m_currentHelmet = 0;

                    PlayerPrefs.SetString("helmets", SaveString.FromList(m_openHelmetsIndex));
                }
            }
        }
    }
    /// <summary>
    /// Writes the current helmet sprite either to the door drop or to the ragdoll head's
    /// staticHelmet; a missing child along either path throws.
    /// </summary>
    public void SetCurrentHelmet(bool _isRagdollInDoor)
    {
        if(_isRagdollInDoor) {
            GameObject.Find("GameBackground").transform.Find("door").Find("holder").Find("border").Find("body").Find("GameObject").Find("helmetDrop").gameObject.GetComponent<SpriteRenderer>().sprite = m_helmets[m_currentHelmet];
        }
        else {
            Game _game = Game.instance;
            _game.GetRagdoll().GetPartByType(RagdolPartEnum.Head).transform.Find("helmet").Find("staticHelmet").gameObject.GetComponent<SpriteRenderer>().sprite = m_helmets[m_currentHelmet];
        }
    }

    public int currentHelmet
    {
        get
        {
            return m_currentHelmet;
        }
    }

    /// <summary>
    /// Unlike SelectHelmet, this also updates the ragdoll and persists the choice under
    /// "currentHat".
    /// </summary>
    public void SetHelmet(int _id)
    {
        m_currentHelmet = _id;
        SetCurrentHelmet(false);

        PlayerPrefs.SetInt("currentHat", m_currentHelmet);

    }
    public void SelectHelmet(int _index)
    {
        m_currentHelmet = _index;
    }

    /// <summary>
    /// Swaps the worn helmet for a broken-helmet prefab at the same position, pushes it with a
    /// third of the main body's velocity plus torque, and fades it out; the robot skin has no
    /// helmet, so it returns early.
    /// </summary>
    public void BreakHelmet () 
    {
        if (SkinManager.instance.skinType == SkinEnum.Robot) 
        return;

        Game _game = Game.instance;

        GameObject _helmet = _game.GetRagdoll().GetPartByType(RagdolPartEnum.Head).transform.Find("helmet").Find("staticHelmet").gameObject;

        GameObject brokenHelmet = Instantiate(m_brokenHelmets[m_currentHelmet]);
        // Stored in a field so AlphaHide can fade and destroy this piece.
        m_helmetSpriteRenderer = brokenHelmet.GetComponent<SpriteRenderer>();
        Rigidbody2D _rb = brokenHelmet.GetComponent<Rigidbody2D>();
        brokenHelmet.transform.position = _helmet.transform.position;

        Destroy(_helmet);

        _rb.AddTorque(5);
        _rb.AddForce(_game.GetRagdoll().mainBody.rigidbody.velocity / 3f, ForceMode2D.Impulse);

        StartCoroutine(AlphaHide());
    }
    /// <summary>
    /// Waits two seconds, then lowers alpha by 0.1 per frame, so full opacity takes about ten
    /// frames before the piece is destroyed.
    /// </summary>
    IEnumerator AlphaHide()
    {
        yield return new WaitForSeconds(2f);
        Color col = new Color();

        while(m_helmetSpriteRenderer.color.a > 0)
        {
            col = m_helmetSpriteRenderer.color;
            col.a -= 0.1f;
            m_helmetSpriteRenderer.color = col;
            yield return null;
        }
        if(col.a <= 0){
            Destroy(m_helmetSpriteRenderer.gameObject);
        }
    }

    public void OpenRandomHelmet()
    {
        // Random.Range with ints excludes the upper bound, so any index is possible; if that
        // helmet is already open, OpenHelmet does nothing.
        int _rend = Random.Range(0, m_helmets.Count);

        OpenHelmet( _rend);
    }
    /// <summary>
    /// Opens the helmet whose entry in m_helmetsFatality is this fatality type, if there is one.
    /// </summary>
    public void OpenFromFatality(int _type)
    {
        // IndexOf returns the first matching helmet, or -1 when no helmet is tied to this
        // fatality.
        int id = m_helmetsFatality.IndexOf(_type);
        if(id > -1)
            OpenHelmet(id);
    }

    /// <summary>
    /// Unlocks a helmet, saves the unlocks and shows the notice with the helmet on it; an unlocked
    /// helmet is not announced again.
    /// </summary>
    public void OpenHelmet(int _id)
    {
        if(IsHelmetOpen(_id))
            return;

        m_openHelmetsIndex.Add(_id);
        PlayerPrefs.SetString("helmets", SaveString.FromList(m_openHelmetsIndex));

        // The notice stays for one second, then gets the "hide" trigger and is destroyed a second
        // later by HideOpenHelmet.
        m_openHelmetAnim = Instantiate(m_openHatPref).GetComponent<Animator>();
        m_openHelmetAnim.GetComponentInChildren<SpriteRenderer>().sprite = m_helmets[_id];
        StartCoroutine(HideOpenHelmet());
    }

    IEnumerator HideOpenHelmet()
    {
        yield return new WaitForSeconds(1);
        m_openHelmetAnim.SetTrigger("hide");
        yield return new WaitForSeconds(1);
        Destroy(m_openHelmetAnim.gameObject);
        m_openHelmetAnim = null;
    }

    /// <summary>
    /// Removes any notice still on screen and stops every coroutine here, including a running
    /// helmet fade.
    /// </summary>
    public void RemoveCoroutines()
    {
        if(m_openHelmetAnim != null)
        {
            Destroy(m_openHelmetAnim.gameObject);
            m_openHelmetAnim = null;
        }
        StopAllCoroutines();
    }

    public Sprite GetHelmetImg(int _id)
    {
        return m_helmets[_id];
    }
    public bool IsHelmetOpen(int _id)
    {
        // The inspector flag reports every helmet as open without touching the saved list.
        if(m_openAllHelmets)
            return true;

        return (m_openHelmetsIndex.IndexOf(_id) > -1) ? true : false;
    }

    void SetOpenHelmets()
    {

    }

    public void SetHelmetShowing()
    {
        Game _game = Game.instance;

        // The robot skin hides both the door drop and the ragdoll's helmet; other skins show them
        // again.
        if (SkinManager.instance.skinType == SkinEnum.Robot) {
            GameObject.Find("GameBackground").transform.Find("door").Find("holder").Find("border").Find("body").Find("GameObject").Find("helmetDrop").gameObject.SetActive(false);

            if(_game.GetRagdoll() != null) 
            {
               _game.GetRagdoll().GetPartByType(RagdolPartEnum.Head).transform.Find("helmet").Find("staticHelmet").gameObject.SetActive(false);
           }
        } 
        else {
            GameObject.Find("GameBackground").transform.Find("door").Find("holder").Find("border").Find("body").Find("GameObject").Find("helmetDrop").gameObject.SetActive(true);

            // Also checks that staticHelmet still exists, because BreakHelmet destroys it.
            if (_game.GetRagdoll() != null && _game.GetRagdoll().GetPartByType(RagdolPartEnum.Head).transform.Find("helmet").Find("staticHelmet") != null) 
            {
               _game.GetRagdoll().GetPartByType(RagdolPartEnum.Head).transform.Find("helmet").Find("staticHelmet").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Counts the copied helmet list, which holds as many entries as the inspector list.
    /// </summary>
    public int HelmetsCount
    {
        get
        {
            return m_helmets.Count;
        }
    }
}
