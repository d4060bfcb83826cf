/*
 * Stores one character look as Inspector-assigned sprite lists and hands them out by body part,
 * level or variant id. Each body part has a main list plus parallel bullet, blade and fire damage
 * lists, and every one is indexed by the same level number, so the lists for a part must line up
 * entry for entry. The per-part getters switch on a PartTypeEnum value passed as an int to pick a
 * list, then index it by level. The weapon and fatality getters return whole lists or single
 * sprites. SkinManager picks the instance whose type matches the chosen look.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skin : MonoBehaviour
{
    /// <summary>
    /// Key for this look. SkinManager finds the matching Skin by comparing this value, so two Skin
    /// components with the same value make the later one unreachable through that search.
    /// </summary>
    [SerializeField]
    SkinEnum m_type;

    [Space(20)]
    [Header("Skin")]
    [SerializeField]
    GameObject m_skin;
    /// <summary>
    /// Returned by GetStakealitySpikes, not by GetSpikeSprites, which reads m_spike.
    /// </summary>
    [SerializeField]
    Sprite m_spikes;
    [Header("Spikality sprite")]
    [SerializeField]
    Sprite m_wordSprite;

    [Space(20)]
    [Header("MAIN SKIN")]
	
    [Header ("Sprites")]
    [SerializeField]
    List<Sprite> m_head = new List<Sprite>();

    [Space(10)]
    [SerializeField]
    List<Sprite> m_body0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_body1 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_body2 = new List<Sprite>();

    [Space(10)]
    [SerializeField]
    List<Sprite> m_handL0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_handL1 = new List<Sprite>();
    [Space(5)]
    [SerializeField]
    List<Sprite> m_handR0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_handR1 = new List<Sprite>();

    [Space(10)]
    [SerializeField]
    List<Sprite> m_legL0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_legL1 = new List<Sprite>();
    [Space(5)]
    [SerializeField]
    List<Sprite> m_legR0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_legR1 = new List<Sprite>();

    [Space(10)]
    [SerializeField]
    List<Sprite> m_emotions = new List<Sprite> ();
    [Header("--------------------------------------------------------------------------------")]

    [Header("Damages")]
    [Space(10)]
    [Header("Bullets")]
    [SerializeField]
    List<Sprite> m_bulletsHead = new List<Sprite>();

    [Space(10)]
    [SerializeField]
    List<Sprite> m_bulletsBody0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_bulletsBody1 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_bulletsBody2 = new List<Sprite>();

    [Space(10)]
    [SerializeField]
    List<Sprite> m_bulletsHandL0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_bulletsHandL1 = new List<Sprite>();
    [Space(5)]
    [SerializeField]
    List<Sprite> m_bulletsHandR0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_bulletsHandR1 = new List<Sprite>();

    [Space(10)]
    [SerializeField]
    List<Sprite> m_bulletsLegL0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_bulletsLegL1 = new List<Sprite>();
    [Space(5)]
    [SerializeField]
    List<Sprite> m_bulletsLegR0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_bulletsLegR1 = new List<Sprite>();

    [Space(10)]
    [Header("Blades")]
    [SerializeField]
    List<Sprite> m_bladesHead = new List<Sprite>();

    [Space(10)]
    [SerializeField]
    List<Sprite> m_bladesBody0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_bladesBody1 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_bladesBody2 = new List<Sprite>();

    [Space(10)]
    [SerializeField]
    List<Sprite> m_bladesHandL0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_bladesHandL1 = new List<Sprite>();
    [Space(5)]
    [SerializeField]
    List<Sprite> m_bladesHandR0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_bladesHandR1 = new List<Sprite>();

    [Space(10)]
    [SerializeField]
    List<Sprite> m_bladesLegL0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_bladesLegL1 = new List<Sprite>();
    [Space(5)]
    [SerializeField]
    List<Sprite> m_bladesLegR0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_bladesLegR1 = new List<Sprite>();

    [Space(10)]
    [Header("--------------------------------------------------------------------------------")]
    [Header("Fire")]
    [SerializeField]
    List<Sprite> m_fireHead = new List<Sprite>();

    [Space(10)]
    [SerializeField]
    List<Sprite> m_fireBody0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_fireBody1 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_fireBody2 = new List<Sprite>();

    [Space(10)]
    [SerializeField]
    List<Sprite> m_fireHandL0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_fireHandL1 = new List<Sprite>();
    [Space(5)]
    [SerializeField]
    List<Sprite> m_fireHandR0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_fireHandR1 = new List<Sprite>();

    [Space(10)]
    [SerializeField]
    List<Sprite> m_fireLegL0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_fireLegL1 = new List<Sprite>();
    [Space(5)]
    [SerializeField]
    List<Sprite> m_fireLegR0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_fireLegR1 = new List<Sprite>();
    [Header("--------------------------------------------------------------------------------")]

    [Space(20)]
    [SerializeField]
    Color m_bloodColor = new Color();

    [Header("--------------------------------------------------------------------------------")]
    [Header("WEAPON")]
    [Header("--------------------------------------------------------------------------------")]
    [Header("Spring sprites")]
    [SerializeField]
    List<Sprite> m_spring0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_spring1 = new List<Sprite>();

    [Header("--------------------------------------------------------------------------------")]
    [Header("Stake sprites")]
    [SerializeField]
    List<Sprite> m_stake0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_stake1 = new List<Sprite>();

    [Header("--------------------------------------------------------------------------------")]
    [Header("Spike sprites")]
    [SerializeField]
    List<Sprite> m_spike = new List<Sprite>();

    [Header("--------------------------------------------------------------------------------")]
    [Header("Axe sprites")]
    [SerializeField]
    List<Sprite> m_axe0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_axe1 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_axe2 = new List<Sprite>();

    [Header("--------------------------------------------------------------------------------")]
    [Header("Broken blade sprites")]
    [SerializeField]
    List<Sprite> m_brokenBlade = new List<Sprite>();

    [Header("--------------------------------------------------------------------------------")]
    [Header("Saw sprites")]
    [SerializeField]
    List<Sprite> m_saw0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_saw1 = new List<Sprite>();

    [Header("--------------------------------------------------------------------------------")]
    [Header("FATALITY")]
    [Header("--------------------------------------------------------------------------------")]
    [Header("Maceality sprites")]
    [SerializeField]
    List<Sprite> m_macealityBlood = new List<Sprite>();

    [Header("Bladeality sprites")]
    [SerializeField]
    List<Sprite> m_bladealityFloorBlood = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_bladealityBladeBlood = new List<Sprite>();

    [Header("Poisonality sprite")]
    [SerializeField]
    List<Sprite> m_poisonSpriteInAcidBody0 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_poisonSpriteInAcidBody1 = new List<Sprite>();
    [SerializeField]
    List<Sprite> m_poisonSpriteInAcidBody2 = new List<Sprite>();

    [Header("Laserality sprite")]
    [SerializeField]
    List<Sprite> m_laseralityParts = new List<Sprite>();

    [Header("Stakeality sprite")]
    [SerializeField]
    List<Sprite> m_stakealityParts = new List<Sprite>();

    public SkinEnum type
    {
        get { return m_type;}
    }

    public List<Sprite> head
    {
        // The list properties return the field's List reference, so a caller that adds or removes
        // items changes this component's data for every later reader.
        get { return m_head; }
    }

    public List<Sprite> body0
    {
        get { return m_body0; }
    }
    
    public List<Sprite> body1
    {
        get { return m_body1; }
    }
    
    public List<Sprite> body2
    {
        get { return m_body2; }
    }
    

    public List<Sprite> legL0
    {
        get { return m_legL0; }
    }
    
    public List<Sprite> legL1
    {
        get { return m_legL1; }
    }
    
    public List<Sprite> legR0
    {
        get { return m_legR0; }
    }
    
    public List<Sprite> legR1
    {
        get { return m_legR1; }
    }
    
    /// <summary>
    /// Same list as m_handL0. The arm and hand names refer to the same data.
    /// </summary>
    public List<Sprite> armL0
    {
        get { return m_handL0; }
    }
    
    public List<Sprite> armL1
    {
        get { return m_handL1; }
    }
    
    public List<Sprite> armR0
    {
        get { return m_handR0; }
    }
    
    public List<Sprite> armR1
    {
        get { return m_handR1; }
    }

    public List<Sprite> emotions
    {
        get { return m_emotions; }
    }

    public Color bloodColor
    {
        get { return m_bloodColor; }
    }

    /// <summary>
    /// Chooses the main list for the part and returns the sprite at the level index. For example,
    /// GetSprite((int)PartTypeEnum.m_armL1, 2) picks armL1, which is m_handL1, and returns its
    /// third sprite.
    /// </summary>
    public Sprite GetSprite(int _partType, int _lvl)
    {
        List<Sprite> partSprites = null;

		// Cases compare against enum members cast to int, so callers pass the numeric part value
		// rather than the enum itself.
		switch (_partType) 
        {
		case (int)PartTypeEnum.m_head:
            partSprites = head;
			break;
        case (int)PartTypeEnum.m_bodyTop:
            partSprites = body0;
			break;
		case (int)PartTypeEnum.m_bodyMiddle:
            partSprites = body1;
			break;
        case (int)PartTypeEnum.m_bodyLower:
            partSprites = body2;
			break;
		case (int)PartTypeEnum.m_armL0:
            partSprites = armL0;
			break;
		case (int)PartTypeEnum.m_armL1:
            partSprites = armL1;
			break;
		case (int)PartTypeEnum.m_armR0:
            partSprites = armR0;
			break;
		case (int)PartTypeEnum.m_armR1:
            partSprites = armR1;
			break;
		case (int)PartTypeEnum.m_legL0:
            partSprites = legL0;
			break;
		case (int)PartTypeEnum.m_legL1:
            partSprites = legL1;
			break;
		case (int)PartTypeEnum.m_legR0:
            partSprites = legR0;
			break;
		case (int)PartTypeEnum.m_legR1:
            partSprites = legR1;
			break;
        }

		// A part number matching no case leaves partSprites null, so this indexing throws. A level
		// outside 0 to Count-1 throws an out-of-range exception from the list indexer.
		return partSprites[_lvl];
    }

    /// <summary>
    /// Same part-to-list mapping as GetSprite, but it reads the bullet lists through the fields
    /// directly. The level indexing and its failure cases are the same.
    /// </summary>
    public Sprite GetBulletSprite(int _partType, int _lvl)
    {
        List<Sprite> partSprites = null;

        switch (_partType)
        {
            case (int)PartTypeEnum.m_head:
                partSprites = m_bulletsHead;
                break;
            case (int)PartTypeEnum.m_bodyTop:
                partSprites = m_bulletsBody0;
                break;
            case (int)PartTypeEnum.m_bodyMiddle:
                partSprites = m_bulletsBody1;
                break;
            case (int)PartTypeEnum.m_bodyLower:
                partSprites = m_bulletsBody2;
                break;
            case (int)PartTypeEnum.m_armL0:
                partSprites = m_bulletsHandL0;
                break;
            case (int)PartTypeEnum.m_armL1:
                partSprites = m_bulletsHandL1;
                break;
            case (int)PartTypeEnum.m_armR0:
                partSprites = m_bulletsHandR0;
                break;
            case (int)PartTypeEnum.m_armR1:
                partSprites = m_bulletsHandR1;
                break;
            case (int)PartTypeEnum.m_legL0:
                partSprites = m_bulletsLegL0;
                break;
            case (int)PartTypeEnum.m_legL1:
                partSprites = m_bulletsLegL1;
                break;
            case (int)PartTypeEnum.m_legR0:
                partSprites = m_bulletsLegR0;
                break;
            case (int)PartTypeEnum.m_legR1:
                partSprites = m_bulletsLegR1;
                break;
        }

        return partSprites[_lvl];
    }

    /// <summary>
    /// Blade counterpart of GetBulletSprite. The mapping and indexing rules are unchanged.
    /// </summary>
    public Sprite GetBladeSprite(int _partType, int _lvl)
    {
        List<Sprite> partSprites = null;

        switch (_partType)
        {
            case (int)PartTypeEnum.m_head:
                partSprites = m_bladesHead;
                break;
            case (int)PartTypeEnum.m_bodyTop:
                partSprites = m_bladesBody0;
                break;
            case (int)PartTypeEnum.m_bodyMiddle:
                partSprites = m_bladesBody1;
                break;
            case (int)PartTypeEnum.m_bodyLower:
                partSprites = m_bladesBody2;
                break;
            case (int)PartTypeEnum.m_armL0:
                partSprites = m_bladesHandL0;
                break;
            case (int)PartTypeEnum.m_armL1:
                partSprites = m_bladesHandL1;
                break;
            case (int)PartTypeEnum.m_armR0:
                partSprites = m_bladesHandR0;
                break;
            case (int)PartTypeEnum.m_armR1:
                partSprites = m_bladesHandR1;
                break;
            case (int)PartTypeEnum.m_legL0:
                partSprites = m_bladesLegL0;
                break;
            case (int)PartTypeEnum.m_legL1:
                partSprites = m_bladesLegL1;
                break;
            case (int)PartTypeEnum.m_legR0:
                partSprites = m_bladesLegR0;
                break;
            case (int)PartTypeEnum.m_legR1:
                partSprites = m_bladesLegR1;
                break;
        }

        return partSprites[_lvl];
    }

    /// <summary>
    /// Fire counterpart of GetBulletSprite. The mapping and indexing rules are unchanged.
    /// </summary>
    public Sprite GetFireSprite(int _partType, int _lvl)
    {
        List<Sprite> partSprites = null;

        switch (_partType)
        {
            case (int)PartTypeEnum.m_head:
                partSprites = m_fireHead;
                break;
            case (int)PartTypeEnum.m_bodyTop:
                partSprites = m_fireBody0;
                break;
            case (int)PartTypeEnum.m_bodyMiddle:
                partSprites = m_fireBody1;
                break;
            case (int)PartTypeEnum.m_bodyLower:
                partSprites = m_fireBody2;
                break;
            case (int)PartTypeEnum.m_armL0:
                partSprites = m_fireHandL0;
                break;
            case (int)PartTypeEnum.m_armL1:
                partSprites = m_fireHandL1;
                break;
            case (int)PartTypeEnum.m_armR0:
                partSprites = m_fireHandR0;
                break;
            case (int)PartTypeEnum.m_armR1:
                partSprites = m_fireHandR1;
                break;
            case (int)PartTypeEnum.m_legL0:
                partSprites = m_fireLegL0;
                break;
            case (int)PartTypeEnum.m_legL1:
                partSprites = m_fireLegL1;
                break;
            case (int)PartTypeEnum.m_legR0:
                partSprites = m_fireLegR0;
                break;
            case (int)PartTypeEnum.m_legR1:
                partSprites = m_fireLegR1;
                break;
        }

        return partSprites[_lvl];
    }

    /// <summary>
    /// Only the three body part values have cases here. Head, arm and leg values leave partSprites
    /// null, and the indexing below then throws.
    /// </summary>
    public Sprite GetAcidSprite(int _partType, int _lvl)
    {
        List<Sprite> partSprites = null;

        switch (_partType)
        {
            case (int)PartTypeEnum.m_bodyTop:
                partSprites = m_poisonSpriteInAcidBody0;
                break;
            case (int)PartTypeEnum.m_bodyMiddle:
                partSprites = m_poisonSpriteInAcidBody1;
                break;
            case (int)PartTypeEnum.m_bodyLower:
                partSprites = m_poisonSpriteInAcidBody2;
                break;
        }

        return partSprites[_lvl];
    }

    /// <summary>
    /// Picks a variant by id with independent if checks. Ids other than 0 and 1 return null instead
    /// of throwing, so the caller must handle null. The list itself is returned, not a copy.
    /// </summary>
    public List<Sprite> GetSpringSprites(int _id)
    {
        List<Sprite> sprites = null;

        if (_id == 0)
            sprites = m_spring0;
        if (_id == 1)
            sprites = m_spring1;

        return sprites;
    }

    public List<Sprite> GetStakeSprites(int _id)
    {
        List<Sprite> sprites = null;

        if (_id == 0)
            sprites = m_stake0;
        if (_id == 1)
            sprites = m_stake1;

        return sprites;
    }

    public List<Sprite> GetSawSprites(int _id)
    {
        List<Sprite> sprites = null;

        if (_id == 0)
            sprites = m_saw0;
        if (_id == 1)
            sprites = m_saw1;

        return sprites;
    }

    /// <summary>
    /// Same pattern as GetSpringSprites, but it accepts ids 0, 1 and 2. Any other id returns null.
    /// </summary>
    public List<Sprite> GetAxeSprites(int _id)
    {
        List<Sprite> sprites = null;

        if (_id == 0)
            sprites = m_axe0;
        if (_id == 1)
            sprites = m_axe1;
        if (_id == 2)
            sprites = m_axe2;
        
        return sprites;
    }

    public List<Sprite> GetBrokenBladeSprites()
    {
        return m_brokenBlade;
    }

    public List<Sprite> GetSpikeSprites()
    {
        return m_spike;
    }

    public List<Sprite> GetMacealityBlood()
    {
        return m_macealityBlood;
    }

    public List<Sprite> GetBladealityFloorBlood()
    {
        return m_bladealityFloorBlood;
    }

    public List<Sprite> GetBladealityBladeBlood()
    {
        return m_bladealityBladeBlood;
    }

    public List<Sprite> GetLaseralityParts()
    {
        return m_laseralityParts;
    }

    public List<Sprite> GetStakealityParts()
    {
        return m_stakealityParts;
    }

    /// <summary>
    /// Returns a single sprite, unlike the list getters around it.
    /// </summary>
    public Sprite GetStakealitySpikes()
    {
        return m_spikes;
    }

    public Sprite GetSpikalityWord()
    {
        return m_wordSprite;
    }

    #region Get
    /// <summary>
    /// The GameObject assigned in the Skin header. It is not a SkinManager.
    /// </summary>
    public GameObject skin
    {
        get { return m_skin; }
    }
    #endregion
}
