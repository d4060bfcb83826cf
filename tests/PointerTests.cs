using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Building with the pointer, as the player drags a weapon from the palette into the room.
/// </summary>
public class PointerTests : HostTest
{
	const int MINE = 0;

	/// <summary>The mouse over a point of the room (world units), for one frame.</summary>
	static void Pointer(float x, float y, bool? pressed = null)
	{
		Host.Pointer(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f)), pressed);
		Host.Step();
	}

	[Fact]
	public void PaletteWeaponDroppedOnACellIsPaidAndWhereItsMaskForbidsGoesAwayUnpaid()
	{
		StartGame();
		int money = PlayerMoney.GetDollars();

		Assert.True(Grid().SelectWeapon(MINE));
		Pointer(0f, -4.3f);                                   // over floor cell (7, 0)
		Assert.Equal("$100", Text("Canvas/weapon_price/Text"));
		Pointer(0f, -4.3f, false);
		Assert.Equal(new Vector3(0f, -4.5f, 0f), At(7, 0).transform.position);
		Assert.Equal(money - 100, PlayerMoney.GetDollars());
		Assert.False(Program.Obj("Canvas/weapon_price").activeSelf);
		Host.Step();
		money = PlayerMoney.GetDollars();                     // the first mine's achievement pays too

		Assert.True(Grid().SelectWeapon(MINE));
		Pointer(0f, 0f);                                      // the room's centre: no floor there
		Pointer(0f, 0f, false);
		Host.Step();
		Assert.Equal(money, PlayerMoney.GetDollars());
		Assert.Single(Host.Objects, g => g.activeInHierarchy && g.GetComponent<GridElement>() != null);
	}
}
