using UnityEngine;
using System.Collections;

/// <summary>
/// Crossbow scene. Every bolt in the scene (a child with CrossbowalityBoltSensor, Rigidbody2D and
/// HingeJoint2D) is shot at the torso; a bolt that hits the body or head pins that part and drags
/// it on until the bolt sticks in a wall. The title follows the first pin.
/// </summary>
public class Crossbowality : MonoBehaviour
{
    [SerializeField]
    private GameObject m_text;

    private const float BOLT_SPEED = 15f;

    private Ragdoll m_ragdoll;
    private DecalManager m_bloodManager;
    private bool m_pinned;

    void Start()
    {
        m_ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();
        m_bloodManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();

        FatalitySound.PlayFatalitySound(FatalitySoundType.CROSSBOWALITY_SHOW);
        StartCoroutine(Shoot());
    }

    private IEnumerator Shoot()
    {
        yield return new WaitForSeconds(0.5f);
        Vector3 target = m_ragdoll.GetPos();
        foreach (CrossbowalityBoltSensor bolt in GetComponentsInChildren<CrossbowalityBoltSensor>())
        {
            Vector3 dir = (target - bolt.transform.position).normalized;
            bolt.transform.rotation = Quaternion.Euler(0, 0, LightingSegment.GetAngle(dir));
            bolt.GetComponent<Rigidbody2D>().velocity = dir * BOLT_SPEED;
        }
        FatalitySound.PlayFatalitySound(FatalitySoundType.CROSSBOWALITY_SHOOT);
        FatalitySound.PlayFatalitySound(FatalitySoundType.CROSSBOWALITY_FLY);
    }

    /// <summary>
    /// Called by the bolt's sensor when it first touches the body or head: the part hangs on the
    /// bolt's joint from now on.
    /// </summary>
    public void ConnectWithBody(GameObject _bolt, GameObject _ragdollPart)
    {
        HingeJoint2D joint = _bolt.GetComponent<HingeJoint2D>();
        joint.connectedBody = _ragdollPart.GetComponent<Rigidbody2D>();
        joint.enabled = true;

        m_bloodManager.SpawnAllBlood(_ragdollPart.transform.position, _bolt.GetComponent<Rigidbody2D>().velocity);
        FatalitySound.PlayFatalitySound(FatalitySoundType.CROSSBOWALITY_HIT);

        if (!m_pinned)
        {
            m_pinned = true;
            StartCoroutine(CreateText());
        }
    }

    private IEnumerator CreateText()
    {
        yield return new WaitForSeconds(1f);
        GameObject text = Instantiate(m_text);
        text.transform.position = Vector3.zero;
        FatalitySound.PlayFatalitySound(FatalitySoundType.CROSSBOWALITY_TEXT);
    }
}
