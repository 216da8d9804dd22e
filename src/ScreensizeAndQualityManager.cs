/*
 * Sets anti-aliasing at startup: off above 250 dpi or when dpi is unknown (0), otherwise 2x.
 */
using UnityEngine;

public class ScreensizeAndQualityManager : MonoBehaviour
{	
	void Start () 
	{
        float dpi = Screen.dpi;

		if(dpi > 250f || dpi == 0f)			// high resolution, anti-aliasing looks crappy
		{
            QualitySettings.antiAliasing = 0;		
        }
		else
		{
			QualitySettings.antiAliasing = 2;		
        }
	}
}
