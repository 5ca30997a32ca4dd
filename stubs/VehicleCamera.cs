// Stands in for VehicleCamera, the vehicle physics asset's follow camera: stays behind its target.
using UnityEngine;

public class VehicleCamera : MonoBehaviour {
	public Transform target;
	public float distance;
	public float height;

	public void SetTarget (Transform t) { target = t; }

	void Update ()
	{
		if (target != null)
			transform.position = target.position - target.forward * distance + new Vector3 (0, height, 0);
	}
}
