// The start: plays level N (1 to 5, else 1) through the game's scripts and prints the outcome. Level does the host's
// part, Unity's in the game: it builds the level's scene and plays it by frames and physics messages.
using System;
using UnityEngine;
using UnityEngine.UI;

// Reads the level number from the first argument, where int.Parse throws on text that is not a
// number, then builds and plays that level and prints the game's statics and the components the
// run changed. Build must come before Play, because Play reads the objects Build stores in Level's
// fields, and Build also resets the statics, so the printout covers this run alone.
int no = args.Length > 0 ? int.Parse (args[0]) : 1;
Level l = new Level ();
l.Build (no);
l.Play ();
Console.WriteLine ($"""
	Level {no}: truck ramp {l.Truck.GetComponent<Animator> ().state}, PlayerNo {PlayerManager.PlayerNo}, RoboPark {HurdelDetection.RoboPark}
	Park slider: {l.Robot.GetComponent<HurdelDetection> ().ParkSlider.GetComponent<Slider> ().value}
	Truck drag: {l.Truck.GetComponent<Rigidbody> ().drag}, VehicleControl on: {l.Truck.GetComponent<VehicleControl> ().enabled}
	Player health: {HurdleDetectionBikeChase.health}
	Enemy active: {l.Enemy.activeSelf}; EnemyDead {BulletController.EnemyDead}, RoboDead {EnemyRobotScript.RoboDead}, RoboDeadAchivement {EnemyRobotScript.RoboDeadAchivement}
	Fail panel shown: {l.FailPanel.activeSelf}, win panel shown: {l.WinPanel.activeSelf}
	""");

public class Level {
	/// <summary>
	/// Set only by Build and null before it; Play, the printout and the tests reach the scene
	/// through these.
	/// </summary>
	public GameObject Cam, Controls, FailPanel, WinPanel, Truck, Spot, Robot, Robot2, Finish, Enemy, Police, Bullet;

	public void Build (int no)
	{
		// Find and FindWithTag return the first match in scene order, so without clearing they
		// could pick objects from an earlier build.
		GameObject.ClearScene ();
		// Stored before any component is added, since AddComponent runs Awake at once.
		PlayerPrefs.SetInt ("LevelNo", no);
		PlayerManager.PlayerNo = HurdelDetection.RoboPark = BulletController.EnemyDead = EnemyRobotScript.RoboDead = EnemyRobotScript.RoboDeadAchivement = 0;
		HurdleDetectionBikeChase.health = 100;
		GameObject levels = New ("Level's Objects");
		// Each of the five groups has Truck Parking as child 0, Path as child 1 and a
		// Finish-tagged Final Parking with a collider as child 2, so level 3's Truck Parking is
		// GetChild (2).GetChild (0) of the groups.
		for (int i = 1; i <= 5; i++) {
			GameObject level = New ("Level " + i, levels);
			New ("Truck Parking", level).AddComponent<MapMarker> ();
			New ("Path", level);
			New ("Final Parking", level, "Finish").AddComponent<BoxCollider> ();
		}
		Controls = New ("Controls");
		Cam = New ("Main Camera", null, "MainCamera");
		Cam.AddComponent<VehicleCamera> ();
		PlayerManager manager = Cam.AddComponent<PlayerManager> ();
		manager.RobotControl = New ("Robot Control", Controls);
		manager.CarControl = New ("Car Control", Controls, active: false);
		New ("GameController", null, "GameController").AddComponent<GamePlayUIController> ().Controls = Controls;
		GamePlayController game = New ("GameController2", null, "GameController2").AddComponent<GamePlayController> ();
		game.FailPanel = FailPanel = New ("Fail Panel", active: false);
		FailPanel.AddComponent<Text> ();
		game.WinPanel = WinPanel = New ("Win Panel", active: false);
		Truck = New ("Monster Truck", null, "MonsterTruck");
		Truck.AddComponent<Rigidbody> ();
		Truck.AddComponent<VehicleControl> ();
		Truck.AddComponent<BoxCollider> ();
		(Spot = New ("Robo Parking", Truck, "RoboParking")).AddComponent<BoxCollider> ();
		(Finish = New ("Finish", null, "Finish")).AddComponent<BoxCollider> ();

		HurdelDetection hd = (Robot = New ("Robot", null, "PlayerRobot")).AddComponent<HurdelDetection> ();
		hd.ConvrtText = New ("Convert Text", active: false);
		hd.TruckRamp = Truck.AddComponent<Animator> ();
		hd.MainCam = Cam;
		hd.Manager = manager;
		(hd.ParkSlider = New ("Park Slider", active: false)).AddComponent<Slider> ();
		hd.TransformButton = New ("Transform Button");
		(hd.SecondRobotParking = New ("Second Robo Parking", Truck, "RoboParking", false)).AddComponent<BoxCollider> ();
		HurdleDetectionBikeChase health = Robot.AddComponent<HurdleDetectionBikeChase> ();
		health.healthBar = New ("Health Bar").AddComponent<Image> ();
		health.spark = New ("Spark");
		// Cloned after the robot's scripts are wired, so the copy holds the same references, but
		// before the loop, so each robot gets its own Rigidbody, Animator, CharacterController and
		// Parking Image; the copy is named Robot(Clone).
		Robot2 = (GameObject)GameObject.Instantiate (Robot, new Vector3 (), Quaternion.identity);
		Robot2.SetActive (false);
		// A new Image starts full at 1, so each parking image is set to 0.
		foreach (GameObject robot in manager.Car = new[] { Robot, Robot2 }) {
			robot.AddComponent<Rigidbody> ();
			robot.AddComponent<Animator> ();
			robot.AddComponent<CharacterController> ();
			(robot.GetComponent<HurdelDetection> ().ParkingImage = New ("Parking Image", active: false).AddComponent<Image> ()).fillAmount = 0;
		}
		Police = New ("Police Car", active: false);
		Enemy = New ("Enemy Robot");
		// The robot stays at the origin, so the enemy starts 60 away; EnemyInRangeFiresOnceASecond
		// shows 20 is close enough to shoot and 60 is not.
		Enemy.transform.position = new Vector3 (0, 0, 60);
		New ("Blood", Enemy, active: false);
		Enemy.AddComponent<Animator> ();
		Enemy.AddComponent<MapMarker> ();
		Enemy.AddComponent<hoMove> ().waypoints = new[] { Robot.transform };
		EnemyRobotScript enemy = Enemy.AddComponent<EnemyRobotScript> ();
		enemy.isRobot = true;
		enemy.PlayerRobot = Robot;
		enemy.PoliceCar = Police;
		enemy.speed = 20;
		enemy.roboHealthbar = New ("Enemy Health Bar").AddComponent<Image> ();
		(enemy.Robobullet = Bullet = New ("Bullet", null, "Bullet")).AddComponent<Rigidbody> ();
		Bullet.AddComponent<BoxCollider> ();
		enemy.RoboFlash = New ("Flash", active: false);
		enemy.RobobulletSpawn = Enemy.transform;
	}

