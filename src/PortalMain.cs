/*
 * Shows a portal as a black front circle and a white spiral from CircleFACTORY, placed at heights
 * 3.55 and 3.75, scaled in, with the spiral spun. SetUp with a drop sizes the portal from the
 * gesture's portal radius and kills the drop. A fixed portal sets itself up in Start, or half a
 * second later after a factory Init when debugging. A collider not tagged Drop entering the
 * trigger asks PortalManager to remove the portal. Remove scales the sprites out and destroys them
 * and the portal 0.21 seconds later.
 */
using UnityEngine;
using System.Collections;

public class PortalMain : MonoBehaviour
{

    public bool fixedPortal = false;

    tk2dSprite frontCircle;
    tk2dSprite spiralCircle;

    float radius;
    float scaler;

    private DropMain myDrop;

    GameObject spiralGo;
    GameObject fcGo;


    Color myColor = Color.black;


    void Start ()
    {
        if(fixedPortal)
        {
            if(MainGame.DEBUGGING) {
                CircleFACTORY.Instance.Init ();
                Invoke ( "SetUpFixed",0.5f );
            }
            else {

                SetUp ();
            }
        }
        AudioManager.Instance.PlayPortalCreatedSound ( transform.position,0.55f );
    }

    void SetUpFixed()
    {
        SetUp ();
        // PORTAL_COUNT is raised here only on the debugging path.
        PortalManager.PORTAL_COUNT++;
    }

    /// <summary>
    /// scaler is 1 on both paths. Example: portalRadius 30 gives a local scale of 60 x 1 x 60 and
    /// radius 40 on retina (35 otherwise). The collider radius 0.49 is in local units, so it covers
    /// almost half of the 60-unit width.
    /// </summary>
    public void SetUp(DropMain _drop = null)
    {
        scaler = 1;

        if(_drop != null)
        {
            myDrop = _drop;

            radius = myDrop.gesture.portalRadius;
            transform.localScale = new Vector3 ( radius * 2.0f,1.0f,radius * 2.0f );

            (transform.collider as SphereCollider).radius = 0.49f;

            if(ScreenHelper.Instance.isRetina)
                radius += 10;
            else
                radius += 5;


            scaler = 1.0f;

            myDrop.Die ();
            myDrop = null;
        }



        StartCoroutine ( "DrawSpritesAndAnimate" );
    }


    /// <summary>
    /// Circle size is the integer part of the x scale times scaler. Go.defaultEaseType is set to
    /// BackOut before the scale-in tweens, and the spiral turns a relative 1000 degrees over 2
    /// seconds.
    /// </summary>
    IEnumerator DrawSpritesAndAnimate()
    {
        //draw front white circle...
        fcGo = CircleFACTORY.Instance.GetCircle ( (int)( transform.localScale.x * scaler ),myColor,"portalCircle",CircleFACTORY.CircleType.PLAIN_WHITE );
        fcGo.transform.parent = transform.parent;
        fcGo.transform.position = new Vector3 ( transform.position.x,3.55f,transform.position.z );
        frontCircle = fcGo.GetComponent<tk2dSprite>();

        //draw spiral...
        spiralGo = CircleFACTORY.Instance.GetCircle ( (int)( transform.localScale.x * scaler ),myColor,"spiralCircle",CircleFACTORY.CircleType.SPIRAL );
        spiralGo.transform.parent = transform.parent;
        spiralGo.transform.position = new Vector3 ( transform.position.x,3.75f,transform.position.z );
        spiralCircle = spiralGo.GetComponent<tk2dSprite>();
        spiralCircle.color = Color.white;

        Go.defaultEaseType = GoEaseType.BackOut;
        fcGo.transform.scaleFrom ( 0.25f, Vector3.zero,true );
        spiralGo.transform.scaleFrom ( 0.35f, Vector3.zero,true );

        Go.to ( spiralGo.transform,2.0f,new GoTweenConfig().eulerAngles ( new Vector3 ( 0f,1000f,0f ),true ).setEaseType ( GoEaseType.QuintOut ) );

        yield return null;
    }

    void OnTriggerEnter( Collider other )
    {
        // Fixed portals survive this because RemovePortal returns early for them.
        if(other.tag != "Drop")
        {
            (FindObjectOfType ( typeof ( PortalManager ) ) as PortalManager).RemovePortal ( this );
        }
    }

    /// <summary>
    /// Kills a drop that is still attached, destroys both sprite objects and then the portal
    /// itself; Remove invokes it by name.
    /// </summary>
    void Die()
    {
        if(myDrop != null)
        {
            myDrop.Die ();
            myDrop = null;
        }


        if(frontCircle != null)
        {
            Destroy ( frontCircle.gameObject );

        }

        if(spiralCircle != null)
        {
            Destroy ( spiralCircle.gameObject );
        }

        Destroy ( gameObject );
    }

    /// <summary>
    /// Stops the sprite coroutine and sets the shared default ease to BackIn. It schedules Die at
    /// 0.21 seconds, after the 0.15- and 0.2-second scale-outs end.
    /// </summary>
    public void Remove()
    {
        StopAllCoroutines ();

        Go.defaultEaseType = GoEaseType.BackIn;
        fcGo.transform.scaleTo ( 0.15f, Vector3.zero, false );
        spiralGo.transform.scaleTo ( 0.2f, Vector3.zero, false );

        Invoke ( "Die", 0.21f );

        AudioManager.Instance.PlayPortalDeletedSound ( transform.position, 0.55f );
    }
}
