/*
 * Drives the player's car and robot around a transport truck, choosing each level's behaviour from
 * the LevelNo value stored in PlayerPrefs. Start finds the current level's objects under "Level's
 * Objects" and hides them. While the robot stays in a parking trigger, a fill image grows. When
 * the image is full, the robot is parented to the touched object and control and camera switch to
 * the truck. Then either the truck's final parking marker appears (levels 1 and 3) or, on levels
 * 2, 4 and 5, a second robot is set up first through PlayerManager. Entering "Finish" triggers
 * raises the static RoboPark count, which leads to WinWait. Hitting a "Passenger" leads to
 * failure.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HurdelDetection : MonoBehaviour {
	/// <summary>
	/// Static, so parks from every instance of this script add to one count.
	/// </summary>
	public static int RoboPark = 0;
	public GameObject ConvrtText;
	public Animator TruckRamp;
	public Image ParkingImage;
	public GameObject MainCam;
	public GameObject TruckParking;
	public GameObject ParkSlider;
	public GameObject TransformButton;
	public GameObject SecondRobotParking;
	public GameObject SecondRobotFinalParking;
	public PlayerManager Manager;
	/// <summary>
	/// Once blocks only the "PlayerRobot" half of the parking condition; the "RoboParking" half
	/// still fires after it is set.
	/// </summary>
	private bool Once;
	/// <summary>
	/// Makes the second-robot setup run only one time.
	/// </summary>
	private bool Twice;
	public int lvlNo;

	void Awake ()
	{
		lvlNo = PlayerPrefs.GetInt("LevelNo");
	}
	void Start () 
	{
		// Child lvlNo - 1 holds the current level's objects, so level 1 uses child 0. LevelNo must
		// be at least 1, because PlayerPrefs.GetInt returns 0 for a missing key and GetChild(-1)
		// fails.
		TruckParking = GameObject.Find("Level's Objects").transform.GetChild(lvlNo - 1).transform.GetChild(0).gameObject;
		SecondRobotFinalParking = GameObject.Find("Level's Objects").transform.GetChild(lvlNo - 1).transform.GetChild(2).gameObject;
		TruckParking.SetActive(false);
		SecondRobotFinalParking.SetActive (false);

		lvlNo = PlayerPrefs.GetInt("LevelNo");
		ParkSlider.GetComponent<Slider>().value = 0;
		// Three seconds after start, TruckKin gives the truck a huge drag that holds it in place
		// until ImageEffect restores it.
		StartCoroutine (TruckKin ());
	}
	void Update ()
	{
		Debug.Log ("RoboPark" + RoboPark);
		Debug.Log ("PlayerNo:" + PlayerManager.PlayerNo);
	}

	void OnCollisionEnter (Collision col)
	{
		if (col.collider.tag == "Passenger") {
			col.gameObject.GetComponent<Animator> ().Play ("death");
			StartCoroutine (FailWait ());
		}
	}

	void OnTriggerEnter(Collider Col)
	{
		// As the car, touching the truck shows the conversion text for three seconds; as the
		// robot, it opens the ramp and hides the text.
		if (Col.gameObject.tag == "MonsterTruck" && gameObject.tag == "PlayerCar") {
			ConvrtText.SetActive (true);
			StartCoroutine (WaitText ());
		}
		if (Col.gameObject.tag == "MonsterTruck" && gameObject.tag == "PlayerRobot") {
			TruckRamp.Play ("RampOpen");
			ConvrtText.SetActive (false);
		}
	}

	void OnTriggerStay(Collider Col)
	{
		if (Col.gameObject.tag == "RoboParking" || (Col.gameObject.tag == "PlayerRobot" && Once == false && gameObject.tag != "PlayerCar"))
		{
			Debug.Log("Trigger");

			TransformButton.SetActive(false);
			ParkingImage.gameObject.SetActive (true);
			// Grows by 0.01 on each physics step inside the trigger, about 100 steps from empty.
			// fillAmount is clamped to 1, so the exact comparison below is eventually met.
			ParkingImage.fillAmount += 0.01f;
		
			if(ParkingImage.fillAmount == 1)
			{
				// The collider is disabled right after, so PlayerNo goes up only once for each
				// parking object.
				if(Col.gameObject.GetComponent<BoxCollider>().enabled == true)
				{
					PlayerManager.PlayerNo ++;
				}
					Col.gameObject.GetComponent<BoxCollider>().enabled = false;

				if(lvlNo == 2 ||  lvlNo == 4 || lvlNo == 5 )
				{
					Manager.isCar = true;
				}
				else
				{
					Manager.isCar = false;
				}

				Debug.Log("Fill Amount==1");
				ParkingImage.gameObject.SetActive (false);
				GetComponent<Rigidbody> ().isKinematic = true;
				MainCam.GetComponent<PlayerManager> ().RobotControl.SetActive (false);
				MainCam.GetComponent<PlayerManager> ().CarControl.SetActive (true);
				MainCam.GetComponent<VehicleCamera> ().SetTarget (GameObject.FindWithTag ("MonsterTruck").transform);
				GetComponent<Animator> ().Play ("Idle");
				GetComponent<CharacterController> ().enabled = false;
				MainCam.GetComponent<VehicleCamera> ().distance = 14.99f;
				MainCam.GetComponent<VehicleCamera> ().height = 0.8f;
				// Parenting makes the robot move with the object it parked on.
				gameObject.transform.SetParent (Col.gameObject.transform);
				
				Col.gameObject.GetComponent<BoxCollider>().enabled = false;
				
				if(lvlNo == 1 || lvlNo == 3)
				{
					TruckParking.SetActive(true);
					TruckParking.GetComponent<MapMarker>().isActive = true;
					TruckRamp.Play ("RampClose");
					StartCoroutine (ImageEffect ());
				}
				
				
				if(lvlNo == 2 ||  lvlNo == 4 || lvlNo == 5 )
				{
					// First robot loaded (PlayerNo now 1): shows the second robot's parking spot
					// and moves the manager's target to Car[1]. It re-enables the transform
					// button, closes the ramp and disables the truck's VehicleControl.
					if (Twice == false && PlayerManager.PlayerNo == 1) {
						SecondRobotParking.SetActive (true);
						Manager.Target = Manager.Car [PlayerManager.PlayerNo];
						Manager.PlayerPos =	Manager.Car [PlayerManager.PlayerNo].transform.position;
						Manager.PlayerRotation = Manager.Car [PlayerManager.PlayerNo].transform.rotation;
						Manager.SetPostionCar ();
						TransformButton.SetActive (true);
						Twice = true;
						TruckRamp.Play ("RampClose");
						TruckRamp.gameObject.GetComponent<VehicleControl> ().enabled = false;
						Debug.Log ("PlayerNo:" + PlayerManager.PlayerNo);
					}
				}

				if(lvlNo == 2 ||  lvlNo == 4 || lvlNo == 5 )
				{
					// Second robot loaded (PlayerNo 2): the same finish as levels 1 and 3.
					if (PlayerManager.PlayerNo == 2) {
						TruckParking.SetActive(true);
						TruckParking.GetComponent<MapMarker>().isActive = true;
						TruckRamp.Play ("RampClose");
						StartCoroutine (ImageEffect ());
					}
				}
			}
			Once = true;
		}
		
		if (Col.gameObject.tag == "Finish")
		{
			Debug.Log ("RoboPark" + RoboPark);
			// Disabling the collider keeps one finish spot from counting twice.
			Col.gameObject.GetComponent<BoxCollider> ().enabled = false;
			GetComponent<Animator> ().Play ("Idle");
			// Example on level 2: the first Finish makes RoboPark 1, shows the second final spot,
			// lowers PlayerNo and repositions through SetPostionRobot. The second Finish makes it
			// 2 and starts the win.
			RoboPark ++;
			if(lvlNo == 1 || lvlNo == 3 )
			{
				if (RoboPark == 1) {
					ParkSlider.gameObject.SetActive (true);
					ParkSlider.GetComponent<Slider>().value += .1f;
					// The slider starts at 0 in Start, so adding 0.1 meets this test on the first
					// pass and the win is scheduled at once.
					if(ParkSlider.GetComponent<Slider>().value >= .1f)
					{
						StartCoroutine(WinWait());
					}
				}
			}


			if(lvlNo == 2 ||  lvlNo == 4 || lvlNo == 5 )
			{
				if(RoboPark == 1)
				{
					Debug.Log ("RoboPark" + RoboPark);
					Col.gameObject.GetComponent<BoxCollider>().enabled = false;
					SecondRobotFinalParking.SetActive(true);
					PlayerManager.PlayerNo --;
					Manager.SetPostionRobot();
				}
			}

			if(lvlNo == 2 ||  lvlNo == 4 || lvlNo == 5 )
			{
				if(RoboPark == 2)
				{
					Col.gameObject.GetComponent<BoxCollider>().enabled = false;
					Debug.Log ("RoboPark" + RoboPark);
					ParkSlider.gameObject.SetActive (true);
					ParkSlider.GetComponent<Slider>().value += .1f;
					if(ParkSlider.GetComponent<Slider>().value >= .1f)
					{
						StartCoroutine(WinWait());
					}
				}
			}
		}
	}

	void OnTriggerExit (Collider Col)
	{
		// Leaving the parking trigger resets the fill, so parking needs one unbroken stay.
		if (Col.gameObject.tag == "RoboParking"  && gameObject.tag == "PlayerRobot") {
			ParkingImage.gameObject.SetActive (false);
			ParkingImage.fillAmount = 0;
		}
	}

	IEnumerator FailWait()
	{
		yield return new WaitForSeconds(2f);
		GameObject.FindWithTag("GameController2").GetComponent<GamePlayController>().Failed("You Kill an innocent person");
		GameObject.FindWithTag("GameController").GetComponent<GamePlayUIController>().HideControls();
	}

	IEnumerator WinWait()
	{
		yield return new WaitForSeconds(2f);
		GameObject.FindWithTag("GameController2").GetComponent<GamePlayController>().Win();
		GameObject.FindWithTag("GameController").GetComponent<GamePlayUIController>().HideControls();
	}

	IEnumerator TruckKin()
	{
		yield return new WaitForSeconds (3f);
		GameObject.FindWithTag ("MonsterTruck").GetComponent<Rigidbody> ().drag = 100000;
	}

	IEnumerator WaitText()
	{
		yield return new WaitForSeconds (3f);
		ConvrtText.SetActive (false);
	}


	IEnumerator ImageEffect()
	{
		yield return new WaitForSeconds (2f);
		// Two seconds after loading, restores normal truck drag and re-enables its driving.
		GetComponent<Rigidbody> ().isKinematic = true;
		GameObject.FindWithTag ("MonsterTruck").GetComponent<Rigidbody> ().drag = .03f;
		GameObject.FindWithTag ("MonsterTruck").GetComponent<VehicleControl> ().enabled = true;
	}
}
