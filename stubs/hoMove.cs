// Stands in for hoMove, the Simple Waypoint System asset's path walker: walks its waypoints in a loop.
using System;
using UnityEngine;

public class hoMove : MonoBehaviour {
	public Transform[] waypoints;
	public float speed = 5;
	int next;
	bool paused, stopped;

	public void Stop () { stopped = true; }
	public void Pause () { paused = true; }
	public void Resume () { paused = false; }

	void Update ()
	{
		if (stopped || paused)
			return;
		Vector3 way = waypoints[next].position - transform.position;
		float part = Math.Min (1, speed * Time.deltaTime / way.magnitude);
		transform.position = transform.position + way * part;
		if (part == 1)
			next = (next + 1) % waypoints.Length;
	}
}
