using StandIn;
using UnityEngine;
using Xunit;

public class GameTests : HostTest
{
	const string BaseGUI = "Canvas/BaseGUI_holder/BaseGUI_mobile";

	[Fact]
	public void StartReachesBuildingModeShowingMoneyAndThreeAchievements()
	{
		Game game = StartGame();

		Assert.Equal("build", Game.state);
		Assert.NotNull(game.GetRagdoll());
		Assert.Equal("$" + PlayerMoney.GetDollars(), Text(BaseGUI + "/money"));
		for (int i = 1; i <= 3; i++)
			Assert.False(string.IsNullOrEmpty(Text(BaseGUI + "/achievement_" + i + "/caption")));
		Assert.True(Program.Obj("Canvas/BuildingGUI_holder/BuildingGUI_mobile").activeInHierarchy);
		Assert.False(Program.Obj("Canvas/IngameGUI_holder/IngameGUI_mobile").activeInHierarchy);
	}

	[Fact]
	public void WallHitInRoundDamagesPartAndRoundEndsWhenRagdollLiesStill()
	{
		Game game = StartGame();
		game.StartRound();
		Assert.Equal("play", Game.state);
		Assert.True(Program.Obj("Canvas/IngameGUI_holder/IngameGUI_mobile").activeInHierarchy);

		Ragdoll ragdoll = game.GetRagdoll();
		RagdollPart head = ragdoll.GetPartByType(RagdollPart.T_HEAD);
		float health = head.GetCurrHealth();
		// At 2.5 down the hit does no damage; at 8 it does, so the damage threshold lies between
		// those speeds.
		head.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -2.5f);
		Host.Collide(head.gameObject, Program.Obj("walls"));
		Assert.Equal(health, head.GetCurrHealth());

		head.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -8f);
		Host.Collide(head.gameObject, Program.Obj("walls"));
		// Half a second lets the damage reach the health label.
		Host.Run(0.5f);
		Assert.True(head.GetCurrHealth() < health);
		Assert.True(ragdoll.GetTotalDamage() > 0f);
		// The label shows the total damage truncated to a whole number.
		Assert.Equal(((int)ragdoll.GetTotalDamage()).ToString(), Text("Canvas/HealthGUI_holder/HealthGUI_mobile/health_val"));

		// After 1.5 s the round is still on; by 3 s the still ragdoll has ended it.
		Host.Run(1f);
		Assert.Equal("play", Game.state);
		Host.Run(1.5f);
		Assert.Equal("build", Game.state);
		Assert.True(Program.Obj("Canvas/BuildingGUI_holder/BuildingGUI_mobile").activeInHierarchy);
		// The fresh, undamaged ragdoll appears one step after building mode returns.
		Host.Step();
		Assert.NotSame(ragdoll, game.GetRagdoll());
		Assert.Equal(0f, game.GetRagdoll().GetTotalDamage());
	}

	[Fact]
	public void QuitSavesCountStartsAndNextStartCountsOneMore()
	{
		// Each start counts one more than the saved count.
		Assert.Equal(1, StartGame().countStarts);
		Assert.Equal(2, Restart().countStarts);
		Assert.Equal(3, Restart().countStarts);
	}

	[Fact]
	public void PressingSBakesTheDecalsIntoOneSpriteTheSizeOfTheView()
	{
		StartGame();
		GameObject combiner = Program.Obj("DecalCombiner");
		// A stale child proves that baking clears what was there before.
		new GameObject("old").transform.SetParent(combiner.transform);

		Host.PressKey(KeyCode.S);
		// The bake is done only after two steps.
		Host.Step();
		Host.Step();

		Assert.Equal(1, combiner.transform.childCount);
		Transform screen = combiner.transform.GetChild(0);
		Assert.Equal("screen", screen.name);
		Assert.NotNull(screen.GetComponent<SpriteRenderer>().sprite);
		Camera main = Camera.main;
		// Worked number: size 5 and aspect 1.5 give (int)1000 * 1.5 = 1500 px, and 1500 / 512 ≈
		// 2.930.
		Assert.Equal((int)((int)(main.orthographicSize * 200) * main.aspect) / 512f, screen.localScale.x, 3);
		Assert.False(Program.Obj("DecalCamera").GetComponent<Camera>().enabled);
	}
}
