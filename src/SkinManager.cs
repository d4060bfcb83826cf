/*
 * Tracks which character looks are unlocked and which one is current, and applies the current look
 * to the live ragdoll or to the door figure. Start makes the first instance the static singleton
 * and loads the unlocked list and current look from PlayerPrefs. OpenSkin adds to the unlocked
 * list, and SetSkin saves the chosen look, so both persist across runs. SetSkin and SetSkinInDoor
 * look up the matching Skin and pass it to each SkinSwitcher they reach. Debug builds add key
 * shortcuts that unlock looks or reset the unlocks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkinManager : MonoBehaviour 
{	
	[SerializeField]
	GameObject m_openSkinPref = null;

	[SerializeField]
	List<Skin> m_skins = new List<Skin>();

	[SerializeField]
	SkinEnum m_currentSkinType;
	Skin m_currentSkin;

	Ragdoll m_ragdoll;

	Animator m_openSkinAnim;

    static SkinManager m_instance = null;

	List<int> m_openSkinIndex = new List<int> ();

	/// <summary>
	/// Rolling buffer of recently typed characters, used only by the debug reset check in Update.
	/// </summary>
	string m_chitLenght = string.Empty;

	#region Unity's functions
	void Start()
	{
		if (m_instance == null)
		{
			m_instance = this;
		}
		else
		{
			Destroy(gameObject);
		}

		// SaveString converts between this list of unlocked look numbers and the string stored
		// under "skins". An empty or absent entry starts the list with only Robot unlocked.
		if (PlayerPrefs.GetString ("skins") != string.Empty)
			m_openSkinIndex = SaveString.FromString (PlayerPrefs.GetString ("skins"));
		else
		{
			m_currentSkinType = SkinEnum.Robot;
			m_openSkinIndex.Add ((int)SkinEnum.Robot);
		}

		// The current look is the one saved under "currentSkin", Robot when none was saved.
		m_currentSkinType = PlayerPrefs.HasKey("currentSkin") ? (SkinEnum)PlayerPrefs.GetInt("currentSkin") : SkinEnum.Robot;
	}
	#endregion

	#region Main
	void Update()
	{
		if(Debug.isDebugBuild)
		{
			if (Input.GetKeyDown (KeyCode.R))
				OpenSkin (SkinEnum.Robot);

			if (Input.GetKeyDown (KeyCode.Z))
				OpenSkin (SkinEnum.Zombi);

			if (Input.GetKeyDown(KeyCode.D))
				OpenSkin(SkinEnum.Dummy);

			if (Input.anyKey)
			{
				m_chitLenght += Input.inputString;
				// Keeps just the last 10 characters. For example, a 12-character buffer has its
				// first 2 removed, which is enough to hold the 10-letter word checked below.
				if(m_chitLenght.Length > 10)
					m_chitLenght = m_chitLenght.Remove(0, m_chitLenght.Length - 10);

				if(m_chitLenght.Contains("cleanskins"))
				{
					m_openSkinIndex.Clear();
					m_currentSkinType = SkinEnum.Robot;
					m_openSkinIndex.Add((int)SkinEnum.Robot);
					PlayerPrefs.SetString("skins", SaveString.FromList(m_openSkinIndex));
				}
			}
		}
	}
	#endregion

	public void SetSkin(SkinEnum _skinId)
	{
		m_ragdoll = Game.instance.GetRagdoll();

		m_currentSkinType = _skinId;
		// List.Find returns null when no Skin in m_skins has this type, and that null is then
		// passed to every SkinSwitcher.
		m_currentSkin = m_skins.Find(x => x.type == m_currentSkinType);

		var parts = m_ragdoll.GetPartsOfRagdoll();
		for(int i = 0; i < parts.Count; i++)
		{
			if(parts[i].GetComponent<SkinSwitcher>() != null)
				parts[i].GetComponent<SkinSwitcher>().SetSkin(m_currentSkin);
		}

		HelmetManager.instance.SetHelmetShowing();

		// Only SetSkin saves the choice. SetSkinInDoor changes the current type without writing
		// it.
		PlayerPrefs.SetInt("currentSkin", (int)m_currentSkinType);
	}

	void SetSkinInDoor(SkinEnum _skinId)
	{
		m_currentSkinType = _skinId;
		m_currentSkin = m_skins.Find(x => x.type == m_currentSkinType);

		// Depends on this exact scene hierarchy and on twelve children named "GameObject" through
		// "GameObject (11)". A missing object makes Find return null, and the chained calls then
		// throw.
		var doorBody = GameObject.Find ("GameBackground").transform.Find ("door").Find ("holder").Find ("border").Find ("body").gameObject;
		doorBody.transform.Find ("GameObject").GetComponent<SkinSwitcher> ().SetSkin (m_currentSkin);
		doorBody.transform.Find ("GameObject (1)").GetComponent<SkinSwitcher> ().SetSkin (m_currentSkin);
		doorBody.transform.Find ("GameObject (2)").GetComponent<SkinSwitcher> ().SetSkin (m_currentSkin);
		doorBody.transform.Find ("GameObject (3)").GetComponent<SkinSwitcher> ().SetSkin (m_currentSkin);
		doorBody.transform.Find ("GameObject (4)").GetComponent<SkinSwitcher> ().SetSkin (m_currentSkin);
		doorBody.transform.Find ("GameObject (5)").GetComponent<SkinSwitcher> ().SetSkin (m_currentSkin);
		doorBody.transform.Find ("GameObject (6)").GetComponent<SkinSwitcher> ().SetSkin (m_currentSkin);
		doorBody.transform.Find ("GameObject (7)").GetComponent<SkinSwitcher> ().SetSkin (m_currentSkin);
		doorBody.transform.Find ("GameObject (8)").GetComponent<SkinSwitcher> ().SetSkin (m_currentSkin);
		doorBody.transform.Find ("GameObject (9)").GetComponent<SkinSwitcher> ().SetSkin (m_currentSkin);
		doorBody.transform.Find ("GameObject (10)").GetComponent<SkinSwitcher> ().SetSkin (m_currentSkin);
		doorBody.transform.Find ("GameObject (11)").GetComponent<SkinSwitcher> ().SetSkin (m_currentSkin);

		HelmetManager.instance.SetHelmetShowing();
	}

	/// <summary>
	/// Unlocks a look, saves the unlocks and shows the unlock notice; an unlocked look is not
	/// announced again.
	/// </summary>
	public void OpenSkin(SkinEnum _skin)
	{
		if (IsSkinOpen (_skin))
			return;

		m_openSkinIndex.Add ((int)_skin);
		PlayerPrefs.SetString ("skins", SaveString.FromList (m_openSkinIndex));

		// The Animator is kept in a field so that HideOpenSkin can trigger and destroy the same
		// notice.
		m_openSkinAnim = (Instantiate (m_openSkinPref) as GameObject).GetComponent<Animator> ();
		StartCoroutine (HideOpenSkin ());
	}

	/// <summary>
	/// Holds the notice for 1 second, fires its "hide" trigger, waits another second, then destroys
	/// it.
	/// </summary>
	IEnumerator HideOpenSkin()
	{
		yield return new WaitForSeconds (1.0f);
		m_openSkinAnim.SetTrigger ("hide");

		yield return new WaitForSeconds (1.0f);
		Destroy (m_openSkinAnim.gameObject);
		m_openSkinAnim = null;
	}

	public void SetCurrentSkin(bool _inDoor)
	{
		if (_inDoor)
			SetSkinInDoor (m_currentSkinType);
		else
			SetSkin (m_currentSkinType);
	}

	public bool IsSkinOpen(SkinEnum _skinType)
	{
		// A look counts as unlocked when its numeric value appears anywhere in the saved list.
		return m_openSkinIndex.IndexOf ((int)_skinType) > -1 ? true : false;
	}

	#region Get
	public SkinEnum skinType
	{
		get { return m_currentSkinType;}
	}

	public Skin skin
	{
		get { return m_currentSkin; }
	}

    public static SkinManager instance
    {
        get { return m_instance; }
    }
    #endregion
}
