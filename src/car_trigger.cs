using UnityEngine;

public class car_trigger : MonoBehaviour {

	public GameObject step_out;
	public float cam_distance;
	public float cam_height;

	// The player walking into the car's trigger chooses this car, and leaving it unchooses it.
	void OnTriggerEnter(Collider other)
	{
		choose(other, true);
	}

	void OnTriggerExit(Collider other)
	{
		choose(other, false);
	}

	void choose(Collider other, bool state)
	{
		if (other.transform.name == "Player")
		{
			GameObject.Find("Game_Manager").GetComponent<Game_Manager>().Car_Chosen(gameObject, step_out, state, cam_distance, cam_height);
		}
	}
}
