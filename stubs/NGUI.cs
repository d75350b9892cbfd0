// Stand-in for NGUI's UILabel and TweenScale: the label keeps its text; the tween only counts its
// factor from 0 to 1 over its duration while enabled, and scales nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class TweenScale : MonoBehaviour
{
	public float duration = 1;
	public float factor;

	public void ResetToBeginning() { factor = 0; }
	public void Play() { enabled = true; }

	void Update() { factor = Mathf.Clamp01(factor + Time.deltaTime / duration); }
}
