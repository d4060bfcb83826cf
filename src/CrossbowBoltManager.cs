using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On "Managers". Turns every flying crossbow bolt nose-first along its flight, at most
/// m_turnSpeed degrees per second, so a bolt bends with its arc instead of snapping. A portal jump
/// changes the flight at once, so the teleport sets the new angle directly (UpdateAngle).
/// </summary>
public class CrossbowBoltManager : MonoBehaviour
{
	public float m_turnSpeed = 360f;

	private List<GameObject> m_bolts = new List<GameObject>();
	private List<float> m_angles = new List<float>();

	public void AddBolt(GameObject _bolt)
	{
		m_bolts.Add(_bolt);
		m_angles.Add(_bolt.transform.eulerAngles.z);
	}

	/// <summary>
	/// A bolt that has hit something keeps the angle it has.
	/// </summary>
	public void RemoveBolt(GameObject _bolt)
	{
		int i = m_bolts.IndexOf(_bolt);
		if (i >= 0)
		{
			m_bolts.RemoveAt(i);
			m_angles.RemoveAt(i);
		}
	}

	public void UpdateAngle(GameObject _bolt, float _angle)
	{
		int i = m_bolts.IndexOf(_bolt);
		if (i >= 0)
		{
			m_angles[i] = _angle;
		}
		_bolt.transform.eulerAngles = new Vector3(0f, 0f, _angle);
	}

	private void FixedUpdate()
	{
		for (int i = m_bolts.Count - 1; i >= 0; i--)
		{
			if (m_bolts[i] == null)
			{
				m_bolts.RemoveAt(i);
				m_angles.RemoveAt(i);
				continue;
			}

			Rigidbody2D body = m_bolts[i].GetComponent<Rigidbody2D>();
			if (body == null || body.velocity.magnitude < 0.01f)
			{
				continue;
			}

			// Shortest turn from the current angle to the flight direction, e.g. 170 to -170 is +20.
			float turn = LightingSegment.GetAngle(body.velocity) - m_angles[i];
			while (turn > 180f) turn -= 360f;
			while (turn < -180f) turn += 360f;
			float maxTurn = m_turnSpeed * Time.deltaTime;
			m_angles[i] += Mathf.Clamp(turn, -maxTurn, maxTurn);
			m_bolts[i].transform.eulerAngles = new Vector3(0f, 0f, m_angles[i]);
		}
	}
}
