using UnityEngine;

/// <summary>
/// Shows the next level's number while the level changes.
/// </summary>
public class ShowNextLevelNumberMain : MonoBehaviour
{
	string text;

	public static ShowNextLevelNumberMain Instance()
	{
		return (ShowNextLevelNumberMain)FindObjectOfType(typeof(ShowNextLevelNumberMain));
	}

	public void Show(int _from, int _to)
	{
		text = "Level " + _to;
	}

	void OnGUI()
	{
		if (text == null)
		{
			return;
		}
		GUI.color = Color.white;
		GUI.Label(new Rect(Screen.width * 0.5f - 50, Screen.height * 0.5f - 20, 100, 40), text);
	}
}
