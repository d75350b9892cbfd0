/*
 * Each frame sorts the enemy by its distance to the Game_Manager's target into idle, detected or
 * shooting bands, then faces the target and animates to match. A nonzero "player_dead" preference
 * forces the idle state instead. Any rigidbody hitting the enemy faster than 4 units per second
 * zeroes its armor and health.
 */
using UnityEngine;
using UnityEngine.UI;

public class AiCriminal : MonoBehaviour
{
	public GameObject detection_arrow;
    public Animation_Control Ani_c;
	public Game_Manager Manager;
	public GameObject player;
	public float detection_dist;
	public float shooting_dist;
	public bool in_cover;
	public bool detected;
	public bool shooting;
	public bool patrolling_enemy;
	public Shooting shoot_s;

	void Start () {
	
		detection_arrow.SetActive(false);
		Ani_c.start_animation("idle");
	}
	void Update (){
	
		Manager = GameObject.Find("Game_Manager").GetComponent<Game_Manager>();

		if(!Manager){
		
			return;
		}

		player = Manager.Target_toshootAt.gameObject;
		float dis = Vector3.Distance(transform.position,player.transform.position);
		if(PlayerPrefs.GetInt("player_dead") == 0){
			// With shooting_dist 10 and detection_dist 30, a distance of 20 means detected but not
			// firing, 8 means firing, and exactly 30 or more counts as undetected.
			if(dis > shooting_dist && dis < detection_dist){
			
				detected = true;
				shooting = false;
				shoot_s.shooting = false;
				shoot_s.muzzle.SetActive(false);
				
			}else if(dis <= shooting_dist){
			
				shooting = true;
				detected = true;
				shoot_s.targete = player;
				shoot_s.shoot_gun();
			}else{
			
				shoot_s.muzzle.SetActive(false);
				shooting = false;
				detected = false;

			}

			if(detected == true){
			
				transform.LookAt(player.transform);
			
				// in_cover only picks the animation here, and stop_in_cover clears it.
				if(in_cover == true){

					Ani_c.start_animation("Crouch");
				
				}else{
				
					Ani_c.start_animation("Shot");
				}
			}else{
			
				Ani_c.start_animation("idle");

			}
		}else{
		
			shoot_s.muzzle.SetActive(false);
			Ani_c.start_animation("idle");
			shoot_s.shooting = false;
			shooting = false;
			detected = false;
		
		}

	}
	public void stop_in_cover(){
	
		in_cover = false;
	
	}
	public void focus_on_target(bool focus){

		if(focus==true){
		
			detection_arrow.SetActive(true);
		}else{

			detection_arrow.SetActive(false);
		}
	}
	void OnCollisionEnter(Collision other) {
		if (other.transform.GetComponent<Rigidbody>()) {
			Debug.Log(other.transform.GetComponent<Rigidbody>().velocity.magnitude);
			// Armor and health are zeroed before apply_damage(0), so the zero-damage call runs
			// with nothing left.
			if (other.transform.GetComponent<Rigidbody>().velocity.magnitude > 4f) {

				var damage_s = transform.GetComponent<Damage_indicator>();

				damage_s.Armor = 0;
				damage_s.health = 0;
				damage_s.apply_damage(0);
			}
		}
	}
}
