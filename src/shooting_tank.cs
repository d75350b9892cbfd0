/*
 * Fires tank shells from a GUI button, with more than two seconds between shots. Start finds the
 * button through the Game_Manager's shoot_tank_control object.
 */
using UnityEngine;

public class shooting_tank : MonoBehaviour {

	public Rigidbody Bullet;
	public GameObject tank_shoot_conrtol;
	public RCCNGUIController shoot_btn;
	public Game_Manager GM;
	private float time_since_shot;

	void Start () {
		GM = GameObject.Find("Game_Manager").GetComponent<Game_Manager>();
		tank_shoot_conrtol = GM.shoot_tank_control;
		shoot_btn = tank_shoot_conrtol.GetComponent<RCCNGUIController>();
	}

	void Update () {
		if (shoot_btn.isActiveAndEnabled) {
			// The timer only advances while the button is active and enabled.
			time_since_shot += Time.deltaTime;
			// For example, holding input at 1 with the timer at 2.1 fires a shell and sets the
			// timer back to 0.
			if (shoot_btn.input == 1 && time_since_shot > 2) {
				time_since_shot = 0;
				Shoot ();
			}
		}
	}

	public void Shoot () {
		// The shell spawns at this object's position and rotation, and any motion comes from the
		// Bullet prefab.
		Instantiate(Bullet, transform.position, transform.rotation);
	}
}
