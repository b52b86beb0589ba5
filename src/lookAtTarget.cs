/*
 * Turns this object toward Target after each frame's updates, falling back to the object tagged
 * MainCamera.
 */
using UnityEngine;

public class lookAtTarget : MonoBehaviour
{
	public Transform Target;
	public bool invert = false;
	public bool smooth = true;
	public float damping = 6.0f;
	void Start () {
		if (Target == null) {
			Target = GameObject.FindGameObjectWithTag ("MainCamera").transform;
		}
	}
	void LateUpdate()
	{
		if (Target != null) {
			if (smooth) {
				Vector3 V =Target.position - transform.position;
				// Zeroing y limits the smooth turn to the vertical axis. In smooth mode, invert is
				// ignored.
				V.y=0;
				Quaternion lookRotation = Quaternion.LookRotation (V);
				transform.rotation = Quaternion.Slerp (transform.rotation, lookRotation, Time.deltaTime * damping);
			} else if (!invert)
				transform.LookAt (Target);
			else {
				// Reflecting the target through this position makes the object face directly away
				// from it.
				transform.LookAt (2 * transform.position - Target.position);
			}
		}
	}
}
