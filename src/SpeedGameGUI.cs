using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game-speed buttons of the play screen: 0.25x, 0.5x, 1x and 2x, applied through Game's
/// m_timeSpeed (Game copies it to Time.timeScale). The button of the current speed is the one that
/// cannot be pressed.
/// </summary>
public class SpeedGameGUI : MonoBehaviour
{
	/// <summary>
	/// Factor and button child of each GameSpeed, in the enum's order.
	/// </summary>
	static readonly float[] SPEEDS = { 0.25f, 0.5f, 1f, 2f };
	static readonly string[] BUTTONS = { "speed_0_25", "speed_0_50", "speed_1_00", "speed_2_00" };

	// One speed for the whole game, so the static reset and the buttons agree.
	static GameSpeed m_speed = GameSpeed.DEFAULT;

	/// <summary>
	/// Back to normal speed; the buttons follow at the next ReserButtons.
	/// </summary>
	public static void ResetSpeed()
	{
		SetGameSpeed(GameSpeed.DEFAULT);
	}

	static void SetGameSpeed(GameSpeed speed)
	{
		m_speed = speed;
		Game.instance.m_timeSpeed = SPEEDS[(int)speed];
	}

	/// <summary>
	/// With resetSpeed the speed goes back to normal first; the buttons then show the current speed.
	/// </summary>
	public void ReserButtons(bool resetSpeed)
	{
		if (resetSpeed)
		{
			ResetSpeed();
		}

		for (int i = 0; i < BUTTONS.Length; i++)
		{
			transform.Find(BUTTONS[i]).GetComponent<Button>().interactable = i != (int)m_speed;
		}
	}

	public void SetSpeed_0_25()
	{
		SetSpeed(GameSpeed.SLOW_0_25);
	}

	public void SetSpeed_0_50()
	{
		SetSpeed(GameSpeed.SLOW_0_50);
	}

	public void SetSpeed_1_00()
	{
		SetSpeed(GameSpeed.DEFAULT);
	}

	public void SetSpeed_2_00()
	{
		SetSpeed(GameSpeed.FAST_2_00);
	}

	void SetSpeed(GameSpeed speed)
	{
		SetGameSpeed(speed);
		ReserButtons(false);
		UISounds.PlayGuiButton();
	}
}
