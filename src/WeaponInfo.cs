using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapon tooltip of the building screen, on the scene object "WeaponInfo" (children "icon"
/// [Image], "name" and "cost" [Text]); it stands at the x of the button that was clicked.
/// </summary>
public class WeaponInfo : MonoBehaviour
{
	public void Show(Sprite icon, string name, string cost, float x)
	{
		transform.Find("icon").GetComponent<Image>().sprite = icon;
		transform.Find("name").GetComponent<Text>().text = name;
		transform.Find("cost").GetComponent<Text>().text = cost;

		Vector3 pos = transform.localPosition;
		pos.x = x;
		transform.localPosition = pos;
	}
}
