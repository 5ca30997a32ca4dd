/*
 * An enemy faces and shoots whichever player form is active, the police car or the player robot,
 * and dies once its health image is empty. Each frame, Update picks the target from the isCar and
 * isRobot flags and measures the distance to it. Within 25 units it pauses hm, turns toward the
 * target and fires through ShootPlayer each time a one-second timer runs out; farther away it
 * resumes walking. Collisions with objects tagged "Bullet" drain the health bar, and the first
 * frame it reads empty runs the death sequence, increments shared counters and deactivates the
 * enemy three seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EnemyRobotScript : MonoBehaviour {
	public GameObject gpc;
	public MapMarker mp;
	/// <summary>
	/// Static, so it is shared by every enemy; each death adds one.
	/// </summary>
	public static int RoboDead = 0;
	public static int RoboDeadAchivement = 0;
	public GameObject PoliceCar;
	public GameObject PlayerRobot;
	public bool isCar;
	public bool isRobot;
	public float speed ;
	public Image roboHealthbar;

	hoMove hm;
	private Animator anim; 
	private bool isDead;
	float dist;

	public GameObject Robobullet;
	public GameObject RoboFlash;
	public Transform RobobulletSpawn;
	public Transform target;
	/// <summary>
	/// Counts down only while the target is in range, and ShootPlayer resets it to 1, so shots come
	/// about one second apart.
	/// </summary>
	float shootTime = 1f;

	// Use this for initialization
	void Start ()
	{
		mp = GetComponent<MapMarker>();

		hm = GetComponent<hoMove> ();
		anim = GetComponent<Animator> ();

		gpc = GameObject.FindGameObjectWithTag ("GameController");

		if (isCar) {
			transform.LookAt (PoliceCar.transform);
		}
		if (isRobot) {
			transform.LookAt (PlayerRobot.transform);
		}
	}

	void Update ()
	{
		Debug.Log("RoboDead ==== "+RoboDead);

		if (isCar) {
			dist = Vector3.Distance (PoliceCar.transform.position , transform.position);
			target = PoliceCar.transform;
		}
		if (isRobot) {
			dist = Vector3.Distance (PlayerRobot.transform.position , transform.position);
			target = PlayerRobot.transform;
		}

		// Image.fillAmount is clamped to 0..1, so three bullet hits empty the bar (1 → 0.65 → 0.30
		// → 0); isDead makes this block run only once.
		if (roboHealthbar.fillAmount <= 0 && !isDead) { 
			BulletController.EnemyDead++;//for level complete
			isDead = true;
			hm.Stop();
			anim.Play ("death");
			transform.GetChild(0).gameObject.SetActive(true);    //Blood  with bullet impact
			speed = 0f;
			mp.isActive = false;
			RoboDead++;//For Failure Condition
			RoboDeadAchivement++;//For Achievement Checking
			StartCoroutine (Wait ());
		}

		// A dead enemy in range still enters this branch, but ShootPlayer checks isDead and does
		// nothing.
		if (dist <= 25) {
			shootTime -= Time.deltaTime;
			hm.Pause ();
			transform.LookAt (target);
			if(shootTime <= 0)
			{
				ShootPlayer();
				RoboFlash.SetActive (false);
			}
		} else if (!isDead) {
			hm.Resume ();
			anim.Play ("walk");
		}

		// Checked after targeting, so a switch of form takes effect next frame; if both objects
		// are active the car wins because it is checked last.
		if (PlayerRobot.activeSelf) {
			isRobot = true;
			isCar = false;
		}
		if (PoliceCar.activeSelf) {
			isCar = true;
			isRobot = false;
		}
	}

	void ShootPlayer()
	{
		if (!isDead) {
			transform.LookAt (target);
			anim.Play ("shoot");

			GameObject Bullet = (GameObject)Instantiate (Robobullet, RobobulletSpawn.position, RobobulletSpawn.rotation);
			// Bullets reuse speed, which the death sequence sets to 0.
			Bullet.GetComponent<Rigidbody>().velocity = Bullet.transform.forward * speed;

			RoboFlash.SetActive (true);

			hm.Pause ();
			shootTime = 1f;
			Debug.Log ("IN SHOOT PALYER");
		}
	}

	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "Bullet") {
			roboHealthbar.fillAmount -= .35f;
		}
	}

	IEnumerator Wait()
	{
		yield return new WaitForSeconds (3f);
		gameObject.SetActive (false);
	}
}
