/*
 * Switches the player between running, aiming and driving, and moves the camera pivot toward
 * whichever transform is the current target. change_mode picks the target, the camera distance,
 * height and damping, and the UI buttons, then start_transaction records where the pivot starts so
 * Update can glide it to the new target. Car_Chosen must be called before getInCar, because it
 * supplies the car, its step-out point and its camera distances, and it sets the flag without
 * which getInCar returns early.
 */
using UnityEngine;

public class Game_Manager : MonoBehaviour {
	public SmoothFollow Cam;
	public thrdcontroler player_control;
	public RCCCarControllerV2 car_control;
	public Shooting Gun;

	public GameObject player_model;
	public GameObject player;
	public GameObject player_aim_point;
	public GameObject player_car;
	public GameObject stepOut;
	public GameObject special_vehicles_pivot;

	public bool special_vehicle;

	public Transform campivot;
	public float cam_speed;
	private float startTime;
	private float journeyLength;
	private Vector3 starting_point;
	public int control_mode=1;

	private bool active_car;
	public Transform target_player;
	public Transform Target_toshootAt;

	public GameObject alt_control;
	public GameObject shooting_sprite;
	public GameObject inout_sprite;
	public GameObject shoot_tank_control;

	void Start(){
		player_model.SetActive(false);
		player_model.SetActive(true);
		change_mode (1);
	}

	private float distance;
	private float height;
	private float current_dis;
	private float current_height;
	private float cam_distance;
	private float cam_height;
	private float damping;
	private float car_distance;
	private float car_height;

	void Update () {

		if (!target_player) {
			return;
		}
			// Only the targets named as clones of police cars 4 and 5 get the tank shooting
			// control; every other target hides it.
			if (target_player.name == "Police_Car4(Clone)" || target_player.name == "Police_Car5(Clone)") {
				shoot_tank_control.SetActive (true);
			} else {
				shoot_tank_control.SetActive (false);
				}




				
				// The pivot moves at cam_speed units per second along the recorded journey, e.g.
				// cam_speed 5 over a 5-unit journey gives fraction 0.5 after 0.5 s; Vector3.Lerp
				// clamps the fraction at 1, so after that the pivot sits on the target.
				float distCovered = (Time.time - startTime) * cam_speed;
		
				float fractionOfJourney = distCovered / journeyLength;
				float distToTarget = Vector3.Distance (campivot.position, target_player.position);
				// Targets more than 10 units away are snapped to rather than glided to, and in
				// that branch the pivot keeps its old rotation.
				if (distToTarget > 10) {
						campivot.position = target_player.position;
				} else {
							campivot.position = Vector3.Lerp (starting_point, target_player.position, fractionOfJourney);
							campivot.rotation = target_player.rotation;	
					}

		// Time.time is passed as t and Lerp clamps it to 1, so after the first second
		// cam_distance simply equals distance.
		cam_distance = Mathf.Lerp (current_dis, distance, Time.time);
		cam_height = Mathf.Lerp (current_height, height, Time.time);
		Cam.change_targets (campivot, cam_distance, cam_height, damping);

	}

	/// <summary>
	/// Must run after target_player is set, since the glide in Update measures its journey from
	/// this pivot position to that target.
	/// </summary>
	public void start_transaction(){
		starting_point = campivot.position;
		startTime = Time.time;
		journeyLength = Vector3.Distance (starting_point, target_player.position);
	}

	//modes: 1-Running, 2-Aiming, 3-Driving 
	public void change_mode(int mode){
		// Aiming mode keeps whatever Target_toshootAt the previous mode set.
		if (mode == 1) {
			target_player= player.transform;
			distance=2;
			height=1;
			damping= 1.5f;
			Gun.aiming=false;
			Target_toshootAt= player_model.transform;
			alt_control.SetActive(true);
			inout_sprite.SetActive(true);
			shooting_sprite.SetActive(false);
		}
		if (mode == 2) {
			alt_control.SetActive(true);
			inout_sprite.SetActive(false);
			shooting_sprite.SetActive(true);
			
			target_player= player_aim_point.transform;
			distance=1.5f;
			height=.5f;
			damping= 4f;
			Gun.aiming=true;
		}
		if (mode == 3) {
			alt_control.SetActive(false);
			inout_sprite.SetActive(true);
			shooting_sprite.SetActive(false);
			if(special_vehicle){
				target_player= special_vehicles_pivot.transform;
			}else{target_player= player_car.transform;}


			// These come from Car_Chosen and stay 0 until it has run.
			distance=car_distance;
			height=car_height;
			damping= 1.5f;
			Gun.aiming=false;
			Target_toshootAt= target_player;
		}
		control_mode = mode;
		
		start_transaction ();


	}

	// Get in Car
	public void getInCar(){
		// active_car is set only through Car_Chosen.
		if (!active_car) {
			return;
		}
		
		change_mode(3);
		
		alt_control.SetActive(false);
		player_control.can_control = false;
		car_control.canControl = true;
		player_model.SetActive(false);
	}

	// Get out Car
	public void getOutCar(){
		change_mode(1);
		
		alt_control.SetActive(true);
		player_control.can_control = true;
		car_control.canControl = false;
		player_model.SetActive(true);
		// stepOut is the pivot last passed to Car_Chosen, so the player reappears at that car's
		// exit point.
		player_model.transform.position = stepOut.transform.position;
		player_model.transform.rotation = stepOut.transform.rotation;
	}

	/// <summary>
	/// Acts only when running or driving; in aiming mode the button does nothing.
	/// </summary>
	public void alt_btn_out(){
		if (control_mode == 3) {
			getOutCar();
		}else if(control_mode ==1){
			getInCar();}
		}

	public void Car_Chosen(GameObject car,GameObject pivot, bool state, float dist, float high){
		car_distance = dist;
		car_height = high;
		stepOut = pivot;
		active_car = state;
		player_car = car;
		car_control = player_car.GetComponent<RCCCarControllerV2> ();
	}
}
