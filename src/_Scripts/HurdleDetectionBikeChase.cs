/*
 * Tracks the robot's health during a chase and reacts to what it hits. Health is a static int
 * shared by every instance, and Update redraws healthBar from it each frame. A collision with
 * anything other than street, player or grass spawns a spark at every contact point, vibrates the
 * device and deals 5 damage through Hit, gated by the once flag. When health reaches zero, Hit
 * reports failure to the game controller.
 */
using UnityEngine;
using System.Collections;

public class HurdleDetectionBikeChase : MonoBehaviour {
	
	GameObject gc;
	GameObject mc;

	RaycastHit hit;
	Vector3 right;
	Vector3 down;

	public static int excavatorOnFire;

	public UnityEngine.UI.Image healthBar;

	public GameObject spark;

	int maxHealth = 100;
	/// <summary>
	/// Static, so every instance reads and changes the same value; it starts at 100.
	/// </summary>
	public static int health = 100;

	int truckNo;

	public AudioClip crashS;

	float timeInHours;
	float distanceTravelled;

	bool once;
	// Use this for initialization
	void Start () {
		mc = GameObject.FindGameObjectWithTag ("MainCamera");
		gc = GameObject.FindGameObjectWithTag ("GameController");
		
	}
	
	// Update is called once per frame
	void Update () {
				right = transform.TransformDirection (Vector3.right); 
				Debug.DrawRay (transform.position + transform.right, right, Color.red);
		// Example: health 85 gives fillAmount 0.85.
		healthBar.fillAmount = (float)health / (float)maxHealth;
		
	}
		
	public void OnCollisionEnter(Collision col)
	{
		Debug.Log ("OnEnter " + col.gameObject.name);

		if(col.gameObject.tag == "Bullet")
		{
			healthBar.fillAmount -= .5f;
		}
		if (col.gameObject.tag == "StreetLight") {
			col.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		}

		// Bullets and street lights also pass this filter, so they count as crashes too.
		if(col.gameObject.tag !="Street" && col.gameObject.tag !="Player" && col.gameObject.tag != "Grass" )
		{
			if(col.transform != transform && col.contacts.Length != 0)
			{
				for(int i = 0; i < col.contacts.Length;i++)
				{
					Instantiate(spark,col.contacts[i].point,Quaternion.identity);
					Handheld.Vibrate();
				}
			}
			// Hit clears once, then it is set true here, so further crashes deal no damage until a
			// WWait from a collision clears the flag a second later.
			if(!once)
			{
				Hit(5);
				once = true;
			}
			StartCoroutine(WWait());
		}


	}

	public void OnCollisionExit(Collision col)
	{
	}
	
	public void OnTriggerEnter (Collider col)
	{
	}

	IEnumerator Wait2()
	{
		yield return new WaitForSeconds(0.1f);
		gc.GetComponent<GamePlayController>().Failed("You're Drown!\n Start over by pressing the RESTART button");
	}

	IEnumerator WWait()
	{
		yield return new WaitForSeconds(1f);
		once = false;
	}

	public void OnRefreshBtn()
	{
		// Lifts the robot 3 units in place, for example from y 1.2 to 4.2.
		transform.position = new Vector3(transform.position.x,transform.position.y + 3,transform.position.z);
	}

	public void Hit(int damage)
	{
		health -= damage;
		once = false;
		
		// Example: from 100, the twentieth hit of 5 brings health to 0 and reports failure.
		if(health <= 0)
		{
			GameObject.FindWithTag("GameController2").GetComponent<GamePlayController>().Failed("Robot's critically damaged!\n Start over by pressing the RESTART button");
		}
	}
}
