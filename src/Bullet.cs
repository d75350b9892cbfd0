/*
 * Drives the bullet along its local up axis at 80 units per second and, on its first collision,
 * shows the explosion and stops it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	public GameObject explosion;
	public bool exploded;
	public Rigidbody bul;

	void OnCollisionEnter(Collision other) {

		Debug.Log(other.transform.name);

		if(exploded == false){
		
			exploded = true;
			explosion.SetActive(true);
			bul.isKinematic = true;
			bul.velocity = new Vector3(0,0,0);

		}

	}
	void Update () {

	
		bul.velocity = transform.TransformDirection(Vector3.up * 80f);
	
	}
}
