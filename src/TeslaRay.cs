/// <summary>
/// Trigger child "ray" of the main Tesla coil, sized by the coil to the stretch between the pair;
/// each strike is the coil's attack (lightning, SHOCK damage).
/// </summary>
public class TeslaRay : WeaponRay
{
	public void SetTesla(Tesla _tesla)
	{
		m_weapon = _tesla;
	}
}
