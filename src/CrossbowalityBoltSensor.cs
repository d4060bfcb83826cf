/*
 * Reacts to the bolt's 2D trigger contacts. A Player-tagged body or head part is handed, with the
 * bolt, to Crossbowality.ConnectWithBody, but only while the bolt's hinge joint is unconnected.
 * Touching walls stops the bolt after a short delay.
 */
using UnityEngine;
using System.Collections;

public class CrossbowalityBoltSensor : MonoBehaviour {

    private Crossbowality m_crossbowality;

    void Start()
    {
        // Expects a child named Crossbowality(Clone) under FatalityManager to exist when this
        // sensor starts.
        m_crossbowality = GameObject.Find("FatalityManager").transform.Find("Crossbowality(Clone)").GetComponent<Crossbowality>();
    }

    //collider triggery ------------------------------------------------------------------------------
    //---------------------------------------------------------------------------------- collider triggery

    void OnTriggerEnter2D(Collider2D _collider)
    {
        if (_collider.gameObject.tag == "Player")
        {
            if (_collider.gameObject.GetComponent<RagdollPart>().GetPartType() == RagdollPart.PartType.BODY || _collider.gameObject.GetComponent<RagdollPart>().GetPartType() == RagdollPart.PartType.HEAD)
            {
                // An empty connectedBody means the bolt is still loose, so only the first body or
                // head contact connects it.
                if (gameObject.GetComponent<HingeJoint2D>().connectedBody == null)
                {
                    m_crossbowality.ConnectWithBody(gameObject, _collider.gameObject);
                }
            }
        }
        if (_collider.gameObject.tag == "walls")
        {
            StartCoroutine(FreezBolt());
        }
    }

    private IEnumerator FreezBolt()
    {
        // The bolt keeps moving for 0.03 seconds before it is stopped.
        yield return new WaitForSeconds(0.03f);
        gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
        gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
}
