/*
 * Sticks a thumbtack to the first "Player" object it hits. The parent thumbtack object is
 * reparented to that object, its Rigidbody2D is removed so it rides along, and this collider is
 * disabled; m_stick makes later contacts return early.
 */
using UnityEngine;

public class Thumbtack : MonoBehaviour
{
    private GameObject m_thumbtack = null;

    private bool m_stick = false;

    void Start()
    {
        m_thumbtack = transform.parent.gameObject;
    }

    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D _collision)
    {
        if (m_stick)
        {
            return;
        }

        if (_collision.gameObject.tag == "Player")
        {
            m_stick = true;

            m_thumbtack.transform.parent = _collision.gameObject.transform;
            Destroy(m_thumbtack.GetComponent<Rigidbody2D>());

            gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        }
    }
}
