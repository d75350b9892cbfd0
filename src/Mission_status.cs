/*
 * Drives the end-of-mission panel, which hides itself on Start and is shown from elsewhere. While
 * active, each frame it sets the failure or completion visuals, shows the money label, saves
 * progress and hides the main GUI. Closing it pays out and clears the current mission on success,
 * or reloads the scene on failure.
 */
using UnityEngine;

public class Mission_status : MonoBehaviour {
	public GameObject Main_GUI;
	public Save_score saves;

	public int money_earned;
	public UILabel money;

	public GameObject comp_s;
	public GameObject failed_s;
	public bool complete;

	public GameObject rating;
	public TweenScale but;
	public GameObject controls;

	// Use this for initialization
	void Start () {
		gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (complete) {
			failed_s.SetActive(false);
		} else {
			comp_s.SetActive(false);
			failed_s.SetActive(true);
			rating.SetActive(false);
		}

		money.text = "Money Earned: " + money_earned;
		saves.save_progress ();
		if (gameObject.activeInHierarchy) {
			Main_GUI.SetActive(false);
		
		}
	}

	public void show_continue_btn(){
		// The continue button tween plays only while the rating popup is hidden;
		// close_rating_pop_up hides the popup first and then calls this.
		if (!rating.gameObject.activeInHierarchy) {
			but.ResetToBeginning();
			but.Play();		
		}

	}

	public void stop_continue_btn(){
		but.ResetToBeginning();
	}

	public void close_rating_pop_up(){
		comp_s.SetActive (true);
		rating.SetActive (false);
		show_continue_btn ();
	}

	public void close_this(){
		if (complete) {
			Analytics.gua.sendEventHit (("Mission " + saves.current_mission), "Completed", null, -1); 
			saves.Money=saves.Money+money_earned;
			saves.current_mission=0;
			Main_GUI.SetActive(true);
			gameObject.SetActive(false);

			rating.SetActive(false);
			// The popup appears once more than two missions have been played and "rated" is not 1,
			// e.g. Missions_played 3 with "rated" unset shows it.
			if(PlayerPrefs.GetInt("Missions_played")>2 && PlayerPrefs.GetInt("rated")!=1){
				rating.SetActive(true);
			}
		} else {
			Analytics.gua.sendEventHit (("Mission " + saves.current_mission), "Failed", null, -1); 
			Application.LoadLevel(Application.loadedLevel);
		}

	}

}
