/*
 * Lifts the ragdoll's main body with a hook, carries it over a barrel, drops it in and dissolves
 * it. After Start places the hook, the coroutines run as a chain: Show, then Grab with MoveDown,
 * then Drop with MoveAxisX and MoveUp, then FreezAfterDrop. Each waits for the one before it
 * through yield return StartCoroutine. m_hookPos holds the hook's current position for all the
 * movement coroutines, which move it 0.1 per frame. When the main body enters this object's
 * trigger, the acid effect and Dissolve begin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Poisonality : MonoBehaviour
{
    [SerializeField]
    private GameObject m_text;
    [SerializeField]
    private List<Sprite> m_arrPoisonBody0 = new List<Sprite>();
    [SerializeField]
    private List<Sprite> m_arrPoisonBody1 = new List<Sprite>();
    [SerializeField]
    private List<Sprite> m_arrPoisonBody2 = new List<Sprite>();

    private Animator m_barrelAnim;
    private Animator m_hookAnim;
    private GameObject m_barrel;
    private GameObject m_hook;

    private float m_hookSpeed = 0.1f;
    private Vector3 m_hookPos = Vector3.zero;
    private Game m_game;

    private HingeJoint2D hookJoint;
    private RagdollPart m_mainBody;
    private ParticleSystem m_particle;
    private bool m_ragdollInBarrel;

    private GameObject m_body0;
    private GameObject m_body1;
    private GameObject m_body2;

    protected AudioSource _audioSource;

	// Use this for initialization
	void Start () 
    {
        m_game = GameObject.Find("Game").GetComponent<Game>();

        m_barrel = transform.Find("barrel_poisonality").gameObject;
        m_barrelAnim = m_barrel.GetComponent<Animator>();
      
        m_hook = transform.Find("KRUK_POISONALITY").gameObject;
        m_hookAnim = m_hook.GetComponent<Animator>();

        _audioSource = gameObject.GetComponentInChildren<AudioSource>();

        hookJoint = m_hook.transform.Find("GameObject").gameObject.GetComponent<HingeJoint2D>();
        
        m_mainBody = m_game.GetRagdoll().mainBody;

        m_body0 = m_game.GetRagdoll().GetPartByType(RagdollPart.T_BODY_0).gameObject;
        m_body1 = m_game.GetRagdoll().GetPartByType(RagdollPart.T_BODY_1).gameObject;
        m_body2 = m_game.GetRagdoll().GetPartByType(RagdollPart.T_BODY_2).gameObject;

        // The hook starts at the body's x and at y 7, and stays hidden until Show runs half a
        // second later.
        m_hookPos = m_mainBody.GetPosition();
        m_hookPos.y = 7;
        m_hook.transform.position = m_hookPos;
        m_hook.SetActive(false);

        m_particle = m_barrel.transform.Find("particle").gameObject.GetComponent<ParticleSystem>();
        m_particle.gameObject.SetActive(false);

        FatalitySound.PlayFatalitySound(FatalitySoundType.POISONALITY_SHOW, null, 0.5f);
        StartCoroutine(Show());

        // If the body starts within 1 of x 0, the barrel and this object's trigger collider are
        // each shifted 3 to the right, so the collider still matches the barrel.
        if (m_mainBody.GetPosition().x > -1 && m_mainBody.GetPosition().x < 1)
        {
            Vector3 pos = m_barrel.transform.position;
            pos.x += 3;
            m_barrel.transform.position = pos;
            pos = gameObject.GetComponent<BoxCollider2D>().offset;
            pos.x += 3;
            gameObject.GetComponent<BoxCollider2D>().offset = pos;
        }
	}

    private IEnumerator Show()
    {
        yield return new WaitForSeconds(0.5f);
        m_hook.SetActive(true);
        FatalitySound.SetIdleSound(_audioSource, FatalitySoundType.POISONALITY_MECH, 1);
        StartCoroutine(Grab());
    }

    private IEnumerator MoveDown(Vector3 _targetPos)
    {
        // Descends until the hook is at most 1.4 above the body. With the body at y -3 and the
        // hook at 7, it stops near y -1.6 after about 86 steps of 0.1.
        while (m_hookPos.y - m_mainBody.GetPosition().y - 1.2f > 0.2f)
        {
            m_hookPos.y -= m_hookSpeed;
            m_hook.transform.position = m_hookPos;
            yield return null;
        }
    }

    private IEnumerator Grab()
    {
        yield return StartCoroutine(MoveDown(new Vector3( m_mainBody.GetPosition().x,m_mainBody.GetPosition().y + 1.2f)));
        m_hookAnim.SetTrigger("grab");
        m_mainBody.UnfreezPos();
        // FreezeAll holds the body still while the grab animation plays. MoveUp later loosens this
        // to FreezeRotation once the joint is attached.
        m_mainBody.rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;

        _audioSource.Stop();
        FatalitySound.PlayFatalitySound(FatalitySoundType.POISONALITY_TAKE, _audioSource, 1, false, 1);

        StartCoroutine(Drop());
        StartCoroutine(PlayIdleMech());
    }

    private IEnumerator PlayIdleMech()
    {
        yield return new WaitForSeconds(0.7f);
        FatalitySound.SetIdleSound(_audioSource, FatalitySoundType.POISONALITY_MECH, 1);
    }

    private IEnumerator Drop()
    {
        // MoveAxisX runs MoveUp first, so the hook rises and then slides to the barrel's x before
        // it lets go.
        yield return StartCoroutine(MoveAxisX(m_barrel.transform.position));
        m_hookAnim.SetTrigger("drop");
        hookJoint.connectedBody = null;
        // Setting the body's x to the barrel's x lines it up over the barrel. FreezAfterDrop locks
        // x 0.01 s later so the fall stays vertical.
        m_mainBody.transform.position = new Vector3(m_barrel.transform.position.x, m_mainBody.transform.position.y, 0);

        _audioSource.Stop();
        FatalitySound.PlayFatalitySound(FatalitySoundType.POISONALITY_DROP, _audioSource, 1, false, 1);
        StartCoroutine(FreezAfterDrop());
    }

    private IEnumerator FreezAfterDrop()
    {
        yield return new WaitForSeconds(0.01f);
        m_mainBody.rigidbody.constraints = RigidbodyConstraints2D.FreezePositionX;
    }

    private IEnumerator MoveUp(Vector3 _targetPos)
    {
        yield return new WaitForSeconds(1);
        // The body is joined to the hook one second after the grab. From then on it moves with the
        // hook but cannot rotate.
        hookJoint.connectedBody = m_mainBody.rigidbody;
        m_mainBody.rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;

        
        // Rises until the hook is at least 0.2 above the target. MoveAxisX passes y 1, so the hook
        // stops at about 1.2.
        while (m_hookPos.y - _targetPos.y < 0.2f)
        {
            m_hookPos.y += m_hookSpeed;
            m_hook.transform.position = m_hookPos;
            yield return null;
        }
    }

    private IEnumerator MoveAxisX(Vector3 _targetPos)
    {
        yield return StartCoroutine(MoveUp(new Vector3(m_mainBody.GetPosition().x, 1)));

        // Moving right, the loop runs until the hook is at least 0.1 past the target. Moving left,
        // it runs until the hook is within 0.1 of the target.
        if (_targetPos.x > m_hookPos.x)
        {
            while (m_hookPos.x - _targetPos.x < 0.1f)
            {
                m_hookPos.x += m_hookSpeed;
                m_hook.transform.position = m_hookPos;
                yield return null;
            }
        }
        else
        {
            while (m_hookPos.x - _targetPos.x > 0.1f)
            {
                m_hookPos.x -= m_hookSpeed;
                m_hook.transform.position = m_hookPos;
                yield return null;
            }
        }
       
    }

    void OnTriggerEnter2D(Collider2D _collider)
    {
        // The flag makes the effect run once, even if the body enters the trigger again.
        if (m_ragdollInBarrel)
            return;
        if(_collider.gameObject.name == m_mainBody.name)
        {

            m_game.GetRagdoll().isInAcidInFatality = true;
            m_ragdollInBarrel = true;
            m_particle.gameObject.SetActive(true);
            m_particle.Play();
            m_barrelAnim.SetTrigger("inPoison");
            // High drag together with negative gravity makes the body drift slowly upward in the
            // acid instead of sinking.
            m_mainBody.rigidbody.drag = 15;
            m_mainBody.rigidbody.gravityScale = -1f;
            Instantiate(m_text);

            // The Animators on the three body parts are turned off before Dissolve swaps their
            // sprites.
            m_body0.GetComponent<Animator>().enabled = false;
            m_body1.GetComponent<Animator>().enabled = false;
            m_body2.GetComponent<Animator>().enabled = false;

            FatalitySound.SetIdleSound(_audioSource, FatalitySoundType.POISONALITY_IDLE);
            FatalitySound.PlayFatalitySound(FatalitySoundType.POISONALITY_SPLASH, _audioSource, 1, false, 1);
			StartCoroutine (Dissolve ());
        }
    }

	private IEnumerator Dissolve()
	{
		yield return new WaitForSeconds (1);

        FatalitySound.PlayFatalitySound(FatalitySoundType.POISONALITY_TEXT);
		// Acid sprite stages 0 to 2 are applied one second apart, starting one second after the
		// splash.
		for(int i = 0; i < 3; ++i)
		{
            m_body0.GetComponent<SpriteRenderer>().sprite = SkinManager.instance.skin.GetAcidSprite(RagdollPart.T_BODY_0, i);
            m_body1.GetComponent<SpriteRenderer>().sprite = SkinManager.instance.skin.GetAcidSprite(RagdollPart.T_BODY_1, i);
            m_body2.GetComponent<SpriteRenderer>().sprite = SkinManager.instance.skin.GetAcidSprite(RagdollPart.T_BODY_2, i);
			yield return new WaitForSeconds(1);
		}
	}
}
