/*
 * A detonator that explodes when a projectile or a gesture-moved drop touches it, firing each of
 * its child guns; it can also rotate through a DetonatorMotor. Awake gathers the guns and starts
 * the motor. Start then replaces the "BG" child's mesh with a factory circle and passes its colour
 * to the guns as the projectile colour. Explode acts once until Reset: it shrinks the circle,
 * fires the guns, adds to LevelManager.detonatorsHit and turns off the trigger, and Reset reverses
 * this. DetonatorManager supplies the tween configs through SetTweenConfigs.
 */
using UnityEngine;

public class DetonatorMain : MonoBehaviour
{

public enum DetonatorState
{
  INIT,
  ROTATING,
  EXPLODING
}

/// <summary>
/// These settings reach the motor only when rotates is true.
/// </summary>
public float cycleDuration = 5;
public float rotationAngle = 360;
public DetonatorMotor.RototionType rotationType = DetonatorMotor.RototionType.CWCCW;

DetonatorState state;

Quaternion startRotation;

DetonatorMotor motor;
public bool rotates;
public float pause;
public float startDelay;

[SerializeField]
private Interpolate.EaseType easeType;

// The interpolation function.
private Interpolate.Function ease;

SphereCollider myCollider;

float colliderRadius;


Transform bg;

DetonatorGunMain[] guns;

tk2dSprite frontCircle;
Vector3 circleSpriteScale;

public tk2dSpriteCollectionData circleCollection;

int circleID;
int bluredCircleID;

Color myColor;

GoTweenConfig scaleDownConfig;
GoTweenConfig scaleUpConfig;

void Awake()
{
	InitGuns();
	// Runs in Awake, so rotates and the motor settings must already be set on the object.
	SetUpMotor();
	StartMotor();
	state = DetonatorState.ROTATING;
}

void Start()
{
	bg = transform.FindChild("BG");
	myColor = bg.gameObject.GetComponent<MeshRenderer>().material.color;

	myCollider = gameObject.GetComponent<SphereCollider>();
	// Half of BG's scale, read before BG is destroyed; Reset restores this radius.
	colliderRadius = bg.localScale.x * 0.5f;
	myCollider.radius = colliderRadius;

	SetUpSprites();

	foreach (DetonatorGunMain gun in guns)
	{
	  gun.SetProjectileColor(myColor);
	}

	// Destroyed only after its colour and scale have been read.
	Destroy(bg.gameObject);
}

void SetUpSprites()
{
	int scle = (int)bg.localScale.x;
			

	GameObject fc = new GameObject("detonatorFrontCircle");
	fc.transform.parent = transform.parent;


	fc = CircleFACTORY.Instance.GetCircle(scle, myColor, "frontCircle", CircleFACTORY.CircleType.PLAIN_WHITE);
	fc.transform.parent = transform.parent;
	fc.transform.position = new Vector3(transform.position.x, 0.15f, transform.position.z);
	frontCircle = fc.GetComponent<tk2dSprite>();
	circleSpriteScale = frontCircle.scale;

	// scale = halfTargetHeight / (Screen.height/2); a halfTargetHeight of 320 with a screen height
	// of 1280 gives 0.5.
	float scl = frontCircle.Collection.halfTargetHeight / (Screen.height * 0.5f);
	frontCircle.scale = new Vector3(scl, scl, scl);
	frontCircle.color = myColor;
	circleSpriteScale = frontCircle.scale;


	fc.GetComponent<MeshRenderer>().castShadows = false;
	fc.GetComponent<MeshRenderer>().receiveShadows = false;
}

/// <summary>
/// Builds "CircleWhite_" + (size + 2), with the size doubled first on retina; 16 on retina gives
/// "CircleWhite_34". When no sprite has that name, it logs an error and returns the first valid
/// definition.
/// </summary>
string GetCircleSpriteName(int scle)
{
	if (ScreenHelper.Instance.isRetina)
	{
		scle *= 2;
	}

	string result = "CircleWhite_" + (scle + 2);
	foreach (tk2dSpriteDefinition def in circleCollection.spriteDefinitions)
	{
	  if (def.name == result)
	  {
		return result;
	  }
	}

	Debug.LogError("Sprite of thie size " + scle + " does not exist in the sprite collection!");
	return circleCollection.FirstValidDefinition.name;
}

void SetUpMotor()
{
	if (!rotates)
	{
	  return;
	}

	// Adds the motor component only once.
	if (motor == null)
	{
	  motor = gameObject.AddComponent<DetonatorMotor>();
	}

	// Pick the ease type function.
	ease = Interpolate.Ease(easeType);

	startRotation = transform.localRotation;

	// The motor starts from the object's current y rotation.
	motor.SetUp(cycleDuration, pause, rotationAngle, startRotation.eulerAngles.y, ease, rotationType, startDelay);
}

void StartMotor()
{
	if (rotates)
	{
	  motor.StartMotor();
	}
	state = DetonatorState.ROTATING;
}

void InitGuns()
{
	guns = gameObject.GetComponentsInChildren<DetonatorGunMain>();
}

void OnTriggerEnter(Collider other)
{
	// Drops count only during a gesture move, while projectiles always count.
	if (other.tag == "Drop" && other.gameObject.GetComponent<DropMain>().dropState == DropMain.DropState.MovingGesture)
	{
	  Explode();
	}
	else if (other.tag == "Projectile")
	{
	  Explode();
	}
}

public void Explode()
{
	// The state guard makes further hits do nothing until Reset.
	if (state != DetonatorState.EXPLODING)
	{
	  state = DetonatorState.EXPLODING;

	  if (rotates)
	  {
		// Detaching stops the motor from writing the rotation, but its cycles keep running, so
		// re-attaching resumes at the motor's current angle.
		motor.AttachMotor(false);
	  }

	  Go.to(frontCircle, 0.15f, scaleDownConfig);
		
	  foreach (DetonatorGunMain gun in guns)
	  {
		gun.Fire();
	  }

      AudioManager.Instance.PlayDetonatorBurstSound(transform.position, 0.5f);
      AudioManager.Instance.PlayHitSound(transform.position, 0.85f);

		// The radius is set to zero and the collider is disabled; Reset restores both.
		myCollider.radius = 0;
	  myCollider.enabled = false;

	  LevelManager.detonatorsHit++;
	}
}

public void Reset()
{
	foreach (DetonatorGunMain gun in guns)
	{
	  gun.Reset();
	}

	Go.killAllTweensWithTarget(frontCircle);
	Go.to(frontCircle, 0.15f, scaleUpConfig);

	myCollider.radius = colliderRadius;
	myCollider.enabled = true;

	if (rotates)
	{
	  motor.AttachMotor(true);
	}

	state = DetonatorState.ROTATING;
}

/// <summary>
/// Returns true while any gun's projectile is still flying.
/// </summary>
public bool HasActiveProjectile()
{
	foreach (DetonatorGunMain gun in guns)
	{
	  if (gun.projectileActive)
	  {
		return true;
	  }
	}
	return false;
}

public void SetTweenConfigs(GoTweenConfig _scaleDownConfig, GoTweenConfig _scaleUpConfig, GoTweenConfig _gunFireConfig, GoTweenConfig _gunResetConfig)
{
	scaleDownConfig = _scaleDownConfig;
	scaleUpConfig = _scaleUpConfig;


	foreach (DetonatorGunMain gun in guns)
	{
	  gun.SetTweenConfigs(_gunFireConfig, _gunResetConfig);
	}
}
}
