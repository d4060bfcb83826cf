/*
 * Floor trigger that reports a landing to the parent's Monstrality. Only Player-tagged objects
 * whose RagdollPart type is one of the three body types count, and OnFloor ignores repeat calls.
 */
using UnityEngine;

public class MonstralitySensorFloor : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D _collider)
    {
        if (_collider.gameObject.tag == "Player")
        {
            if (_collider.gameObject.GetComponent<RagdollPart>().GetPartType() == RagdollPart.T_BODY_0
                || _collider.gameObject.GetComponent<RagdollPart>().GetPartType() == RagdollPart.T_BODY_1
                || _collider.gameObject.GetComponent<RagdollPart>().GetPartType() == RagdollPart.T_BODY_2)
            {
                transform.parent.gameObject.GetComponent<Monstrality>().OnFloor();
            }
        }
    }
}
