/*
 * Runs a checkpoint trigger volume that reacts when the player or a car collider enters it. At a
 * last checkpoint it fills in the Mission_status panel as a win and clears the running mission
 * from mission_control and the save. It then plays a special ending or reloads the missions, and
 * disables itself. At any other checkpoint it shows the mission text and turns on the mission
 * setup. Leaving the volume also disables it.
 */
using UnityEngine;

public class info_trigger : MonoBehaviour {

	public string mission_description;
	public Tutorial_script msg_GUI;
	public GameObject mission_setup;
	public bool last_checkpoint;
	public bool car_checkpoint;
	public GameObject mission_sta;
	public int money_to_earn;
	public bool special_ending;
	public special_event_cam special_ending_movie;
	public GameObject special_event_object;
	public Branding_Manager BM;
	public Save_score saves;

	void OnTriggerEnter(Collider other)
	{
		// The player is matched by object name and the car by tag, so renaming either object or
		// tag stops the trigger reacting.
		if (other.transform.name== "Player" || other.transform.tag== "Car Collider")
		{
			// if player has finished the mission
			if(last_checkpoint)
			{
				mission_sta.SetActive(true);
				mission_sta.GetComponent<Mission_status>().complete = true; // player completed the mission
				mission_sta.GetComponent<Mission_status>().money_earned = money_to_earn;
				mission_sta.GetComponent<Mission_status>().show_continue_btn();
				msg_GUI.finished(); // remove text of checkpoint
				// The mission flag and the saved index are cleared before save_progress, so the
				// stored progress has no running mission.
				GameObject.Find("Missions").GetComponent<mission_control>().mission_active = false; // set mission not active
				GameObject.Find("Missions").GetComponent<mission_control>().saves.current_mission = 0; // 0 = no mission
				saves.save_progress();
				if(special_ending)
				{
					special_event_object.SetActive(true);
					special_ending_movie.start_special();
				}else
				{
					// The Branding_Manager is looked up by the Game_Manager object's name on each
					// completion rather than taken from the inspector field.
					BM = GameObject.Find("Game_Manager").GetComponent<Branding_Manager>();
					BM.call_applovin();
					// set the new mission available
					GameObject.Find("Missions").GetComponent<mission_control>().reset_missions();
				}
				// Disabling the trigger after a win stops a second entry from awarding the money
				// again.
				gameObject.SetActive(false);
			}else
			{
				// At any checkpoint that is not the last, the text and setup are shown, and the
				// trigger stays active until the player leaves.
				msg_GUI.Send_Mission(mission_description, GetComponent<Mission_Trigger>()); // add mission text
				mission_setup.SetActive(true); //activate mission setup
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.transform.name== "Player" || other.transform.tag== "Car Collider")
		{
			gameObject.SetActive(false);
		}
	}
}
