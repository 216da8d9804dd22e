using UnityEngine;

/// <summary>
/// The pooled drop: it follows the finger while the stroke is drawn, then replays the stroke's
/// movement again and again from wherever it stands, or becomes a portal when the stroke is a loop.
/// </summary>
public class DropMain : MonoBehaviour
{
	public enum DropState
	{
		Dead,
		ReceivingGesture,
		MovingGesture
	}

	public static bool TRACKING = false;

	public DropState dropState;
	public bool isPortal;
	public Gesture gesture;
	public Transform drop;

	public event System.Action ObstacleHitEvent;
	public event System.Action<DropMain> BecamePortalEvent;
	public event System.Action<PortalMain, DropMain> PortalEnterEvent;
	public event System.Action GestureOffscreenEvent;

	TKTouch touch;
	int step;
	bool exitingPortal;
	Vector3 exitPosition;

	void Awake()
	{
		drop = transform;
	}

	public void Restart(TKTouch _touch)
	{
		// A reused drop keeps no listener of the stroke it drew before.
		ObstacleHitEvent = null;
		BecamePortalEvent = null;
		PortalEnterEvent = null;
		GestureOffscreenEvent = null;

		touch = _touch;
		isPortal = false;
		exitingPortal = false;
		gesture = new Gesture();
		dropState = DropState.ReceivingGesture;

		// The drop is spawned a frame after the finger went down, where the stroke began.
		gesture.AddPoint(GesturePoint(touch.startPosition));
		FollowTouch();
	}

	Vector2 GesturePoint(Vector2 _screenPosition)
	{
		Vector3 point = Camera.main.ScreenPointToRay(_screenPosition).origin;
		return new Vector2(point.x, point.z);
	}

	void FollowTouch()
	{
		Vector2 point = GesturePoint(touch.position);
		if ((point - gesture.gVectors[gesture.vecCount - 1]).magnitude > 0)
		{
			gesture.AddPoint(point);
		}
		transform.position = new Vector3(point.x, transform.position.y, point.y);
	}

	void Update()
	{
		if (dropState == DropState.ReceivingGesture && !isPortal)
		{
			FollowTouch();
		}
		else if (dropState == DropState.MovingGesture)
		{
			// Steps 1 .. vecCount-1, then again from the first, from where the drop stands.
			step = step % (gesture.vecCount - 1) + 1;
			Vector2 move = gesture.gVectors[step] - gesture.gVectors[step - 1];
			transform.position = transform.position + new Vector3(move.x, 0, move.y);

			if (!ScreenHelper.Instance.IsOnScreen(transform.position))
			{
				if (GestureOffscreenEvent != null)
				{
					GestureOffscreenEvent();
				}
				Die();
			}
		}
	}

	public void GestureReceived()
	{
		PerfectRunTracker.Instance.SubmitGesture();
		if (TRACKING)
		{
			GestureTrackerMain.AddGesture(gesture);
		}

		// A touch that did not move has nothing to replay.
		if (gesture.vecCount < 2)
		{
			Die();
			return;
		}

		if (gesture.IsClosedLoop())
		{
			isPortal = true;
			if (BecamePortalEvent != null)
			{
				BecamePortalEvent(this);
			}
			return;
		}

		SnapMatrix.Instance.AlignGesture(gesture, new Vector2(drop.position.x, drop.position.z));
		step = 0;
		dropState = DropState.MovingGesture;
	}

	void OnTriggerEnter(Collider _other)
	{
		if (dropState != DropState.MovingGesture)
		{
			return;
		}

		if (_other.tag == "Obstacle")
		{
			if (ObstacleHitEvent != null)
			{
				ObstacleHitEvent();
			}
			Die();
		}
		else if (_other.tag == "Portal")
		{
			// The portal it has just come out of is not entered again.
			if (exitingPortal && _other.transform.position == exitPosition)
			{
				exitingPortal = false;
				return;
			}
			if (PortalEnterEvent != null)
			{
				PortalEnterEvent(_other.GetComponent<PortalMain>(), this);
			}
		}
	}

	public void ExitPortal(Vector3 _position)
	{
		exitPosition = _position;
		exitingPortal = true;
		transform.position = new Vector3(_position.x, transform.position.y, _position.z);
		Debug.Log("Drop leaves the portal at " + _position);
	}

	public void DetachFromCurrent()
	{
		Die();
	}

	public void Die()
	{
		dropState = DropState.Dead;
		PoolManager.Despawn(gameObject);
	}
}
