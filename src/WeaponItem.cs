/*
 * Spins a weapon preview: dragging adds y torque to the first child's rigidbody, and otherwise it
 * turns at 15 degrees per second in the last clear drag direction.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour {
	public Rigidbody weapon;
	private Vector3 torque;
	bool isDraging,isRight;
	Vector3 defaultRotationSpeed = new Vector3 (0f, 15f, 0f);
	Vector3 torqueBase = new Vector3 (0f, 10f, 0f);

	void Awake()
	{
		weapon = transform.GetChild (0).GetComponent<Rigidbody> ();
	}
	
	void OnDragEnd ()
	{
		isDraging = false;
	}

	void OnDrag(Vector2 delta)
	{
		if (delta.x > 0.5f) {
			isRight = true;
		} else if(delta.x < -0.5f){
			isRight = false;
		}

		// Example: delta.x 10 gives torque y = -(10 / 5 × 10) = -20.
		torque = new Vector3(0 , -(delta.x / 5 * torqueBase.y), 0);
		weapon.AddTorque(torque);
	}
	
	void OnDragStart ()
	{
		isDraging = true;
	}
	void Update()
	{
		if (isDraging)
			return;
		if (isRight)
			weapon.transform.Rotate (-defaultRotationSpeed * Time.deltaTime);
		else 
			weapon.transform.Rotate (defaultRotationSpeed * Time.deltaTime);
	}
}
