using UnityEngine;

/// <summary>
/// The plane in front of the level that fades in and out at a change of level.
/// </summary>
public class FrontPlaneMain : MonoBehaviour
{
	public static FrontPlaneMain Instance()
	{
		return (FrontPlaneMain)FindObjectOfType(typeof(FrontPlaneMain));
	}

	public void Hide(float _duration, float _delay)
	{
		Fade(0, _duration, _delay);
	}

	public void Show(float _duration, float _delay)
	{
		Fade(1, _duration, _delay);
	}

	void Fade(float _alpha, float _duration, float _delay)
	{
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		Go.killAllTweensWithTarget(sprite);
		Go.to(sprite, _duration, new GoTweenConfig()
			.colorProp("color", new Color(sprite.color.r, sprite.color.g, sprite.color.b, _alpha))
			.setDelay(_delay)
			);
	}
}
