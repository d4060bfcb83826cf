/// <summary>
/// Trigger child "ray" of a MiniLaser; the main laser of a pair sizes it to the beam to its
/// partner. Each burn is the laser's attack, which also spends the partner's ammo.
/// </summary>
public class MinilaserRay : WeaponRay
{
	public void SetLaser(MiniLaser _laser)
	{
		m_weapon = _laser;
	}
}
