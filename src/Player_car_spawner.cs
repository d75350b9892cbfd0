/*
 * Spawns the player's car at this spawner's position after destroying every "Police_Car1(Clone)"
 * to "Police_Car5(Clone)" in the scene. The car number comes from Save_score unless override_rules
 * is set, in which case the inspector value is used and spawning also happens on Start.
 */
using UnityEngine;

public class Player_car_spawner : MonoBehaviour {
	public GameObject car1;
	public GameObject car2;
	public GameObject car3;
	public GameObject car4;
	public GameObject car5;
	public int player_car;
	public Save_score saves;
	private GameObject temp_car;

	public GameObject cont;

	public bool regular_spawner;
	public bool override_rules;

	// Use this for initialization
	void Start () {
		if(override_rules){spawn_car();}

	}

	public void spawn_car(){
		for (int i=1;i<=5;i++){
		if(GameObject.Find("Police_Car"+i +"(Clone)")){Destroy (GameObject.Find("Police_Car"+i +"(Clone)"));}}
		// An empty GameObject is the fallback when the chosen car is not owned; it is destroyed at
		// the end of the method.
		GameObject no_car = new GameObject ();
		temp_car = no_car;
		if (!override_rules) {
			player_car=saves.current_car;
		}
		if(player_car ==1 && saves.car1){temp_car=car1;}
		if(player_car ==2 && saves.car2){temp_car=car2;}
		if(player_car ==3 && saves.car3){temp_car=car3;}
		if(player_car ==4 && saves.car4){temp_car=car4;}
		if(player_car ==5 && saves.car5){temp_car=car5;}
		// Car number 0 spawns nothing and leaves the Carspawned flag unchanged.
		if (player_car != 0) {
			PlayerPrefs.SetInt ("Carspawned", 1);
			Instantiate(temp_car, transform.position, transform.rotation);
				}		
		Destroy (no_car);
	}
	// Update is called once per frame
	void Update () {

	}

}
