/*
 * These tests check the ragdoll's look: which skin dresses it, what colour a dead part bleeds,
 * which helmet it wears and how that helmet breaks. They also check that opened and chosen items
 * are still there after Restart. Each test starts a game, drives SkinManager or HelmetManager
 * directly, advances frames with Host.Step or Host.Run, and compares sprites by reference on the
 * head's renderers. SkinOf and StaticHelmet find their objects by scene path, so a renamed object
 * in the scene breaks every test that uses them.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class LookTests : HostTest
{
	/// <summary>
	/// The path is built from the enum's name, e.g. SkinEnum.Zombi gives SkinManager/skin_Zombi.
	/// </summary>
	static Skin SkinOf(SkinEnum type) { return Program.Obj("SkinManager/skin_" + type).GetComponent<Skin>(); }
	static SpriteRenderer StaticHelmet(Game game) { return game.GetRagdoll().GetPartByType(RagdollPart.T_HEAD).transform.Find("helmet/staticHelmet").GetComponent<SpriteRenderer>(); }

	[Fact]
	public void ChosenSkinDressesRagdollAndColoursItsBloodAndOpenSkinsAreKeptAfterRestart()
	{
		Game game = StartGame();
		SkinManager skins = SkinManager.instance;
		Assert.False(skins.IsSkinOpen(SkinEnum.Zombi));

		skins.OpenSkin(SkinEnum.Zombi);
		skins.SetSkin(SkinEnum.Zombi);
		// A frame passes before the head sprite is read, so the new skin reaches the ragdoll's
		// parts.
		Host.Step();
		RagdollPart head = game.GetRagdoll().GetPartByType(RagdollPart.T_HEAD);
		Assert.Same(SkinOf(SkinEnum.Zombi).GetSprite((int)PartTypeEnum.m_head, 0), head.GetComponent<SpriteRenderer>().sprite);
		// Robot is the skin a fresh game starts with, as RobotWearsNoHelmetSoNoneBreaks asserts,
		// so this catches a head that kept its old sprite.
		Assert.NotSame(SkinOf(SkinEnum.Robot).GetSprite((int)PartTypeEnum.m_head, 0), head.GetComponent<SpriteRenderer>().sprite);

		game.StartRound();
		// Ten times the head's maximum health kills it, so the colour read next is the blood of a
		// dead part, pure green for this skin.
		head.TakeDamage(head.GetMaxHealth() * 10f, 0);
		Assert.True(head.isDead);
		Assert.Equal(new Color(0f, 1f, 0f), head.transform.Find("blood").GetComponent<ParticleSystem>().main.startColor.color);

		game = Restart();
		Assert.True(SkinManager.instance.IsSkinOpen(SkinEnum.Zombi));
		// Robot is open without being opened here and Dummy stays closed, so the only skin the
		// save added is Zombi.
		Assert.True(SkinManager.instance.IsSkinOpen(SkinEnum.Robot));
		Assert.False(SkinManager.instance.IsSkinOpen(SkinEnum.Dummy));
		Assert.Equal(SkinEnum.Zombi, SkinManager.instance.skinType);
		Assert.Same(SkinOf(SkinEnum.Zombi).GetSprite((int)PartTypeEnum.m_head, 0), game.GetRagdoll().GetPartByType(RagdollPart.T_HEAD).GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void HelmetOpenedByItsFatalityIsChosenAndComesBackOnTheNextStart()
	{
		Game game = StartGame();
		HelmetManager helmets = HelmetManager.instance;
		Assert.True(helmets.IsHelmetOpen(0));
		Assert.False(helmets.IsHelmetOpen(1));

		helmets.OpenFromFatality((int)FatalityType.FATALITY_FIRE);
		Assert.True(helmets.IsHelmetOpen(1));
		Assert.False(helmets.IsHelmetOpen(2));
		Host.Run(2.5f);
		// The notice is gone; a scene without a helmet of its own opens none.
		helmets.OpenFromFatality((int)FatalityType.FATALITY_MINE);
		// Helmets 0 and 1 are already open, so the loop checks every later index and finds none
		// opened by the mine fatality.
		for (int i = 2; i < helmets.HelmetsCount; i++) Assert.False(helmets.IsHelmetOpen(i));

		helmets.SetHelmet(1);
		// The static helmet sprite changes as soon as SetHelmet is called, with no frame in
		// between.
		Assert.Same(helmets.GetHelmetImg(1), StaticHelmet(game).sprite);

		game = Restart();
		Assert.True(HelmetManager.instance.IsHelmetOpen(1));
		Assert.Equal(1, HelmetManager.instance.currentHelmet);
		Assert.Same(HelmetManager.instance.GetHelmetImg(1), StaticHelmet(game).sprite);
	}

	[Fact]
	public void FirstHeadDamageBreaksTheHelmetOfASkinThatWearsOne()
	{
		Game game = StartGame();
		SkinManager.instance.SetSkin(SkinEnum.Zombi);
		SpriteRenderer helmet = StaticHelmet(game);
		Assert.True(helmet.gameObject.activeInHierarchy);
		game.StartRound();

		RagdollPart head = game.GetRagdoll().GetPartByType(RagdollPart.T_HEAD);
		// A fifth of the head's maximum health leaves it alive, so the break comes from the first
		// damage and not from death.
		head.TakeDamage(head.GetMaxHealth() * 0.2f, 0);
		Host.Step();
		// Unity's bool conversion is false for a destroyed object, so this asserts the helmet
		// renderer was destroyed.
		Assert.False(helmet);
		GameObject broken = GameObject.Find("broken_helmet_0(Clone)");
		Assert.NotNull(broken);

		Host.Run(3f);
		Assert.False(broken);
	}

	[Fact]
	public void RobotWearsNoHelmetSoNoneBreaks()
	{
		Game game = StartGame();
		Assert.Equal(SkinEnum.Robot, SkinManager.instance.skinType);
		SpriteRenderer helmet = StaticHelmet(game);
		// Under the Robot skin the helmet object is inactive from the start, and it survives the
		// same hit that breaks the Zombi helmet.
		Assert.False(helmet.gameObject.activeInHierarchy);
		game.StartRound();

		RagdollPart head = game.GetRagdoll().GetPartByType(RagdollPart.T_HEAD);
		head.TakeDamage(head.GetMaxHealth() * 0.2f, 0);
		Host.Step();
		Assert.True(helmet);
		Assert.Null(GameObject.Find("broken_helmet_0(Clone)"));
	}
}