	public static GameObject New (string name, GameObject parent = null, string tag = "Untagged", bool active = true)
	{
		GameObject o = new GameObject (name) { tag = tag, activeSelf = active };
		o.transform.SetParent (parent?.transform);
		return o;
	}

	public void Run (float seconds)
	{
		// Each pass is one 0.1 s frame, so Run (0.1f) runs exactly one; sums of 0.1f drift, which
		// is why the tests wait a tenth past whole seconds, as in Run (2.1f).
		for (float t = 0; t < seconds; t += 0.1f)
			GameObject.RunFrame (0.1f);
	}

	/// <summary>
	/// The message carries the other object's BoxCollider, which is why the Truck, Spot and Finish
	/// each get one in Build.
	/// </summary>
	public void Send (GameObject to, string message, GameObject other) => to.SendMessage (message, other.GetComponent<BoxCollider> ());

	// Physics sends a stay each frame while the spot's collider is on.
	public void Board (GameObject robot, GameObject spot)
	{
		// At most 200 stays, 20 s of frames; boarding on level 1 takes 101, and the loop ends as
		// soon as the spot's collider is switched off.
		for (int i = 0; i < 200 && spot.GetComponent<BoxCollider> ().enabled; i++) {
			Send (robot, "OnTriggerStay", spot);
			Run (0.1f);
		}
	}

	public void Play ()
	{
		HurdelDetection hd = Robot.GetComponent<HurdelDetection> ();
		Run (4);
		Send (Robot, "OnTriggerEnter", Truck);
		Board (Robot, Spot);
		Run (3);
		// Robot2 starts inactive, so the second boarding happens only if the run so far has turned
		// it on, as it does on level 2.
		if (Robot2.activeSelf) {
			Board (Robot2, hd.SecondRobotParking);
			Run (3);
		}
		Send (Robot, "OnTriggerStay", Finish);
		if (hd.SecondRobotFinalParking.activeSelf)
			Send (Robot2, "OnTriggerStay", hd.SecondRobotFinalParking);
		Run (1);
		Robot.SendMessage ("OnCollisionEnter", new Collision (GameObject.Find ("Bullet(Clone)"), Robot.transform.position));
		// Three hits on the enemy, which EnemyDiesOnceFromBullets expects to kill it once; the
		// last four seconds let its death play out.
		for (int i = 0; i < 3; i++)
			Enemy.SendMessage ("OnCollisionEnter", new Collision (Bullet));
		Run (4);
	}
}
