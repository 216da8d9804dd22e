/*
 * Draws an obstacle as a black circle sprite from CircleFACTORY over a trigger collider. The
 * sprite is sized from the integer part of the object's x scale and placed at the obstacle's
 * position at height 0.15. Awake destroys the object's own mesh, so only the factory sprite is
 * visible. Start may remove the obstacle depending on the screen ratio, and Clear then does
 * nothing. Reset re-enables the collider, and Clear disables it and tweens the sprite with a delay
 * that grows with distance from the drop.
 */
using UnityEngine;

public class ObstacleMain : MonoBehaviour
{

    GoTweenConfig scaleDownConfig;

    public bool matrixObstacle = true;



    public tk2dSpriteCollectionData circleCollection;


    tk2dSprite frontCircle;

    private Vector3 circleSpriteScale;

    private int circleID;

    private Color myColor;

    SphereCollider myCollider;

    private GameObject colliderSpriteGo;


    public bool removeIfRatio43 = false;

    public bool removeIfRatio169 = false;

    private bool isInvisible = false;


    void Awake ()
    {
        myColor = Color.black;
        Destroy ( gameObject.GetComponent<MeshRenderer>() );
        Destroy ( gameObject.GetComponent<MeshFilter>() );
    }


    void Start()
    {
        // Removes the obstacle on 4:3-like screens (ratio at most 1.6) when removeIfRatio43 is set,
        // or on wider screens when removeIfRatio169 is set; it then stays invisible and has no
        // collider.
        if((removeIfRatio43 && ScreenHelper.Instance.screenRatio <= 1.6f) || (removeIfRatio169 && ScreenHelper.Instance.screenRatio > 1.6f))
        {
            Destroy ( gameObject.GetComponent<SphereCollider>() );
            isInvisible = true;
        }
        else {
            

            myCollider = gameObject.GetComponent<SphereCollider> ();
            myCollider.isTrigger = true;
            myCollider.enabled = true;

            // The sprite is parented to the obstacle's parent rather than to the obstacle, and it
            // casts and receives no shadows.
            SetUpSprites ();
        }
    }

    void SetUpSprites()
    {
        colliderSpriteGo = CircleFACTORY.Instance.GetCircle ( (int)transform.localScale.x,myColor,"frontCircle",CircleFACTORY.CircleType.PLAIN_WHITE );
        colliderSpriteGo.transform.parent = transform.parent;
        colliderSpriteGo.transform.position = new Vector3 ( transform.position.x,0.15f,transform.position.z );


        frontCircle = colliderSpriteGo.GetComponent<tk2dSprite>();

        circleSpriteScale = frontCircle.scale;

        frontCircle.color = myColor;


        //TURN SHADOWS OPTION!
        colliderSpriteGo.GetComponent<MeshRenderer>().castShadows = false;
        colliderSpriteGo.GetComponent<MeshRenderer>().receiveShadows = false;
    }


    /// <summary>
    /// Builds the name CircleWhite_ followed by r + 2, where r is the x scale, doubled on retina.
    /// Example: scale 20 on retina gives r 40 and the name CircleWhite_42. If no definition has
    /// that name, it logs a warning and returns the first valid definition's name.
    /// </summary>
    string GetCircleSpriteName()
    {
        int r = (int)transform.localScale.x;
        if(ScreenHelper.Instance.isRetina)
        {
            r *= 2;
        }
        string circleSpriteName = "CircleWhite_" + (r + 2.0f).ToString () ;

        foreach (tk2dSpriteDefinition spriteDef in circleCollection.spriteDefinitions)
        {
            if(spriteDef.name == circleSpriteName)
            {
                return circleSpriteName;
            }
        }

        Debug.LogWarning ( "Sprite of thie size " + transform.localScale.x + " does not exist in the sprite collection!" );
        return circleCollection.FirstValidDefinition.name;
    }

    /// <summary>
    /// myCollider stays null for an obstacle removed in Start, and the check skips it.
    /// </summary>
    public void Reset()
    {
        if(myCollider)
            myCollider.enabled = true;
    }

    /// <summary>
    /// The delay is the squared distance to the drop divided by the squared screen diagonal,
    /// clamped to 0..1, times 0.95, plus 0.2 seconds, so it ranges from 0.2 to 1.15. Example: a
    /// ratio of 0.25 gives 0.25 * 0.95 + 0.2 = 0.4375 seconds, and then the 0.25-second tween runs
    /// on the sprite.
    /// </summary>
    public void Clear( Vector3 dropPosition, GoTweenConfig _tweenConfig )
    {
        if(isInvisible)
        {
            return;
        }

        //Destroy obstacle...
        myCollider.enabled = false;


        //Delay respectively...
        Vector3 distVector = gameObject.transform.position - dropPosition;
        float dd = distVector.sqrMagnitude;
        dd /= ScreenHelper.Instance.screenDiagonalSquared;

        dd = Mathf.Clamp01 ( dd );

        _tweenConfig.setDelay ( ( dd * 0.95f ) + 0.2f );


        Go.to ( frontCircle, 0.25f, _tweenConfig );
    }

}
