using UnityEngine;
using System.Collections;

public class timer_activiate : MonoBehaviour
{

    public GameObject rating;
    public float timer;
    public bool based_on_timer;


    // Use this for initialization
    void Start()
    {
        StartCoroutine(delay(timer));
    }


    /// <summary>
    /// Waits the given scaled seconds; a missing "rated" key reads as 0, meaning not rated.
    /// </summary>
    IEnumerator delay(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (PlayerPrefs.GetInt("rated") != 1) {
            rating.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
