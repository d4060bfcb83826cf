/*
 * Shows a start count on a TextMesh at child path countStarts/count. The component keeps a single
 * instance, reachable through the static instance property, and hides the counter's parent when
 * IAPManager reports the full version.
 */
using UnityEngine;

public class FullStartsManager : MonoBehaviour {

	private static FullStartsManager m_instance = null;
	private TextMesh m_countMobileStarts;


	void Awake(){
		
		if (m_instance == null) {
			
			m_instance = this;

			m_countMobileStarts = transform.Find("countStarts").Find("count").GetComponent<TextMesh>();
			
			if(IAPManager.HasFullVersion()){
				HideCountMobileStarts();
			}
		} else
			Destroy(this);
	}

	#region SomeMethods
	public void SetCountStarts(int _count){
		
		// Finds the TextMesh again when called before Awake has set it.
		if (m_countMobileStarts == null) {
			m_countMobileStarts = transform.Find("countStarts").Find("count").GetComponent<TextMesh>();
		}
		
		m_countMobileStarts.text = _count.ToString ();
	}
	public void HideCountMobileStarts(){

		m_countMobileStarts.transform.parent.gameObject.SetActive(false);


	}

	public static FullStartsManager instance{
		get{
			return m_instance;
		}
	} 
	#endregion
}
