/*
 * Builds the helmet and skin managers on the objects it is given, filling their private fields
 * through Fields.Set with blank sprites and template prefabs. BuildHelmets makes one sprite and
 * one broken-helmet template for each HelmetFatality entry, so the sprite, broken-helmet and
 * fatality lists stay the same length and each index refers to the same helmet. BuildSkins creates
 * a child object for each skin type, sets its fields, and uses reflection to fill its sprite lists
 * with SkinLevels blank sprites each.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Kit;

/// <summary>The helmets and skins the helmet and skin managers hold; every picture is blank.</summary>
public static partial class Scenes
{
	// Helmet 0 is worn from the start; each other one opens with the finishing scene listed here.
	static readonly int[] HelmetFatality = { -1, (int)FatalityType.FATALITY_FIRE, (int)FatalityType.FATALITY_SAWALITY, (int)FatalityType.FATALITY_FISHALITY, (int)FatalityType.FATALITY_PORTALITY, (int)FatalityType.FATALITY_ROCKETALITY };
	/// <summary>
	/// Each List&lt;Sprite&gt; field of every Skin gets this many sprites, named from the type, the
	/// field name and the index 0 to 5.
	/// </summary>
	const int SkinLevels = 6;
	// Each skin's blood, as its Inspector sets it: Dummy red, Zombi green, Robot black.
	static readonly Color[] SkinBlood = { new Color(0.6f, 0f, 0f), new Color(0f, 1f, 0f), Color.black };

	static void BuildHelmets(GameObject g)
	{
		List<Sprite> sprites = new List<Sprite>();
		List<GameObject> broken = new List<GameObject>();
		// All six helmets are added in one pass, so helmet i has sprite i, broken template i and
		// HelmetFatality[i].
		for (int i = 0; i < HelmetFatality.Length; i++)
		{
			sprites.Add(Blank("helmet_" + i));
			broken.Add(Kit.Prefab("broken_helmet_" + i, b => { }, typeof(SpriteRenderer), typeof(Rigidbody2D)));
		}
		HelmetManager helmets = g.AddComponent<HelmetManager>();
		Fields.Set(helmets, "m_helmetsPref", sprites);
		Fields.Set(helmets, "m_brokenHelmetsPref", broken);
		Fields.Set(helmets, "m_helmetsFatality", new List<int>(HelmetFatality));
		Fields.Set(helmets, "m_openHatPref", Kit.Prefab("open_hat", h => Obj("helmet", h, typeof(SpriteRenderer)), typeof(Animator)));
	}

	static void BuildSkins(GameObject g)
	{
		List<Skin> skins = new List<Skin>();
		// SkinBlood is indexed by each type's numeric value at the m_bloodColor step, so these
		// three values must fall within its three entries.
		foreach (SkinEnum type in new[] { SkinEnum.Dummy, SkinEnum.Zombi, SkinEnum.Robot })
		{
			GameObject s = Obj("skin_" + type, g);
			Skin skin = s.AddComponent<Skin>();
			Fields.Set(skin, "m_type", type);
			Fields.Set(skin, "m_skin", s);
			Fields.Set(skin, "m_spikes", Blank("spikes_" + type));
			Fields.Set(skin, "m_wordSprite", Blank("word_" + type));
			Fields.Set(skin, "m_bloodColor", SkinBlood[(int)type]);
			// Only non-public instance fields declared on Skin whose type is exactly List<Sprite>
			// are filled, and each gets its own new list; fields of any other type are left as
			// they are.
			foreach (FieldInfo f in typeof(Skin).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
			{
				if (f.FieldType != typeof(List<Sprite>)) continue;
				List<Sprite> levels = new List<Sprite>();
				for (int i = 0; i < SkinLevels; i++) levels.Add(Blank(type + f.Name + i));
				f.SetValue(skin, levels);
			}
			skins.Add(skin);
		}
		SkinManager manager = g.AddComponent<SkinManager>();
		Fields.Set(manager, "m_skins", skins);
		Fields.Set(manager, "m_openSkinPref", Kit.Prefab("open_skin", o => { }, typeof(Animator)));
	}
}
