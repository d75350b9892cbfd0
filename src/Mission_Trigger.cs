/*
 * Offers a mission while the object named "Player" stands in this trigger and withdraws the offer
 * when it leaves. Accepting logs analytics, adds one to the Missions_played count in PlayerPrefs,
 * then makes this mission current in Save_score and in the "Missions" mission_control and resets
 * it. A mission that needs a car starts only if at least one car is owned, and then also spawns
 * car 1.
 */
using UnityEngine;

public class Mission_Trigger : MonoBehaviour {
	public string mission_description;
	public int mission_num;
	public MsgToUser msg_GUI;
	public GameObject mission_setup;
	public Save_score saves;
	public bool car_requiered;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter(Collider other) {
		if (other.transform.name == "Player") {
			msg_GUI.Send_Mission(mission_description,GetComponent<Mission_Trigger>());
		}
	}

	void OnTriggerExit(Collider other) {
		if  (other.transform.name == "Player") {
			msg_GUI.deny_mission();
		}
	}

	public void accepted(){
		Analytics.gua.sendEventHit (("Mission " + mission_num), "Started", null, -1); 
		PlayerPrefs.SetInt ("Missions_played",PlayerPrefs.GetInt("Missions_played")+1);
		Analytics.gua.sendEventHit ("Played Missions "+ PlayerPrefs.GetInt("Missions_played") , "Started", null, -1);
		if (car_requiered) {//If the mission requires a car
			if(saves.car1||saves.car2||saves.car3||saves.car4||saves.car5){// And the player has purchased one
				saves.current_mission=mission_num;// Start the mission
				GameObject.Find ("Missions").GetComponent<mission_control>().current_mission=mission_num;GameObject.Find ("Missions").GetComponent<mission_control>().reset_missions();
				saves.current_car= 1;//Spawn basic Car (Free one)
				GameObject.Find("Player_Car_spawner_mission").GetComponent<Player_car_spawner>().spawn_car();
			}else{Debug.Log("No Car");};
		}else{
			saves.current_mission=mission_num;//If no car required
			GameObject.Find ("Missions").GetComponent<mission_control>().current_mission=mission_num;GameObject.Find ("Missions").GetComponent<mission_control>().reset_missions();
		}	

		// This runs even when the mission did not start, so the player's emune flag always follows
		// mission_num.
		if (mission_num == 1) {
			GameObject.Find ("Player").GetComponent<Damage_indicator>().emune=true;
		} else {
			GameObject.Find ("Player").GetComponent<Damage_indicator>().emune=false;
		}
	}

	public void jump_to_mission(GameObject mission){
		// The mission object's name must be an integer string; int.Parse throws otherwise.
		mission_num= int.Parse(mission.transform.name);
		accepted ();
	}
}
