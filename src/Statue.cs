/// <summary>
/// Slider values of one StatueCtrl entry, each 0 to 1.
/// </summary>
[System.Serializable]
public class Statue {
	public float power;
	public float fireRate;
	public float recoil;
	public float stabilety;
}
