/*
 * Shows a swipe hint, an arrow and a sliding hand, until the player draws a gesture. Start hides
 * the hint, waits 2.5 s, shows it, then polls MainGame.HasGesture every 0.2 s. A gesture hides the
 * hint; no gesture schedules ShowMe after 1 s.
 */
using UnityEngine;
using System.Collections;

public class ShowMovementMain : MonoBehaviour
{
public Transform swipeArow;
public Transform swipeHand;

private MainGame mGame;
private int lastDopCount;

private bool isShowing = true;

private IEnumerator Start()
{
	mGame = GameObject.Find("MainGameScripts").GetComponent<MainGame>();
	lastDopCount = mGame.dropCount;
	HideMe();

	yield return new WaitForSeconds(2.5f);
	
	ShowMe();
	
	while (true)
	{
		yield return new WaitForSeconds(0.2f);
		
		lastDopCount = mGame.dropCount;
		
		if (mGame.HasGesture())
		{
			if (isShowing) HideMe();
		}
		else
		{
			// isShowing is set at once, so the 1 s Invoke is scheduled only once per hide. ShowMe
			// checks HasGesture again because a gesture may arrive during the delay.
			if (!isShowing) Invoke("ShowMe", 1f);
			isShowing = true;
		}
	}
}

private void HideMe()
{
	swipeArow.animation.Play("hide_arrow");
	
	Go.to(swipeHand.GetComponent<tk2dSprite>(), 0.1f, new GoTweenConfig().colorProp("color", new Color(1f,0f,1f,0f)).setEaseType(GoEaseType.QuadOut).onComplete(twn => {
        swipeHand.parent.animation.Stop("HandSlideArc");
	swipeHand.renderer.enabled = false;
    }));
	
	isShowing = false;
}

private void ShowMe()
{
	if (mGame.HasGesture()) return;
	
	swipeArow.animation.Play("show_arrow");
	
	swipeHand.parent.animation.Rewind("HandSlideArc");
	swipeHand.parent.animation.Play("HandSlideArc");
	StartCoroutine("SetHandVisible");
	
	isShowing = true;
}

private IEnumerator SetHandVisible()
{
	// Waits one frame after restarting the slide animation before enabling the hand's renderer,
	// and skips enabling it if a gesture appeared in that frame.
	yield return null;
	if(!mGame.HasGesture())
		swipeHand.renderer.enabled = true;
}



public void HideAll()
{
	Go.to(swipeHand.GetComponent<tk2dSprite>(), 0.1f, new GoTweenConfig().colorProp("color", new Color(1f,0f,1f,0f)).setEaseType(GoEaseType.QuadOut).onComplete(twn => {
        	swipeHand.parent.animation.Stop("HandSlideArc");
		swipeHand.renderer.enabled = false;
    	}));
	
	Go.to(swipeArow.GetComponent<tk2dSprite>(), 0.1f, new GoTweenConfig().colorProp("color", new Color(1f,0f,1f,0f)).setEaseType(GoEaseType.QuadOut).onComplete(twn => {
        	swipeArow.renderer.enabled = false;
    	}));

}


}
