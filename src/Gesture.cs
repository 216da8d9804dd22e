using UnityEngine;

/// <summary>
/// A drawn stroke: its world x/z points in the order drawn.
/// </summary>
public class Gesture
{
	public static float MIN_PORTAL_SIZE = 40f;

	public Vector2[] gVectors = new Vector2[64];
	public int vecCount;
	public float portalRadius;

	public void AddPoint(Vector2 _point)
	{
		if (vecCount == gVectors.Length)
		{
			System.Array.Resize(ref gVectors, vecCount * 2);
		}
		gVectors[vecCount] = _point;
		vecCount++;
	}

	/// <summary>
	/// The bounding box: its lower corner, or with _size its width and height.
	/// </summary>
	public Vector2 GetGestureSize(bool _size)
	{
		Vector2 min = gVectors[0];
		Vector2 max = gVectors[0];
		for (int i = 1; i < vecCount; i++)
		{
			min = Vector2.Min(min, gVectors[i]);
			max = Vector2.Max(max, gVectors[i]);
		}
		return _size ? max - min : min;
	}

	public Vector2 GetCenter()
	{
		return GetGestureSize(false) + GetGestureSize(true) * 0.5f;
	}

	/// <summary>
	/// A loop ends near where it began and is wide and high enough for a portal, whose radius it
	/// then sets.
	/// </summary>
	public bool IsClosedLoop()
	{
		Vector2 size = GetGestureSize(true);
		float gap = (gVectors[vecCount - 1] - gVectors[0]).magnitude;
		if (vecCount < 8 || Mathf.Min(size.x, size.y) < MIN_PORTAL_SIZE || gap > Mathf.Max(size.x, size.y) * 0.25f)
		{
			return false;
		}
		portalRadius = (size.x + size.y) * 0.25f;
		return true;
	}
}
