/*
 * Drives a fish that swims inside a rectangular water pool and latches onto ragdoll parts that
 * touch it. Its position is held as an offset from the pool's top-left corner, with y negative
 * going down. Each physics step clamps that offset inside the pool and adds it to the corner to
 * get the world position. In FixedUpdate the fish either turns in place toward a random target or
 * swims straight at it, and every half second it may pick a ragdoll part listed by the pool to
 * chase. On trigger contact it parents itself to the part and spends ammo through the pool until
 * ammo runs out, the part dies, or the part leaves the pool.
 */
using UnityEngine;

public class Fish : CachedTransform
{
    /// <summary>
    /// Hits left while latched; PlayMode refills it from m_ammoMax, and reaching zero while latched
    /// marks the fish dead.
    /// </summary>
    [SerializeField] int m_ammo;
    [SerializeField] int m_ammoMax;
    /// <summary>
    /// Distance moved per physics step in pool units; chasing raises it to 0.03 and StopAttack sets
    /// it to 0.01.
    /// </summary>
    float m_speed = 0.005f;
    /// <summary>
    /// Degrees turned per physics step while rotating in place toward a new target.
    /// </summary>
    float m_angleSpeed = 8;
    Vector2 m_localPos = new Vector2();
    Vector2 m_poolTopLeftPoint = Vector3.zero;
    Vector2 m_poolSize = new Vector2();
    Vector2 m_targetPoint = new Vector2();
    Rigidbody2D m_rigidbody;


    /// <summary>
    /// Margin from the pool edges; start points use the full margin, targets mix full and half, and
    /// clamping uses half.
    /// </summary>
    float m_offsetWater = 0.9f;
    Vector2 m_direction = new Vector2();
    float m_angle;
    float m_targetAngle;
    /// <summary>
    /// While true the fish only rotates; it starts moving once the angle snaps to m_targetAngle.
    /// </summary>
    bool m_isTurning = true;
    int m_angleDirection = 1;

    GameObject m_waterPool;

    /// <summary>
    /// m_attacking means chasing a part whose position feeds the target; m_attack means latched on,
    /// which halts all FixedUpdate movement.
    /// </summary>
    bool m_attacking = false;
    bool m_attack = false;

    /// <summary>
    /// These lists are owned by the WaterPool; the fish reads chase candidates and appends each
    /// part it latches onto to the blacklist.
    /// </summary>
    System.Collections.Generic.List<GameObject> m_arrPartOnWater;
    System.Collections.Generic.List<GameObject> m_blackList;
    System.Collections.Generic.List<SpriteRenderer> m_arrSprites = new System.Collections.Generic.List<SpriteRenderer>();

    Animator m_fishAnimator;
    float m_attackDelay;
    int m_index;

    bool m_dead = false;

    const float MOBILE_POS_UPDATE_TIMEOUT = 0.02f;
    float _posUpdateTimeout = 1;

    GameObject m_ragdollPart;

    Vector3 m_tempFishPos = Vector3.zero;

    /// <summary>
    /// Seconds between chances to start chasing a ragdoll part, counted in FixedUpdate.
    /// </summary>
    float m_attakingDaley = 0.5f;
    float m_currentAttakingDaley = 0;
    bool m_canAttack;

    /// <summary>
    /// Sort orders recorded by SetRenderOffset's add path, one per entry of m_arrSprites, which
    /// ResetSortingOrder restores by index.
    /// </summary>
    System.Collections.Generic.List<int> m_startSortingOrder = new System.Collections.Generic.List<int>();

    float m_fishAttackDelay = 0;

    int m_offset = 0;
    int m_offsetStepInOrder = 1;

    void Awake()
    {
        // Collects every descendant SpriteRenderer once, so sort-order changes and resets share
        // one list order.
        CraeteSpritesArray(gameObject);
    }

