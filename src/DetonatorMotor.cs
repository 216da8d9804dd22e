/*
 * Turns its object about y in timed, eased cycles, either back and forth or one way. StartMotor
 * runs the first cycle after startDelay. Each Motor run moves y from startAng by ±angle over
 * cycleDuration, then pauses and picks the next direction. RotateOnce starts the next run from the
 * rounded angle, so cycles repeat until StopMotor. AttachMotor only controls whether the rotation
 * is written, and the angle keeps moving while detached.
 */
using UnityEngine;

public class DetonatorMotor : MonoBehaviour
{
public enum RototionType
{
  CW = 0, //only clockwise
  CWCCW // rotate clockwise and counter clockwise
}

public enum RotationDirection
{
  CW = 0,
  CCW = 1
}

float cycleDuration;
float pause;
float angle;
float startDelay;

Quaternion motorRotation;

bool isAttached;
bool firstCycle;

Interpolate.Function ease;
RototionType rotationType;
RotationDirection currentDirection;

bool isTurning;

float startAng;

System.Collections.IEnumerator Motor()
{
	isTurning = true;

	if (firstCycle)
	{
	  firstCycle = false;
	  yield return new WaitForSeconds(startDelay);
	}

	float endAng;

	if (currentDirection == RotationDirection.CCW)
	{
	  endAng = startAng - angle;
	}
	else
	{
	  endAng = startAng + angle;
	}

	float elapsedTime = 0;

	while (elapsedTime < cycleDuration)
	{
	  elapsedTime += Time.deltaTime;

	  float t = elapsedTime / cycleDuration;
	  t = ease(0.0f, 1.0f, t, 1.0f);

	  // Keeps the current x and z rotation and changes only y.
	  motorRotation = Quaternion.Euler(transform.rotation.eulerAngles.x, Mathf.Lerp(startAng, endAng, t), transform.rotation.eulerAngles.z);

	  SetRotation();

	  // Each step waits for a physics step, while elapsed time adds Time.deltaTime.
	  yield return new WaitForFixedUpdate();
	}

	if (pause > 0)
	{
	  yield return new WaitForSeconds(pause);
	}

	isTurning = false;

	// With CW only, the direction returns to CW every cycle, so it keeps turning one way. For
	// example, 360° from 0 ends at 360, and the next cycle starts again from about 0 because
	// eulerAngles.y wraps.
	if (currentDirection == RotationDirection.CW && rotationType == RototionType.CWCCW)
	{
	  currentDirection = RotationDirection.CCW;
	}
	else
	{
	  currentDirection = RotationDirection.CW;
	}

	RotateOnce();
}

float smooth = 1.25f;
void RotateOnce()
{
	// Rounds eulerAngles.y, which lies between 0 and 360, to whole degrees.
	startAng = Mathf.RoundToInt(motorRotation.eulerAngles.y);
	StartCoroutine(Motor());
}

void SetRotation()
{
	if (isAttached)
	{
	  transform.rotation = motorRotation;
	}
}

public void StartMotor()
{
	isAttached = true;
	firstCycle = true;
	RotateOnce();
}

public void StopMotor()
{
	StopAllCoroutines();
}

public void AttachMotor(bool _attach)
{
	isAttached = _attach;
}

/// <summary>
/// Must run before StartMotor, since Motor calls ease.
/// </summary>
public void SetUp(float _duration, float _pause, float _angle, float _startAngle, Interpolate.Function _ease, RototionType _rotationType, float _startDelay)
{
	cycleDuration = _duration;
	pause = _pause;
	angle = _angle;
	ease = _ease;
	rotationType = _rotationType;
	currentDirection = RotationDirection.CW;
	startDelay = _startDelay;

	startAng = _startAngle;

	motorRotation = Quaternion.Euler(transform.rotation.eulerAngles.x, startAng, transform.rotation.eulerAngles.z);
}
}
