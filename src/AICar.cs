/*
 * Hides the detection arrow at Start and shows it only while focus_on_target(true) holds.
 */
using UnityEngine;

public class AICar : MonoBehaviour {
	public GameObject detection_arrow;

	void Start () {
		detection_arrow.SetActive(false);
	}

	public void focus_on_target(bool focus){
		detection_arrow.SetActive(focus);
	}
}