    void Start()
    {
        m_fishAnimator = transform.Find("fish_holder 1/fish_animation").gameObject.GetComponent<Animator>();

        m_waterPool = transform.parent.gameObject;

        // Grid size divided by 20 gives the pool extent in fish units; for example sizeX 100 gives
        // a width of 5.
        m_poolSize.Set(m_waterPool.GetComponent<GridElement>().sizeX / 20, m_waterPool.GetComponent<GridElement>().sizeY / 20);

        // With width 5 and margin 0.9, x starts in [0.9, 4.1]; y starts below the top edge.
        m_localPos.x = Random.Range(m_offsetWater, m_poolSize.x - m_offsetWater);
        m_localPos.y = Random.Range(-m_poolSize.y + m_offsetWater, -m_offsetWater);

        NextTarget();

        // The lists are reference types, so the fish works on the pool's own instances.
        m_arrPartOnWater = m_waterPool.GetComponent<WaterPool>().arrRogdollPartOnWater;
        m_blackList = m_waterPool.GetComponent<WaterPool>().blackList;

        m_attackDelay = m_waterPool.GetComponent<WaterPool>().fishAttackDelay;

        m_rigidbody = gameObject.GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (m_dead) return;

        // The pool's corner is only refreshed in build state, so play mode uses the last corner
        // seen.
        if (Game.state == "build") 
        {
            UpdatePoints();
        }
        else
        {
            UpdateFhishInBody();
        }
    }

    void FixedUpdate()
    {
        if (m_attack || m_dead) return;
        // Placement runs before movement so the fish stays clamped and positioned even while it
        // only rotates.
        SetPosition();
        UpdateFishPosition();
        UpdateAttackRagdoll();
    }

    private void UpdatePoints()
    {
        m_poolTopLeftPoint = m_waterPool.transform.position;
    }

    void UpdateFishPosition()
    {
        // Chasing skips turning in place, so the fish heads straight at the moving part.
        if (m_isTurning && !m_attacking)
        {
            m_angle += m_angleSpeed * m_angleDirection;
            if (m_angle > 360) m_angle -= 360;
            if (m_angle < 0) m_angle += 360;
            // Snaps when within one step plus a degree; with speed 8, angle 350 and target 355
            // differ by 5, which is below 9.
            if (Mathf.Abs(m_angle - m_targetAngle) < m_angleSpeed + 1)
            {
                m_isTurning = false;
                m_angle = m_targetAngle;
            }
        }
        else
        {
            m_direction.x = m_targetPoint.x - m_localPos.x;
            m_direction.y = m_targetPoint.y - m_localPos.y;

            // Heading is recomputed from the direction each step, so it always faces the target;
            // Atan2 gives -180 to 180 degrees.
            m_angle = Mathf.Atan2(m_direction.y, m_direction.x) * Mathf.Rad2Deg;

            float length = m_direction.magnitude;

            m_direction.Normalize();
            m_direction *= m_speed;

            m_localPos += m_direction;

            // Distance is measured before the step; within 0.05 a new random target is chosen.
            if (length <= 0.05) NextTarget();
            SetPosition();
        }
        cachedTransform.rotation = Quaternion.AngleAxis(m_angle, Vector3.forward);
    }

    void NextTarget()
    {
        // While chasing, UpdateAttackRagdoll supplies the target, so no random point is chosen.
        if (m_attacking) return;
        m_targetPoint.x = Random.Range(m_offsetWater, m_poolSize.x - m_offsetWater * 0.5f);
        m_targetPoint.y = Random.Range(-m_poolSize.y + m_offsetWater, -m_offsetWater * 0.5f);
        m_isTurning = true;
        m_direction = m_targetPoint - m_localPos;

        m_targetAngle = Mathf.Atan2(m_direction.y, m_direction.x) * Mathf.Rad2Deg;

        // Both angles are moved into [0, 360) so the difference is a counterclockwise turn; angle
        // 350 and target 10 give -340 plus 360, which is 20, so the fish turns counterclockwise.
        if (m_targetAngle < 0) m_targetAngle = 360 + m_targetAngle;
        if (m_angle < 0) m_angle = 360 + m_angle;
        float difference = m_targetAngle - m_angle;
        if (difference < 0) difference += 360;
        if (difference < 180) m_angleDirection = 1;
        else m_angleDirection = -1;
    }

