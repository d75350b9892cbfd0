/*
 * Shows a checkpoint text on its label and clears it when finished.
 */
using UnityEngine;

public class Tutorial_script : MonoBehaviour {
	public UILabel label;

	public void Send_Mission(string text, Mission_Trigger trigger){
		label.text = text;
	}

	public void finished(){
		label.text = "";
	}
}
