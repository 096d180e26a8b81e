/// <summary>
/// One gun of Weapons.json.
/// </summary>
public class Weapon {
	public string name;
	public int power;
	public float rate;
	public int zoom;
	public int clip;
	public int sellPrice;
}
