/*
 * Shows the end panels; Failed needs a Text on FailPanel to hold its reason.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayController : MonoBehaviour {
	public GameObject FailPanel;
	public GameObject WinPanel;

	public void Failed (string reason)
	{
		FailPanel.GetComponent<Text> ().text = reason;
		FailPanel.SetActive (true);
	}

	public void Win ()
	{
		WinPanel.SetActive (true);
	}
}
