/*
 * Only a static EnemyDead counter, reset by Level.Build and read by tests.
 */
using UnityEngine;

public class BulletController : MonoBehaviour {
	public static int EnemyDead = 0;
}
