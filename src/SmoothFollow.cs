/*
 * Keeps the camera trailing a target: change_targets swaps the target and framing, and LateUpdate
 * eases toward the spot behind it and turns to face it.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance;
	public float height;
	public float damping;

	public void change_targets(Transform new_target, float new_distance, float new_height, float new_damping){
		target = new_target;
		distance = new_distance;
		height = new_height;
		damping = new_damping;
	}

	// Glides to distance behind and height above the target, then faces it.
	void LateUpdate () {
		if (!target) {
			return;
		}
		Vector3 wanted = target.position - target.forward * distance + Vector3.up * height;
		// The step is damping times deltaTime, clamped to 1: damping 5 at 60 fps closes about 8%
		// of the gap each frame.
		transform.position = Vector3.Lerp(transform.position, wanted, damping * Time.deltaTime);
		transform.LookAt(target);
	}
}
