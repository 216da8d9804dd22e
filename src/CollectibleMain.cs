/*
 * Turns a placed sphere into a collectible that is drawn with two circle sprites from the factory:
 * a front disc and a background ring. It counts itself as collected when a projectile or a
 * gesture-moved drop touches it. Awake keeps the mesh colour and the collider radius, then removes
 * the mesh. Start waits for the camera and the factory, builds the sprites and runs Show to fade
 * them in. HandleCollected is the way into the collected state, from the trigger or from
 * CollectManually; it raises the shared LevelManager counter and plays a burst that is larger for
 * the last collectible. Reset and Show undo it, while Hide and EnableCollider only change the
 * trigger radius.
 */
using UnityEngine;

public class CollectibleMain : MonoBehaviour
{
	/// <summary>
	/// Guards against counting twice; HandleCollected sets it and Show clears it.
	/// </summary>
	bool collected;

	tk2dSprite bgCircle;
	tk2dSprite frontCircle;
	/// <summary>
	/// The scale the front sprite came from the factory with; Show starts the sprite at twice this
	/// and tweens it back.
	/// </summary>
	Vector3 circleSpriteScale;

	SphereCollider myCollider;
	/// <summary>
	/// The radius read in Awake, which EnableCollider(true) restores after Hide has shrunk the
	/// trigger to zero.
	/// </summary>
	float colliderRadius;

	/// <summary>
	/// bgScaleDown is the ring's scale when collection starts, and bgScaleUp, four times that, is
	/// the scale it grows to.
	/// </summary>
	float bgScaleDown;
	float bgScaleUp;

    Color myColor;
    Color ringColor;
    Color bgColor;

	void Awake()
	{
		// The colour is read before the renderer is destroyed, and it later tints both sprites.
		myColor = gameObject.GetComponent<MeshRenderer>().material.color;
		Destroy(gameObject.GetComponent<MeshRenderer>());
		Destroy(gameObject.GetComponent<MeshFilter>());

		myCollider = gameObject.GetComponent<SphereCollider>();
		// A trigger lets OnTriggerEnter fire while drops and projectiles pass through.
		myCollider.isTrigger = true;
		colliderRadius = myCollider.radius;

		collected = false;
	}

	System.Collections.IEnumerator Start()
	{
		gameObject.collider.enabled = true;

		gameObject.SetActiveRecursively(true);

		// Need to call this for correct camera ortho size!
		float Dummy = ScreenHelper.Instance.cameraSize;

		// Init factory
		CircleFACTORY.Instance.Init();

		// The short wait and the end-of-frame yield run before the sprites are sized from
		// ScreenHelper and the factory.
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForEndOfFrame();

		SetUpSprites();

		// Started by name, as Reset does too.
		StartCoroutine("Show");
	}

