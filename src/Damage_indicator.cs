using UnityEngine;

public class Damage_indicator : MonoBehaviour {
	// Only the Player's has one; its health and armor are then those of the save.
	public Save_score saves;
	public bool emune;
	private float own_health;
	private float own_armor;

	public float health {
		get { return saves ? saves.Health : own_health; }
		set { if (saves) { saves.Health = value; } else { own_health = value; } }
	}

	public float Armor {
		get { return saves ? saves.Armor : own_armor; }
		set { if (saves) { saves.Armor = value; } else { own_armor = value; } }
	}

	// Armor takes the damage first, health the rest.
	public void apply_damage(float damage){
		if (emune) {
			return;
		}
		if (Armor >= damage) {
			Armor -= damage;
		} else {
			health -= damage - Armor;
			Armor = 0;
		}
		if (health <= 0) {
			if (saves) {
				PlayerPrefs.SetInt("player_dead", 1);
			} else {
				gameObject.SetActive(false);
			}
		}
	}
}
