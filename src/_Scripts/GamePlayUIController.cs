/*
 * HideControls switches off the whole Controls object.
 */
using UnityEngine;

public class GamePlayUIController : MonoBehaviour {
	public GameObject Controls;

	public void HideControls ()
	{
		Controls.SetActive (false);
	}
}