	void SetUpSprites()
	{
		GameObject fc = CircleFACTORY.Instance.GetCircle(transform.localScale.x, myColor, "frontCircle", CircleFACTORY.CircleType.PLAIN_WHITE);
		fc.transform.parent = transform.parent;
		fc.transform.position = new Vector3(transform.position.x, 2.25f, transform.position.z);
		frontCircle = fc.GetComponent<tk2dSprite>();
		circleSpriteScale = frontCircle.scale;

		GameObject bg;
		if (ScreenHelper.Instance.isIpad)
		{
			// && binds tighter than ||, so this reads (retina and scale > 70) or scale > 150. At
			// scale 100 without retina it uses the 240 circle and bgScaleDown = 100/240 + 0.25 ≈
			// 0.667. On retina it uses the 480 circle, giving 100/420 + 0.25 ≈ 0.488, which is
			// then halved to ≈ 0.244.
			if (ScreenHelper.Instance.isRetina && transform.localScale.x > 70 || transform.localScale.x > 150)
			{
				bg = CircleFACTORY.Instance.GetCircle(480, myColor, "bgCircle", CircleFACTORY.CircleType.PLAIN_WHITE);
				bgScaleDown = ((transform.localScale.x / 420) + 0.25f);
			}
			else
			{
				bg = CircleFACTORY.Instance.GetCircle(240, myColor, "bgCircle", CircleFACTORY.CircleType.PLAIN_WHITE);
				bgScaleDown = ((transform.localScale.x / 240) + 0.25f);
			}
			if (ScreenHelper.Instance.isRetina)
			{
				bgScaleDown *= 0.5f;
			}
		}
		else
		{
			bg = CircleFACTORY.Instance.GetCircle((int)(transform.localScale.x * 2), myColor, "bgCircle", CircleFACTORY.CircleType.PLAIN_WHITE);
			// Off iPad the circle is twice the collectible's size, and the formula reduces to
			// gameSpaceUnit/2 + 0.25 whatever the size; a unit of 1 gives 0.75.
			bgScaleDown = (transform.localScale.x / (transform.localScale.x * 2 / ScreenHelper.Instance.gameSpaceUnit) + 0.25f);
		}

		if (LevelDATA.currentLevel == 0)
		{
			bg.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
		}
		else
		{
			bg.transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
		}
		bgCircle = bg.GetComponent<tk2dSprite>();

		// For example, a bgScaleDown of 0.75 gives a bgScaleUp of 3.
		bgScaleUp = bgScaleDown * 4;

		// Each channel is 0.1 brighter than myColor, and alpha is left at 1.
		bgColor = new Color(myColor.r + 0.1f, myColor.g+0.1f, myColor.b+0.1f);
		bgCircle.color = bgColor;
	}

	void OnTriggerEnter(Collider other)
	{
	  if (collected)
	  {
		return;
	  }

	  switch (other.gameObject.tag)
	  {
		case "Projectile": 
		  
		  HandleCollected();

		break;
		case "Drop": 

		  DropMain drop = other.gameObject.GetComponent<DropMain>();
		  // A drop counts only while it is being moved by a gesture and is not a portal.
		  if (drop.dropState == DropMain.DropState.MovingGesture && !drop.isPortal)
		  {

			HandleCollected();
		  }

		break;

		default: Debug.Log("Hit by unknown game object!"); break;
	  }
	}

	void HandleCollected()
	{
	  if (collected)
	  {
		return;
	  }

	  gameObject.collider.enabled = false;
	  // This static counter is compared with LevelManager.collectiblesCount to find the last
	  // collectible.
	  LevelManager.collectiblesCollected++;

	  collected = true;

	  float brighnesMulti = 1.2f;
	  float brightAdd = -0.1f;
	  // Each channel becomes c*1.2 − 0.1, so 0.5 stays 0.5 and 0.8 becomes 0.86.
	  frontCircle.color = new Color((frontCircle.color.r * brighnesMulti) + brightAdd, (frontCircle.color.g * brighnesMulti) + brightAdd, (frontCircle.color.b * brighnesMulti) + brightAdd);

	  // After 0.05 s the disc shrinks to zero and fades out over 0.035 s.
	  Go.to(frontCircle, 0.035f, new GoTweenConfig().vector3Prop("scale", Vector3.zero)
		.colorProp("color", new Color(frontCircle.color.r, frontCircle.color.g, frontCircle.color.b,0))
		.setEaseType(GoEaseType.QuintIn)
		.setDelay(0.05f)
		);

	  CollectedBgAnimation();

	  // Only collectibles other than the last play the hit sound.
	  if (LevelManager.collectiblesCount != LevelManager.collectiblesCollected)
	  {
	      AudioManager.Instance.PlayHitSound(transform.position, 0.85f);
	  }

	}

