/*
 * Finds every DetonatorMain under "LevelConstruction" at Start and builds tween configs for them
 * and their guns. It passes the same four config objects to all of them, and forwards Reset and
 * the active-projectile query to each detonator.
 */
using UnityEngine;

public class DetonatorManager : MonoBehaviour
{
	DetonatorMain[] detonators;

	GoTweenConfig scaleDownConfig;
	GoTweenConfig scaleUpConfig;

	GoTweenConfig gunFireConfig;
	GoTweenConfig gunResetConfig;

	void Start()
	{
		detonators = GameObject.Find("LevelConstruction").GetComponentsInChildren<DetonatorMain>();
		SetTweens();
	}

	public void SetTweens()
	{
		// scl = CAMERA_SIZE / (Screen.height/2); a size of 160 on a 640 px screen gives 0.5.
		float scl = ScreenHelper.Instance.CAMERA_SIZE / (Screen.height * 0.5f);
		Vector3 vecScale = new Vector3(scl, scl, scl);
		Vector3 vecScaleHigher = vecScale * 4;

		scaleDownConfig = new GoTweenConfig().vector3Prop("scale", Vector3.zero).setEaseType(GoEaseType.BackIn).setDelay(0.075f);
		scaleUpConfig = new GoTweenConfig().vector3Prop("scale", vecScale).setEaseType(GoEaseType.QuadOut);

		// A fired gun grows to four times that scale while fading to transparent white.
		gunFireConfig = new GoTweenConfig().vector3Prop("scale", vecScaleHigher).colorProp("color", new Color(1, 1, 1, 0)).setEaseType(GoEaseType.QuadOut);

		// Matches the starting scale that DetonatorGunMain.Start chooses, so a reset gun returns
		// to its first size.
		if (ScreenHelper.Instance.isIpad)
		{
			scl = ScreenHelper.Instance.gameSpaceUnit;
		}
		else
		{
			scl = 1;
		}
		gunResetConfig = new GoTweenConfig().vector3Prop("scale", new Vector3(scl, scl, scl)).setEaseType(GoEaseType.QuadOut);

		foreach (DetonatorMain main in detonators)
		{
			main.SetTweenConfigs(scaleDownConfig, scaleUpConfig, gunFireConfig, gunResetConfig);
		}
	}

	void Update()
	{
	}

	public void Reset()
	{
	  foreach (DetonatorMain main in detonators)
	  {
		main.Reset();
	  }
	}

	/// <summary>
	/// Returns false when there are no detonators or none has a projectile in flight.
	/// </summary>
	public bool HasActiveProjectile()
	{
	  foreach (DetonatorMain main in detonators)
	  {
		if (main.HasActiveProjectile())
		{
		  return true;
		}
	  }
	  return false;
	}
}
