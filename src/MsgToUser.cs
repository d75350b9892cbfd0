/*
 * Shows a mission offer in the popup and keeps its trigger; accepting hides the popup and calls
 * that trigger's accepted, so Send_Mission must come first, while declining only hides it.
 */
using UnityEngine;

public class MsgToUser : MonoBehaviour {
	public UILabel label;
	public GameObject popup;
	public Mission_Trigger mission;

	public void Send_Mission(string description, Mission_Trigger trigger){
		label.text = description;
		popup.SetActive(true);
		mission = trigger;
	}

	public void deny_mission(){
		popup.SetActive(false);
	}

	// The popup's accept button.
	public void accept_mission(){
		popup.SetActive(false);
		mission.accepted();
	}
}
