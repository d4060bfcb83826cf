/*
 * On S, starts coroutines that render m_camera1, deactivate and destroy this object's children,
 * render m_camera2 and then m_camera1 again. Each one waits on a zero-second delay, so it acts
 * after Screen returns rather than during the call.
 */
using UnityEngine;
using System.Collections;

public class combiner2 : MonoBehaviour
{
    [SerializeField]
    private Camera m_camera1;
    [SerializeField]
    private Camera m_camera2;
   
    // Use this for initialization
    void Start () 
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            Screen();
        }
    }

    
    private void Screen()
    {
        StartCoroutine(RenderCamera1());
        StartCoroutine(DestroySprites());
        StartCoroutine(RenderCamera2());
        StartCoroutine(RenderCamera1());
    }

    IEnumerator RenderCamera1()
    {
        // Each render enables the camera just long enough to call Render and then disables it
        // again, so it draws only on demand.
        yield return new WaitForSeconds(0f);
        m_camera1.enabled = true;
        m_camera1.Render();
        m_camera1.enabled = false;
    }

    IEnumerator RenderCamera2()
    {
        yield return new WaitForSeconds(0f);
        m_camera2.enabled = true;
        m_camera2.Render();
        m_camera2.enabled = false;
    }

    IEnumerator HideCameras()
    {
        // Disables both cameras three seconds after it starts.
        yield return new WaitForSeconds(3f);
        m_camera1.enabled = false;
        m_camera2.enabled = false;
    }

    IEnumerator DestroySprites()
    {
        yield return new WaitForSeconds(0f);
        for (int i = 0; i < transform.childCount; i++)
        {
            // Deactivating first hides the child at once, since Destroy only takes effect at the
            // end of the frame.
            transform.GetChild(i).gameObject.SetActive(false);
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
