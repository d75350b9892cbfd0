/*
 * Keeps the scene's mission objects in step with the mission index stored in saves. reset_missions
 * turns every mission object off and enables the one that matches the index: 1 is the tutorial, 2
 * to 19 are the numbered missions and 0 is none. Update sets the markers, the mission list and the
 * abort button from mission_active on every frame. It also watches a death flag in PlayerPrefs and
 * shows a failed Mission_status when the flag is set. abort_mission clears the index and raises
 * that same flag, so the failure panel appears on the next frame.
 */
using UnityEngine;

public class mission_control : MonoBehaviour {

	public GameObject mission_sta;
	public Save_score saves;
	public bool mission_active;
	/// <summary>
	/// This is a copy of saves.current_mission, taken in reset_missions, and Update reads it to
	/// treat the tutorial as a special case.
	/// </summary>
	public int current_mission;
	public GameObject missions_list;
	public GameObject missions_markers;
	public GameObject prop_markers;
	public GameObject tutorial_mission;
	public GameObject mission1_1;
	public GameObject mission1_2;
	public GameObject mission1_3;
	public GameObject mission1_4;
	public GameObject mission1_5;
	public GameObject mission2_1;
	public GameObject mission2_2;
	public GameObject mission2_3;
	public GameObject mission2_4;
	public GameObject mission2_5;
	public GameObject mission3_1;
	public GameObject mission3_2;
	public GameObject mission3_3;
	public GameObject mission4_1;
	public GameObject mission4_2;
	public GameObject mission4_3;
	public GameObject mission4_4;
	public GameObject mission4_5;
	public GameObject abort_btn;
	public Branding_Manager BM;

	void Start () {
		reset_missions();
	}

	public void reset_missions()
	{
		// Health and armor are restored on every reload, including after a win, a death or an
		// abort.
		saves.Health = 100;
		saves.Armor = 0;
		// All mission objects are switched off first, so at most one is left active by the checks
		// below.
		deactivate_mission();
		current_mission = saves.current_mission;
		// This needs a scene object named "Player" with a Damage_indicator; emune is cleared here
		// and set again only for the tutorial.
		Damage_indicator Di = GameObject.Find("Player").GetComponent<Damage_indicator>();
		Di.emune = false;

		// An index above 19 or below 0 matches no branch, so every mission object stays off while
		// mission_active keeps its earlier value.
		if(current_mission==0)
		{
			mission_active = false;
		}

		if (current_mission == 1) {
			tutorial_mission.SetActive (true);
			mission_active = true;
			Di.emune = true;
		} 
		if (current_mission == 2) {
			mission1_1.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 3) {
			mission1_2.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 4) {
			mission1_3.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 5) {
			mission1_4.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 6) {
			mission1_5.SetActive (true);
			mission_active = true;
		} 		
		if (current_mission == 7) {
			// For example, a saved index of 7 enables mission2_1 and marks a mission as running.
			mission2_1.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 8) {
			mission2_2.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 9) {
			mission2_3.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 10) {
			mission2_4.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 11) {
			mission2_5.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 12) {
			mission3_1.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 13) {
			mission3_2.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 14) {
			mission3_3.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 15) {
			mission4_1.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 16) {
			mission4_2.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 17) {
			mission4_3.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 18) {
			mission4_4.SetActive (true);
			mission_active = true;
		} 
		if (current_mission == 19) {
			mission4_5.SetActive (true);
			mission_active = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		// This runs every frame, so it overrides any other script that toggles these markers, the
		// list or the button.
		if(mission_active)
		{
			missions_markers.SetActive (false);
			prop_markers.SetActive (false);
			// The tutorial (index 1) hides the abort button, so it cannot be aborted from the
			// interface.
			if(current_mission == 1)
			{
				abort_btn.SetActive (false);
			}else{
				abort_btn.SetActive (true);
			}
			missions_list.SetActive (false);
		}else
		{
			missions_markers.SetActive (true);
			prop_markers.SetActive (true);
			abort_btn.SetActive (false);
			missions_list.SetActive (true);
		}

		// load mission when dead
		if (PlayerPrefs.GetInt ("player_dead") == 1) 
		{
			// The flag is kept in PlayerPrefs and reset to 0 here, so the failure panel opens once
			// per death or abort, with no money earned, and the progress is saved.
			BM = GameObject.Find("Game_Manager").GetComponent<Branding_Manager>();
			BM.call_applovin();
			PlayerPrefs.SetInt ("player_dead", 0);
			mission_sta.SetActive (true);
			mission_sta.GetComponent<Mission_status>().complete = false;
			mission_sta.GetComponent<Mission_status>().money_earned = 0;
			saves.save_progress();
		}
	}

	public void abort_mission() {
		// Setting the saved index to 0 before reset_missions leaves every mission object off.
		// Raising the flag afterwards makes the next Update show the failure panel.
		mission_active = false;
		saves.current_mission = 0;
		reset_missions();
		PlayerPrefs.SetInt ("player_dead", 1);
	}

	public void deactivate_mission() {
		tutorial_mission.SetActive(false);
		mission1_1.SetActive(false);
		mission1_2.SetActive(false);
		mission1_3.SetActive(false);
		mission1_4.SetActive(false);
		mission1_5.SetActive(false);
		mission2_1.SetActive(false);
		mission2_2.SetActive(false);
		mission2_3.SetActive(false);
		mission2_4.SetActive(false);
		mission2_5.SetActive(false);
		mission3_1.SetActive(false);
		mission3_2.SetActive(false);
		mission3_3.SetActive(false);
		mission4_1.SetActive(false);
		mission4_2.SetActive(false);
		mission4_3.SetActive(false);
		mission4_4.SetActive(false);
		mission4_5.SetActive(false);
	}
}
