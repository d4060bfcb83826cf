using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One saved room in the load menu's list: shows the room's name and selects the room on click,
/// marked by its "selection" child.
/// </summary>
public class RoomSelectButton : MonoBehaviour
{
	private string m_path;
	private string m_name;

	/// <summary>
	/// The room's name is its file name, which is also the name of its picture.
	/// </summary>
	public void Init(string roomPath)
	{
		m_path = roomPath;
		m_name = Path.GetFileNameWithoutExtension(roomPath);
		transform.Find("Text").GetComponent<Text>().text = m_name;
		Reset();
	}

	/// <summary>
	/// The button's action. SelectRoom clears every button first.
	/// </summary>
	public void Select()
	{
		GetComponentInParent<LoadRoomGUI>().SelectRoom(m_path, m_name);
		transform.Find("selection").gameObject.SetActive(true);
	}

	public void Reset()
	{
		transform.Find("selection").gameObject.SetActive(false);
	}
}