    void SetPosition()
    {
        // Clamp with half the margin; with width 5 and margin 0.9, x stays in [0.45, 4.55].
        float padding = m_offsetWater * 0.5f;
        if (m_localPos.x > m_poolSize.x - padding) m_localPos.x = m_poolSize.x - padding;
        if (m_localPos.x < padding) m_localPos.x = padding;

        if (m_localPos.y < -m_poolSize.y + padding) m_localPos.y = -m_poolSize.y + padding;
        if (m_localPos.y > -padding) m_localPos.y = -padding;

        m_tempFishPos.x = m_poolTopLeftPoint.x + m_localPos.x;
        m_tempFishPos.y = m_poolTopLeftPoint.y + m_localPos.y;

        // Once latched, the fish stays parented to the part, so its world position is not
        // overwritten.
        if (!m_attack) cachedTransform.position = m_tempFishPos;
    }

    public void AttackRagdoll(GameObject _part)
    {
        // Ignored while a part is already chosen; otherwise starts a faster chase of the given
        // part.
        if (m_ragdollPart != null) return;
        m_ragdollPart = _part;
        m_speed = 0.03f;
        m_attacking = true;
    }

    public void StopAttack()
    {
        // Leaves chase mode at speed 0.01 and picks a fresh random target, which starts a turn in
        // place.
        m_ragdollPart = null;
        m_attacking = false;
        m_speed = 0.01f;
        NextTarget();
    }

    void OnTriggerEnter2D(Collider2D _collider)
    {
        // Latching is off in build state, and dead parts and the part named body2 are ignored.
        if (Game.state == "build") return;
        if (_collider.gameObject.tag == "Player" && _collider.gameObject.GetComponent<RagdollPart>().isDead) return;

        if (_collider.gameObject.tag == "Player" && _collider.gameObject.name != "body2")
        {
            // Skips a part already listed at least twice in the shared blacklist; each latch adds
            // one entry and each Reset removes one.
            if (m_blackList.IndexOf(_collider.gameObject) >= 0 && m_blackList.LastIndexOf(_collider.gameObject) != m_blackList.IndexOf(_collider.gameObject)) return;

            // The collider is turned off so the latched fish raises no more triggers until Reset
            // turns it back on.
            gameObject.GetComponent<Collider2D>().enabled = false;

            m_attack = true;

            cachedTransform.parent = _collider.transform;

            // Side is taken from the local x after parenting; the left side faces the other way
            // via scale, and body0 or body1 get a wider offset of 0.3 instead of 0.15.
            int direction = 1;
            if (cachedTransform.localPosition.x < 0)
            {
                direction = -1;
                cachedTransform.localScale = new Vector3(1, 1, 1);
            }
            else cachedTransform.localScale = new Vector3(-1, 1, 1);

            if (_collider.gameObject.name == "body0" || _collider.gameObject.name == "body1") cachedTransform.localPosition = new Vector3(direction * 0.3f, Random.Range(-0.1f, 0.1f), 0);
            else cachedTransform.localPosition = new Vector3(direction * 0.15f, Random.Range(-0.1f, 0.1f), 0);

            // Removing the body stops physics from moving the fish while it rides the part.
            Destroy(gameObject.GetComponent<Rigidbody2D>());

            cachedTransform.localEulerAngles = Vector3.zero;

            m_blackList.Add(_collider.gameObject);

            m_fishAnimator.SetBool("attack", true);

            // Pool counter of latched fish; each path that returns the fish to the pool decrements
            // it.
            m_waterPool.GetComponent<WaterPool>().fishOnRagdoll++;
        }
    }

    public void Attack()
    {
        // Runs only once per timer tick; with no parts listed by the pool, nothing happens.
        if (!m_canAttack) return;
        m_canAttack = false;
        if (m_arrPartOnWater.Count > 0)
        {
            m_speed = 0.03f;
            m_ragdollPart = m_arrPartOnWater[Random.Range(0, m_arrPartOnWater.Count)];
            m_attacking = true;
        }
    }

    void UpdateAttackRagdoll()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so the timer counts physics time.
        m_currentAttakingDaley += Time.deltaTime;
        if (m_currentAttakingDaley >= m_attakingDaley)
        {
            m_currentAttakingDaley = 0;
            m_canAttack = true;
            Attack();
        }

