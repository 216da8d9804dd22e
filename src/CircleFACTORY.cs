/*
 * Makes circle sprites from one sprite collection, which the first call builds and every later
 * call shares. GetCircle picks a white circle by whole size, or the spiral, then tints it and
 * scales it to one game-space unit per screen pixel.
 */
using UnityEngine;

/// <summary>
/// Makes the circle sprites of circles, obstacles, detonators and portals.
/// </summary>
public class CircleFACTORY : SingletonMB<CircleFACTORY>
{
	public enum CircleType
	{
		PLAIN_WHITE,
		SPIRAL
	}

	tk2dSpriteCollectionData circleCollection;

	public void Init()
	{
		if (circleCollection != null)
		{
			return;
		}

		// One white circle a size, "CircleWhite_" + (size + 2), and the spiral.
		circleCollection = new tk2dSpriteCollectionData();
		circleCollection.halfTargetHeight = ScreenHelper.Instance.CAMERA_SIZE;
		circleCollection.spriteDefinitions = new tk2dSpriteDefinition[483];
		// Slots 0 to 481 hold the white circles named 2 to 483; slot 482, the last of 483, is the
		// spiral.
		for (int size = 0; size < 482; size++)
		{
			circleCollection.spriteDefinitions[size] = new tk2dSpriteDefinition { name = "CircleWhite_" + (size + 2) };
		}
		circleCollection.spriteDefinitions[482] = new tk2dSpriteDefinition { name = "Spiral" };
	}

	public GameObject GetCircle(float _size, Color _color, string _name, CircleType _type)
	{
		Init();

		GameObject circle = new GameObject(_name);
		circle.AddComponent<MeshRenderer>();
		tk2dSprite sprite = circle.AddComponent<tk2dSprite>();
		sprite.Collection = circleCollection;
		// The size is truncated and 2 added: 37.8 asks for "CircleWhite_39". Only sizes below 482
		// name a circle in the collection.
		sprite.SetSprite(_type == CircleType.SPIRAL ? "Spiral" : "CircleWhite_" + ((int)_size + 2));
		sprite.color = _color;
		float unit = ScreenHelper.Instance.gameSpaceUnit;
		// gameSpaceUnit is 768 / Screen.height: 1 on a 768-high screen, 0.5 on a 1536-high one.
		sprite.scale = new Vector3(unit, unit, unit);
		return circle;
	}
}
