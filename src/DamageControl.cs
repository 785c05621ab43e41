/*
 * Turns damage calls and collisions or trigger entries with "bullet"-tagged objects into
 * "SetDamage" messages for components on this same GameObject.
 */
using UnityEngine;

public class DamageControl : MonoBehaviour {

	public GameObject Tank;
	public float damage;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Passes the amount through unchanged to every "SetDamage" handler on this GameObject.
	/// </summary>
	public void ApplyDamage(int damage)
	{
		transform.SendMessage("SetDamage",damage);
	}

	void OnCollisionEnter(Collision col)
	{
		Debug.Log(" hit me DamageControl        oooo;");
	    // Only objects tagged exactly "bullet" deal damage, always a fixed 200.
	    if (col.gameObject.tag == "bullet") {
			transform.SendMessage("SetDamage",200);
			Debug.Log(col.gameObject.name + " hit me :(");
        }
	}

	void OnTriggerEnter(Collider col)
	{
		Debug.Log(" hit me DamageControl");
		// Trigger entries get the same handling, so a bullet deals damage whether its collider is
		// solid or a trigger.
		if(col.gameObject.tag == "bullet")
		{
			transform.SendMessage("SetDamage",200);
			Debug.Log(col.gameObject.name+" hit me :(");
		}
	}
}
