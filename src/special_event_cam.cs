/*
 * start_special only activates the object it sits on.
 */
using UnityEngine;

public class special_event_cam : MonoBehaviour {

	public void start_special(){
		gameObject.SetActive(true);
	}
}
