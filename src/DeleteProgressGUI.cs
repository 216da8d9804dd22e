/*
 * A hidden panel that lasts across scene loads and can overwrite the saved "level" value or wipe
 * all PlayerPrefs. Update shows it after touches of five, then eight, then four fingers, or when T
 * is held. OnGUI then draws three buttons and a status label. isVisible is static and nothing here
 * sets it back to false.
 */
using UnityEngine;

public class DeleteProgressGUI : MonoBehaviour
{
    public string textToShow1; 
    Vector2 buttonSize;
    public static bool isVisible = false;

    /// <summary>
    /// The step reached in the touch sequence. Five touches set it to 1 at any time, eight touches
    /// move 1 to 2, and four touches at step 2 show the panel and return it to 0.
    /// </summary>
    int keyToUnlock;

    /// <summary>
    /// Counts presses and never resets, so every press after the third deletes again.
    /// </summary>
    int deleteAllPressCounter = 0; 

    void Start()
    {
        DontDestroyOnLoad(gameObject);

        keyToUnlock = 0;

        textToShow1 = "...";

        buttonSize = new Vector2(120, 40);
        // Screens wider than 1024 px get buttons twice the size.
        if (Screen.width > 1024)
        {
            buttonSize *= 2;
        }
    }

    void Update()
    {
        if (Input.touchCount == 5)
        {
            keyToUnlock = 1;
        }

        if (Input.touchCount == 8 && keyToUnlock == 1)
        {
            keyToUnlock++;
        }

        if (Input.touchCount == 4 && keyToUnlock == 2)
        {
            keyToUnlock = 0;

            if (!isVisible)
            {
                isVisible = true;
            }
        }

        if (Input.GetKey(KeyCode.T) && !isVisible)
        {
            isVisible = true;
        }
    }

    void OnGUI()
    {
        if (!isVisible)
        {
            return;
        }

        GUI.color = Color.black;
        if (GUI.Button(new Rect(buttonSize.x+10, 10, buttonSize.x, buttonSize.y), "Unlock 59"))
        {
            PlayerPrefs.SetInt("level", 58);
            PlayerPrefs.Save();
            textToShow1 = "58 Unlocked!";
        }

        if (GUI.Button(new Rect(buttonSize.x*2+40, 10, buttonSize.x, buttonSize.y), "Unlock 25"))
        {
            PlayerPrefs.SetInt("level", 25);
            PlayerPrefs.Save();
            textToShow1 = "25 Unlocked!";
        }

        if (GUI.Button(new Rect(buttonSize.x*3+60, 10, buttonSize.x, buttonSize.y), "DeleteAll (press 3x)"))
        {
            deleteAllPressCounter++;
            if (deleteAllPressCounter >= 3)
            {
                PlayerPrefs.DeleteAll();
                textToShow1 = "Progress deleted!";
            }
        }
        GUI.Label(new Rect(10, 200, 2000, 60), textToShow1);
    }
}
