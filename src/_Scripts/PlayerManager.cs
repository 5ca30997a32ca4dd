/*
 * Moves Target to the stored PlayerPos and PlayerRotation, activates it, shows either the car or
 * the robot controls and points the VehicleCamera on this object at it, so Target, both controls
 * and that camera must be set first.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {
	public static int PlayerNo = 0;
	public bool isCar;
	public GameObject RobotControl;
	public GameObject CarControl;
	public GameObject[] Car;
	public GameObject Target;
	public Vector3 PlayerPos;
	public Quaternion PlayerRotation;

	public void SetPostionCar ()
	{
		SetPostion (true);
	}

	public void SetPostionRobot ()
	{
		SetPostion (false);
	}

	void SetPostion (bool car)
	{
		Target.transform.position = PlayerPos;
		Target.transform.rotation = PlayerRotation;
		Target.SetActive (true);
		CarControl.SetActive (car);
		RobotControl.SetActive (!car);
		GetComponent<VehicleCamera> ().SetTarget (Target.transform);
	}
}
