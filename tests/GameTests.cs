/*
 * Each test builds a level through the inherited Build, drives it with Run and Send, and asserts
 * on object state and the game's statics. Begin adds one frame so every behaviour's Start has run.
 * Crash adds a tagged kinematic obstacle and sends the robot a collision with two contact points,
 * Vector3.right first. The properties are short reads of the components the assertions check.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class: its tests run one at a time, each on a level built anew (scene and statics reset).
public class GameTests : Level {
	HurdelDetection Hd => Robot.GetComponent<HurdelDetection> ();
	PlayerManager Manager => Cam.GetComponent<PlayerManager> ();
	float Drag => Truck.GetComponent<Rigidbody> ().drag;
	float Park => Hd.ParkSlider.GetComponent<Slider> ().value;
	string Fail => FailPanel.GetComponent<Text> ().text;
	int Health => HurdleDetectionBikeChase.health;
	Transform Target => Enemy.GetComponent<EnemyRobotScript> ().target;
	float Bar => Robot.GetComponent<HurdleDetectionBikeChase> ().healthBar.fillAmount;
	string State (GameObject o) => o.GetComponent<Animator> ().state;
	void EnemyAt (float z) => Enemy.transform.position = new Vector3 (0, 0, z);

	void Begin (int no)
	{
		Build (no);
		Run (0.1f);
	}

	GameObject Crash (string tag)
	{
		GameObject o = New (tag, null, tag);
		o.AddComponent<BoxCollider> ();
		o.AddComponent<Animator> ();
		o.AddComponent<Rigidbody> ().isKinematic = true;
		Robot.SendMessage ("OnCollisionEnter", new Collision (o, Vector3.right, Vector3.forward));
		return o;
	}

	[Fact]
	public void LevelStart ()
	{
		Begin (3);
		Assert.Same (GameObject.Find ("Level's Objects").transform.GetChild (2).GetChild (0).gameObject, Hd.TruckParking);
		Assert.False (Hd.TruckParking.activeSelf || Hd.SecondRobotFinalParking.activeSelf);
		Run (3.1f);
		Assert.Equal (100000, Drag);
	}

	[Fact]
	public void RunningOverAPassenger ()
	{
		Begin (1);
		GameObject passenger = Crash ("Passenger");
		Run (2.1f);
		Assert.Equal (("death", "You Kill an innocent person", false), (State (passenger), Fail, Controls.activeSelf));
	}

	[Fact]
	public void ReachingTheTruck ()
	{
		Begin (1);
		Robot.tag = "PlayerCar";
		Send (Robot, "OnTriggerEnter", Truck);
		Assert.True (Hd.ConvrtText.activeSelf);
		Run (3.1f);
		Assert.False (Hd.ConvrtText.activeSelf);
		Robot.tag = "PlayerRobot";
		Send (Robot, "OnTriggerEnter", Truck);
		Assert.Equal ("RampOpen", State (Truck));
	}

	// Full only through the image's 0..1 limit, at the 101st stay; PlayerNo rises once.
	[Fact]
	public void BoardingOnLevel1 ()
	{
		Begin (1);
		for (int i = 0; i < 100; i++)
			Send (Robot, "OnTriggerStay", Spot);
		Assert.Equal (0, PlayerManager.PlayerNo);
		Send (Robot, "OnTriggerStay", Spot);
		Send (Robot, "OnTriggerStay", Spot);
		Assert.Equal ((1, "RampClose", Spot.transform, 14.99f), (PlayerManager.PlayerNo, State (Truck), Robot.transform.parent, Cam.GetComponent<VehicleCamera> ().distance));
		Assert.True (Robot.GetComponent<Rigidbody> ().isKinematic && Manager.CarControl.activeSelf && Hd.TruckParking.activeSelf);
		Run (2.1f);
		Assert.Equal (0.03f, Drag);
	}

	// The example's play: both robots board the truck and reach the finish.
	[Fact]
	public void OnLevel2TheRobotsHandOverAtTheTruckAndTheFinish ()
	{
		// No Begin here: Play runs its own frames from the fresh build.
		Build (2);
		Play ();
		Assert.True (Robot2.activeSelf && Hd.SecondRobotFinalParking.activeSelf && Manager.RobotControl.activeSelf && Truck.GetComponent<VehicleControl> ().enabled && WinPanel.activeSelf);
		Assert.Equal ((1, 2, 0.1f, 0.03f), (PlayerManager.PlayerNo, HurdelDetection.RoboPark, Park, Drag));
	}

	[Fact]
	public void SteppingOffTheParking ()
	{
		Begin (1);
		Send (Robot, "OnTriggerStay", Spot);
		Send (Robot, "OnTriggerExit", Spot);
		Assert.False (Hd.ParkingImage.gameObject.activeSelf || Hd.ParkingImage.fillAmount > 0);
	}

	[Fact]
	public void ReachingTheFinishOnLevel1 ()
	{
		Begin (1);
		Send (Robot, "OnTriggerStay", Finish);
		Run (2.1f);
		Assert.Equal (("Idle", 1, 0.1f, true), (State (Robot), HurdelDetection.RoboPark, Park, Hd.ParkSlider.activeSelf && WinPanel.activeSelf));
	}

	[Fact]
	public void HealthBar ()
	{
		Begin (1);
		// The bar follows health over 100 on the next frame: 40 gives 0.4.
		HurdleDetectionBikeChase.health = 40;
		Run (0.1f);
		Assert.Equal (0.4f, Bar);
	}

	[Fact]
	public void CrashCostsHealthAtMostOnceASecond ()
	{
		Begin (1);
		// Three crashes in the same second leave health at 95, a single cost of 5 from 100; after
		// 1.1 s the next Wall costs 5 again, giving 90.
		Crash ("Street");
		Crash ("Wall");
		// The spark copy is placed at the first contact point, Vector3.right.
		Assert.Equal (Vector3.right, GameObject.Find ("Spark(Clone)").transform.position);
		Crash ("Bullet");
		Assert.Equal ((95, 0.5f), (Health, Bar));
		Assert.False (Crash ("StreetLight").GetComponent<Rigidbody> ().isKinematic);
		Run (1.1f);
		Crash ("Wall");
		Assert.Equal (90, Health);
	}

	[Fact]
	public void WreckedAtHealth0 ()
	{
		Begin (1);
		// From 10 a Wall crash leaves 5 and no fail text; 1.1 s later a second crash reaches 0 and
		// the fail reason is set.
		HurdleDetectionBikeChase.health = 10;
		Crash ("Wall");
		Assert.Null (Fail);
		Run (1.1f);
		Crash ("Wall");
		Assert.Equal ("Robot's critically damaged!\n Start over by pressing the RESTART button", Fail);
	}

	[Fact]
	public void RefreshLiftsBy3 ()
	{
		Begin (1);
		Robot.GetComponent<HurdleDetectionBikeChase> ().OnRefreshBtn ();
		Assert.Equal (3, Robot.transform.position.y);
	}

	[Fact]
	public void EnemyTakesTheActiveTarget ()
	{
		Begin (1);
		// After one frame the enemy at z 60 faces the robot at the origin, as Transform.LookAt
		// would set it: half = atan2 (0, -60) / 2 = π/2, so y = 1, w ≈ 0 and forward.z = w² − y² =
		// −1.
		Assert.Equal (-1, Enemy.transform.forward.z, 3);
		Police.SetActive (true);
		Run (0.2f);
		Assert.Same (Police.transform, Target);
		Police.SetActive (false);
		Run (0.2f);
		Assert.Same (Robot.transform, Target);
	}

	[Fact]
	public void EnemyInRangeFiresOnceASecond ()
	{
		Begin (1);
		// At 20 units the enemy is in range: no shot after 0.5 s, then by 1.1 s a Bullet(Clone)
		// moving at forward × 20, the speed set in Build, while the enemy holds still and shoots.
		EnemyAt (20);
		Run (0.5f);
		Vector3 at = Enemy.transform.position;
		Assert.Null (GameObject.Find ("Bullet(Clone)"));
		Run (0.6f);
		Assert.Equal (Enemy.transform.forward * 20, GameObject.Find ("Bullet(Clone)").GetComponent<Rigidbody> ().velocity);
		Assert.Equal (("shoot", at), (State (Enemy), Enemy.transform.position));
		// Back at 60 it is out of range, so it walks and closes in on the robot.
		EnemyAt (60);
		Run (1);
		Assert.True (State (Enemy) == "walk" && Enemy.transform.position.z < 60);
	}

	[Fact]
	public void EnemyDiesOnceFromBullets ()
	{
		Begin (1);
		// Three hits, yet each counter ends at 1 and the map marker is off.
		for (int i = 0; i < 3; i++)
			Enemy.SendMessage ("OnCollisionEnter", new Collision (Bullet));
		Run (2);
		Assert.Equal ((1, 1, 1, "death", false), (BulletController.EnemyDead, EnemyRobotScript.RoboDead, EnemyRobotScript.RoboDeadAchivement, State (Enemy), Enemy.GetComponent<MapMarker> ().isActive));
		Assert.True (Enemy.transform.GetChild (0).gameObject.activeSelf);
		// Moved to 60 after its death, the enemy no longer walks, and 0.7 s later it is
		// deactivated.
		EnemyAt (60);
		Run (0.5f);
		Assert.Equal (60, Enemy.transform.position.z);
		Run (0.7f);
		Assert.False (Enemy.activeSelf);
	}
}
