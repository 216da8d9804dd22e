/*
 * One gun on a detonator. When the detonator explodes, it fires a single projectile from the pool
 * outward, and it restores itself on Reset. Start works out a fixed impulse from the gun's local
 * position and sizes its sprite for the device. Fire launches once until Reset, and the projectile
 * calls ProjectileDeadHandler back, so projectileActive shows whether it still flies. The owning
 * detonator supplies the tween configs and colours.
 */
using UnityEngine;

public class DetonatorGunMain : MonoBehaviour
{
	/// <summary>
	/// Static, so every gun shares it.
	/// </summary>
	public static float FORCE = 35f;

	Vector3 force;

	Vector3 gunPosition;

	DetonatorProjectileMain projectile;
	GameObject projectileGO;
	bool isFired;

	public bool projectileActive;

	Color myColor;
	Color projectileColor;

	tk2dSprite frontCircle;

	GoTweenConfig gunFireConfig;
	GoTweenConfig gunResetConfig;


	Vector3 vecScale;

	void Start()
	{
		isFired = false;
		projectileActive = false;

		gunPosition = transform.localPosition;

		// Points from the detonator centre to the gun in the xz plane, scaled to FORCE. For
		// example, local (3,0,4) gives (21,0,28). Fire turns it into world space through the
		// parent, so the detonator's rotation counts.
		force = new Vector3(transform.localPosition.x, 0, transform.localPosition.z).normalized * FORCE;

		frontCircle = transform.GetComponent<tk2dSprite>();

		float scl;
		if (ScreenHelper.Instance.isIpad)
		{
			if (ScreenHelper.Instance.isRetina)
			{
				frontCircle.SetSprite("CircleWhite_32");
			}
			else
			{
				frontCircle.SetSprite("CircleWhite_18");
			}
			scl = ScreenHelper.Instance.gameSpaceUnit;
		}
		else
		{
			if (ScreenHelper.Instance.isRetina)
			{
				frontCircle.SetSprite("CircleWhite_18");
			}
			else
			{
				frontCircle.SetSprite("CircleWhite_18");
			}
			scl = 1;
		}
		vecScale = new Vector3(scl, scl, scl);
		frontCircle.scale = vecScale;

		myColor = frontCircle.color;

	}

	public void Fire()
	{
		// isFired stops any repeat shot until Reset.
		if (!isFired)
		{
			isFired = true;
			projectileActive = true;
			projectileGO = PoolManager.Spawn("Projectile");
			projectile = projectileGO.GetComponent<DetonatorProjectileMain>();
			projectile.SetColor(projectileColor);

			projectile.Fire(this, transform.parent.TransformDirection(force));

			Go.to(frontCircle, 0.35f, gunFireConfig);
			
		}
	}

	public void Reset()
	{
	  isFired = false;
	  projectileActive = false;

	  Go.killAllTweensWithTarget(frontCircle);

	  // Only a projectile still held is handled here: Die resets it and notifies this gun, then
	  // the projectile goes back to the pool.
	  if (projectileGO != null)
	  {
		projectile.Die();
		PoolManager.Despawn(projectileGO);
		projectile = null;
		projectileGO = null;
		AudioManager.Instance.PlayProjectileDieSound(transform.position, 0.25f);
	  }

	  frontCircle.GetComponent<Renderer>().enabled = true;
	  Go.to(frontCircle, 0.15f, gunResetConfig);
	  // The colour is set at once while the scale tweens back.
	  frontCircle.color = myColor;

	}

	public void ProjectileDeadHandler()
	{
	  projectileActive = false;
	}

	public void SetTweenConfigs(GoTweenConfig _gunFireConfig, GoTweenConfig _gunResetConfig)
	{
	  gunFireConfig = _gunFireConfig;
	  gunResetConfig = _gunResetConfig;
	}

	void SetCircleInvisible(AbstractGoTween c)
	{
	  frontCircle.GetComponent<Renderer>().enabled = false;
	}

	public void SetColor(Color _clr)
	{
		myColor = _clr;
	}

	public void SetProjectileColor(Color _clr)
	{
		projectileColor = _clr;
	}
}
