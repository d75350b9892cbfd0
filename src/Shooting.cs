/*
 * Hits the target's Damage_indicator at most once per fire_interval while shoot_gun is called, and
 * shows the muzzle on every call.
 */
using UnityEngine;

public class Shooting : MonoBehaviour {
	public GameObject muzzle;
	public GameObject targete;
	public bool aiming;
	public bool shooting;
	public float damage;
	// Seconds between two hits.
	public float fire_interval;
	private float next_hit;

	public void shoot_gun(){
		shooting = true;
		muzzle.SetActive(true);
		// With fire_interval 0.25 and a call every frame, a hit lands at most every 0.25 s; calls
		// in between only show the muzzle.
		if (Time.time < next_hit) {
			return;
		}
		next_hit = Time.time + fire_interval;
		Damage_indicator target_damage = targete ? targete.GetComponent<Damage_indicator>() : null;
		if (target_damage) {
			target_damage.apply_damage(damage);
		}
	}
}