	void CollectedBgAnimation()
	{
		// Stops any ring tween still running so that it does not fight the new one.
		Go.killAllTweensWithTarget(bgCircle);
		bgCircle.scale = new Vector3(bgScaleDown,bgScaleDown,bgScaleDown);
		bgCircle.GetComponent<Renderer>().enabled = true;
		bgCircle.color = ringColor;

		float scale = bgScaleUp;
		float dur = 1.0f;

		//bg scale
		bgCircle.color = new Color(bgColor.r, bgColor.g, bgColor.b, 0.25f);
		// The last collectible grows the ring six times further, to 24× bgScaleDown, over 2 s at
		// half opacity.
		if (LevelManager.collectiblesCount == LevelManager.collectiblesCollected)
		{
			scale *= 6;
			dur = 2.0f;
			bgCircle.color = new Color(bgColor.r, bgColor.g, bgColor.b, 0.5f);
		}

		Go.to(bgCircle, dur, new GoTweenConfig()
			   .vector3Prop("scale", new Vector3(scale, scale, scale))
			   .setEaseType(GoEaseType.QuadIn)
			   );
		// The ring fades out over the same time, and its renderer is turned off at the end.
		Go.to(bgCircle, dur, new GoTweenConfig()
				.colorProp("color", new Color(bgCircle.color.r, bgCircle.color.g, bgCircle.color.b, 0))
				.setEaseType(GoEaseType.ExpoOut)
				.onComplete(c => { bgCircle.GetComponent<Renderer>().enabled = false; }) 
		   );
	}

	public void CollectManually()
	{
		HandleCollected();
	}

	public void SetUp(Vector3 _pos)
	{
	  gameObject.transform.position = _pos;
	}

	public void Reset()
	{
	  gameObject.SetActive(true);

	  // Show runs only for a collectible that was collected; an uncollected one keeps its current
	  // look.
	  if (collected)
	  {
		StartCoroutine("Show");
	  }
	  gameObject.collider.enabled = true;
	}

	System.Collections.IEnumerator Show()
	{
	  // Cleared before the yield, so the object can be collected again at once.
	  collected = false;

	  yield return null;

	  frontCircle.GetComponent<Renderer>().enabled = true;

	  Go.killAllTweensWithTarget(frontCircle);

	  float brighnesMulti = 0.75f;
	  float brightAdd = 0.25f;
	  // Starts fully transparent at 0.75c + 0.25 per channel (0.4 becomes 0.55), then fades to
	  // myColor over 1.75 s.
	  frontCircle.color = new Color(myColor.r * brighnesMulti + brightAdd, myColor.g * brighnesMulti + brightAdd, myColor.b * brighnesMulti + brightAdd, 0);


	  bgCircle.scale = new Vector3(bgScaleDown, bgScaleDown, bgScaleDown);
	  bgCircle.enabled = false;
	  bgCircle.gameObject.GetComponent<Renderer>().enabled = false;
	  // Starts at double scale and shrinks to normal in 0.095 s; when that finishes, the trigger
	  // radius is set to 0.5.
	  frontCircle.scale = circleSpriteScale * 2;
	  // scale
	  Go.to(frontCircle, 0.095f, new GoTweenConfig()
			 .vector3Prop("scale", circleSpriteScale)
			 .setEaseType(GoEaseType.QuintOut)
			 .onComplete(c => { myCollider.radius = 0.5f; })
		 );

	  // color
	  Go.to(frontCircle, 1.75f, new GoTweenConfig()
			 .colorProp("color", myColor)
			 .setEaseType(GoEaseType.QuintOut)
		 );
	}

	public bool isCollected()
	{
		return collected;
	}

	/// <summary>
	/// Only shrinks the trigger; the object and its sprites stay visible.
	/// </summary>
	public void Hide()
	{
	  EnableCollider(false);
	}

	/// <summary>
	/// Moves the collectible and both sprites in x and z, and keeps each sprite's height.
	/// </summary>
	public void ShowOnPos(Vector3 _pos)
	{
	  SetUp(_pos);
	  frontCircle.transform.position = new Vector3(_pos.x, frontCircle.transform.position.y, _pos.z);
	  bgCircle.transform.position = new Vector3(_pos.x, bgCircle.transform.position.y, _pos.z);
	  EnableCollider(true);
	  gameObject.SetActive(true);
	}

	/// <summary>
	/// Changes the radius and not collider.enabled, which HandleCollected and Reset control on
	/// their own.
	/// </summary>
	public void EnableCollider(bool _enable = true)
	{
	  if (_enable)
	  {
		
		myCollider.radius = colliderRadius;
	  }
	  else
	  {
		myCollider.radius = 0;
	  }
	}

}
