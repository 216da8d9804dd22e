using UnityEngine;

/// <summary>
/// The screen shown when the last level is solved.
/// </summary>
public class LastLevelMain : MonoBehaviour
{
	public void Show()
	{
		GetComponent<Renderer>().enabled = true;
		Debug.Log("All levels solved!");
	}
}
