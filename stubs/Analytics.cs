// Stand-in for the analytics plug-in: an event hit is logged through Debug.Log and sent nowhere.
using UnityEngine;

public class Analytics
{
	public static Analytics gua = new Analytics();

	public void sendEventHit(string eventCategory, string eventAction, string eventLabel, int eventValue)
	{
		Debug.Log("Analytics event: " + eventCategory + " / " + eventAction);
	}
}