        if (m_attacking)
        {
            Vector2 point = new Vector2();
            // The part's world position minus the pool corner gives the pool-local target the
            // movement code expects.
            point.Set(m_ragdollPart.transform.position.x - m_poolTopLeftPoint.x, m_ragdollPart.transform.position.y - m_poolTopLeftPoint.y);
            m_targetPoint = point;
        }
    }

    public void Reset()
    {
        // Runs while still parented to the part, so it removes one blacklist entry for that part
        // before reparenting to the pool.
        m_blackList.Remove(transform.parent.gameObject);
        m_dead = false;
        m_attacking = false;
        m_attack = false;
        transform.SetParent(m_waterPool.transform);
        Ragdoll.SetActiveRecursively(gameObject, true);
        // Callers set m_localPos to the fish's current offset first, so it reappears where it left
        // the part.
        transform.localPosition = m_localPos;
        transform.localScale = Vector3.one;
        gameObject.GetComponent<Collider2D>().enabled = true;
        m_fishAnimator.SetBool("attack", false);
        NextTarget();
        ResetSortingOrder();
        m_ragdollPart = null;
    }

    void UpdateFhishInBody()
    {
        // Only latched fish act; each m_attackDelay seconds one hit is sent through the pool and
        // one ammo is spent.
        if (m_attack)
        {
            m_fishAttackDelay += Time.deltaTime;
            if (m_fishAttackDelay >= m_attackDelay)
            {
                m_fishAttackDelay = 0;
                if(m_ammo > 0)
                {
                    m_waterPool.GetComponent<WaterPool>().AttackRagdoll(transform.parent.gameObject.GetComponent<RagdollPart>(), 0);

                    m_ammo--;

                    // A killed part sends the fish back into the pool and releases its count.
                    if (transform.parent.gameObject.GetComponent<RagdollPart>().isDead)
                    {
                        Reset();
                        StopAttack();
                        m_waterPool.GetComponent<WaterPool>().fishOnRagdoll--;
                        return;
                    }
                }
                
            }

            // Out of ammo, the fish stays on the part as dead, which stops Update and FixedUpdate,
            // and its sprites move 100 orders up.
            if (m_ammo == 0)
            {
                m_dead = true;
                ChangeOrderInLayer(gameObject);
            }

            // The part carried the fish past the pool's left or right edge, so it detaches and
            // rejoins the pool at its current offset.
            if (transform.position.x > m_poolTopLeftPoint.x + m_poolSize.x || transform.position.x < m_poolTopLeftPoint.x) 
            {
                m_localPos.x = transform.position.x - m_poolTopLeftPoint.x;
                m_localPos.y = transform.position.y - m_poolTopLeftPoint.y;
                Reset();
                StopAttack();
                m_waterPool.GetComponent<WaterPool>().fishOnRagdoll--;
            }

            else if (transform.position.y < m_poolTopLeftPoint.y - m_poolSize.y || transform.position.y > m_poolTopLeftPoint.y) 
            {
                // Vertical exit takes the same steps, but StopAttack runs before Reset.
                m_localPos.x = transform.position.x - m_poolTopLeftPoint.x;
                m_localPos.y = transform.position.y - m_poolTopLeftPoint.y;

                StopAttack();
                Reset();
                m_waterPool.GetComponent<WaterPool>().fishOnRagdoll--;
            }
        }
    }

    void ChangeOrderInLayer(GameObject _parent)
    {
        // Depth-first pass that raises every descendant sprite's order by 100.
        int length = _parent.transform.childCount;
        for (int i = 0; i < length; i++)
        {
            GameObject child = _parent.transform.GetChild(i).gameObject;
            if (child.GetComponent<SpriteRenderer>() != null)
            {
                child.GetComponent<SpriteRenderer>().sortingOrder += 100;
            }

            ChangeOrderInLayer(child);
        }
    }

    public void SetRenderOffset(string _layer = "", int _offset = 0, bool _isAdd = false)
    {
        // The step is multiplied by m_index on each call; starting from 1 with index 3, the first
        // call gives 3 and a second gives 9.
        m_offsetStepInOrder = m_offsetStepInOrder * m_index;
        if (_isAdd)
        {
            // Add path shifts every sprite by the step and records the result for
            // ResetSortingOrder.
            for (int i = 0; i < m_arrSprites.Count; i++)
            {
                m_arrSprites[i].sortingOrder += m_offsetStepInOrder;
                m_startSortingOrder.Add(m_arrSprites[i].sortingOrder);
            }
        }
        else
        {
            Transform fish = transform.Find("fish_holder 1/fish_animation");
            int bodyOrder = fish.Find("fish_body/body").gameObject.GetComponent<SpriteRenderer>().sortingOrder;
            // Most parts become order + _offset - 5; with offset 20, a body at order 3 becomes 18,
            // while the chin, eye and pupil become order + _offset.
            fish.Find("fish_body/body").gameObject.GetComponent<SpriteRenderer>().sortingOrder = _offset - (5 - bodyOrder);
            fish.Find("fish_ch/fish_ch").gameObject.GetComponent<SpriteRenderer>().sortingOrder = _offset + fish.Find("fish_ch/fish_ch").gameObject.GetComponent<SpriteRenderer>().sortingOrder;
            fish.Find("fish_ch0/fish_ch0").gameObject.GetComponent<SpriteRenderer>().sortingOrder = _offset - (5 - fish.Find("fish_ch0/fish_ch0").gameObject.GetComponent<SpriteRenderer>().sortingOrder);

            fish.Find("fish_fin/fish_fin").gameObject.GetComponent<SpriteRenderer>().sortingOrder = _offset - (5 - fish.Find("fish_fin/fish_fin").gameObject.GetComponent<SpriteRenderer>().sortingOrder);
            fish.Find("fish_fin0/fish_fin0").gameObject.GetComponent<SpriteRenderer>().sortingOrder = _offset - (5 - fish.Find("fish_fin0/fish_fin0").gameObject.GetComponent<SpriteRenderer>().sortingOrder);
            fish.Find("fish_fin1/fish_fin1").gameObject.GetComponent<SpriteRenderer>().sortingOrder = _offset - (5 - fish.Find("fish_fin1/fish_fin1").gameObject.GetComponent<SpriteRenderer>().sortingOrder);

            fish.Find("fish_eye").gameObject.GetComponent<SpriteRenderer>().sortingOrder = _offset + fish.Find("fish_eye").gameObject.GetComponent<SpriteRenderer>().sortingOrder;
            fish.Find("fish_pupil").gameObject.GetComponent<SpriteRenderer>().sortingOrder = _offset + fish.Find("fish_pupil").gameObject.GetComponent<SpriteRenderer>().sortingOrder;

            fish.Find("fish_finn/GameObject").gameObject.GetComponent<SpriteRenderer>().sortingOrder = _offset - (5 - fish.Find("fish_finn/GameObject").gameObject.GetComponent<SpriteRenderer>().sortingOrder);
        }

        // A layer name is applied to all sprites only when one is given.
        if (_layer != string.Empty)
        {
            for (int i = 0; i < m_arrSprites.Count; i++)
            {
                m_arrSprites[i].sortingLayerName = _layer;
            }
        }
    }

    void ResetSortingOrder()
    {
        // Expects one recorded order per sprite, in list order, which only the add path of
        // SetRenderOffset fills.
        for (int i = 0; i < m_arrSprites.Count; i++)
        {
            m_arrSprites[i].sortingOrder = m_startSortingOrder[i];
        }
    }

    void SetRenderSprite(GameObject _parent, bool _isInPool)
    {
        if (_isInPool == false)
        {
            // Outside the pool, stores the parent sprite's order minus one in m_offset.
            m_offset = _parent.GetComponent<SpriteRenderer>().sortingOrder - 1;
        }
    }

    void CraeteSpritesArray(GameObject _parent)
    {
        // Pre-order walk, so a parent's renderer is listed before those of its children.
        int length = _parent.transform.childCount;
        for (int i = 0; i < length; i++)
        {
            if (_parent.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>())
            {
                m_arrSprites.Add(_parent.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>());
            }

            CraeteSpritesArray(_parent.transform.GetChild(i).gameObject);
        }
    }

    public void PlayMode()
    {
        // Entering play refills ammo and clears any chase.
        m_ammo = m_ammoMax;
        StopAttack();
    }

    public int ammo
    {
        get
        {
            return m_ammo;
        }
        set
        {
            m_ammo = value;
        }
    }

    public int index
    {
        get
        {
            return m_index;
        }
        set
        {
            m_index = value;
        }
    }

    public int GetMaxAmmo()
    {
        return m_ammoMax;
    }
}
