/*
 * Plays a named clip on the sibling Animation and remembers it in current_ani.
 */
using UnityEngine;

public class Animation_Control : MonoBehaviour {
	public string current_ani;

	public void start_animation(string ani_name){
		GetComponent<Animation>().Play(ani_name);
		current_ani = ani_name;
	}
}
