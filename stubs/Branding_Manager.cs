// Stand-in for the ad manager: an interstitial is only logged as asked for; no ad is shown.
using UnityEngine;

public class Branding_Manager : MonoBehaviour
{
	public void call_applovin()
	{
		Debug.Log("Interstitial ad asked for");
	}
}
