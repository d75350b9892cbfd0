/*
 * Holds money, mission progress, the current car, the owned cars, health and armor; Awake loads
 * all but health and armor from PlayerPrefs, and save_progress writes the same keys back.
 */
using UnityEngine;

public class Save_score : MonoBehaviour {
	public int Money;
	public int current_mission;
	public int current_car;
	// Owned cars: set only by a purchase.
	public bool car1;
	public bool car2;
	public bool car3;
	public bool car4;
	public bool car5;
	public float Health;
	public float Armor;

	void Awake () {
		Money = PlayerPrefs.GetInt("Money");
		current_mission = PlayerPrefs.GetInt("current_mission");
		current_car = PlayerPrefs.GetInt("current_car");
		// A car counts as owned only when its stored value is exactly 1; a missing key reads 0, so
		// a fresh save owns none.
		car1 = PlayerPrefs.GetInt("car1") == 1;
		car2 = PlayerPrefs.GetInt("car2") == 1;
		car3 = PlayerPrefs.GetInt("car3") == 1;
		car4 = PlayerPrefs.GetInt("car4") == 1;
		car5 = PlayerPrefs.GetInt("car5") == 1;
	}

	public void save_progress () {
		PlayerPrefs.SetInt("Money", Money);
		PlayerPrefs.SetInt("current_mission", current_mission);
		PlayerPrefs.SetInt("current_car", current_car);
		PlayerPrefs.SetInt("car1", car1 ? 1 : 0);
		PlayerPrefs.SetInt("car2", car2 ? 1 : 0);
		PlayerPrefs.SetInt("car3", car3 ? 1 : 0);
		PlayerPrefs.SetInt("car4", car4 ? 1 : 0);
		PlayerPrefs.SetInt("car5", car5 ? 1 : 0);
	}
}
