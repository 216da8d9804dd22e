/*
 * Drives one level's play loop. Start wires the manager components and shows or removes the
 * level-select overlay. It then installs touch input, either at once or after
 * ZERO_LEVEL_INPUT_INIT_DELAY on the zero level. Each new drawn gesture spawns a pooled drop, and
 * that drop's obstacle, portal and offscreen events route back here to reset the level, create
 * portals or wait for detonator projectiles. gameState, touchCount and dropCount together decide
 * when a new drawing may begin. Update polls LevelManager.IsCompleted and starts the level-cleared
 * sequence, which loads the next scene or, on the last level, saves progress and shows the last
 * screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainGame : MonoBehaviour
{
    public float ZERO_LEVEL_INPUT_INIT_DELAY = 3.25f;
    public bool showLevelSelectionGUI = true;

    public bool isLastLevel;
    /// <summary>
    /// Static copy of the inspector field isLastLevel, assigned in Awake.
    /// </summary>
    public static bool IsLastLevel;

    /// <summary>
    /// Static copy of softGFilter, assigned in Start.
    /// </summary>
    public static bool softGestureFilter;
    public bool softGFilter;

    public Transform drop;
    public Gesture goodGesture;
    public Transform arrowAndHand;

    public static bool DEBUGGING = false;

    public float levelClearedWaitForSec = 1.0f;


    /// <summary>
    /// A new drawing starts only in WaitForInput, and Update skips starting the cleared sequence
    /// while in LevelClearedAnimation or LoadingNextLevel.
    /// </summary>
    public enum GameState
    {
        WaitForInput,
        ReceivingGesture,
        LevelClearedAnimation,
        LoadingNextLevel,
        WaitingForProjectilesToDie
    }


    private GameState gameState;

    private int lastSetGesturePoint;

    /// <summary>
    /// Appended to in StartReceivingGesture for every drop spawned this level.
    /// </summary>
    public List<DropMain> dropList;
    public DropMain currentDrop;

    /// <summary>
    /// dropCount counts spawned drops and touchCount counts ended gestures, capped at dropCount; a
    /// new drawing starts only when they are equal. Example: after a spawn dropCount is 1 and
    /// touchCount 0, so further starts are ignored until GestureEndHandler raises touchCount to 1.
    /// </summary>
    public int touchCount;
    public int dropCount;

    public LevelManager levelManager;
    public PortalManager portalManager;
    public DetonatorManager detonatorManager;

    public LevelSelectMain levelSelect;
    public GameObject levelSelectPrefab;

    /// <summary>
    /// Set when a gesture began on a tagged game item instead of empty space; it blocks new
    /// drawings until the next gesture end clears it.
    /// </summary>
    private bool toucedGameItem;

    private bool showNextLevelButton;

    private DrawGestureRecognizer gestureRecognizer;

    void Awake ()
    {
        IsLastLevel = isLastLevel;

        // Clears every recognizer registered with TouchKit so that only the ones added in
        // SetUpInput respond.
        TouchKit.removeAllGestureRecognizers ();
    }

    void Start ()
    {
        softGestureFilter = softGFilter;
        Application.targetFrameRate = 60;

        SetUpBg ();

        touchCount = 0;
        dropCount = 0;

        dropList = new List<DropMain> ();

        gameState = GameState.WaitForInput;

        levelManager = gameObject.GetComponent<LevelManager> ();
        portalManager = gameObject.GetComponent<PortalManager> ();
        detonatorManager = gameObject.GetComponent<DetonatorManager> ();
        // Reuses an overlay object named LevelSelectPrefab if the scene has one; otherwise it
        // instantiates one and gives it that name so Find matches it.
        GameObject lsp = GameObject.Find ( "LevelSelectPrefab" );
        Debug.Log ( "lsp == null: " + (lsp == null) );
        Debug.Log ( "showLevelSelectionGUI: " + showLevelSelectionGUI );
       
        if(showLevelSelectionGUI)
        {
            if(lsp == null)
            {
                lsp = Instantiate ( levelSelectPrefab ) as GameObject;
                lsp.name = "LevelSelectPrefab";
            }

            levelSelect = lsp.GetComponentInChildren<LevelSelectMain>();
        }
        else
        {
            // With the overlay turned off, any existing overlay object is destroyed.
            if(lsp != null)
            {
                Destroy ( lsp );
            }
        }


        // On the zero level, taps and drawings are not recognized until the delay has passed.
        if(levelManager.isZeroLevel)
        {
            Invoke ( "SetUpInput",ZERO_LEVEL_INPUT_INIT_DELAY );
        }
        else
        {
            SetUpInput ();
        }

    }

    /// <summary>
    /// Registers a tap recognizer that removes reflectors or portals under the touch, and a draw
    /// recognizer whose begin and end events drive drop creation. On iPhone the tap needs exactly
    /// one touch.
    /// </summary>
    void SetUpInput()
    {
        TKTapRecognizer tapRecognizer = new TKTapRecognizer ();
        if(Application.platform == RuntimePlatform.IPhonePlayer)
            tapRecognizer.numberOfTouchesRequired = 1;
        tapRecognizer.gestureRecognizedEvent += ( TKTapRecognizer r ) => {
            HandleTap ( r );
        };
        TouchKit.addGestureRecognizer ( tapRecognizer );



        gestureRecognizer = new DrawGestureRecognizer ();
        gestureRecognizer.beganEvent += GestureStartHandler;
        gestureRecognizer.endedEvent += GestureEndHandler;
        TouchKit.addGestureRecognizer ( gestureRecognizer );

    }

    void OnDisable()
    {
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log ( "ENABLE ME !!!!!!" );
    }


    /// <summary>
    /// Runs at the start of every drawn gesture. Switching to WaitForInput here also makes a
    /// running WaitForProjectilesToDie loop leave on its next frame.
    /// </summary>
    void GestureStartHandler( TKTouch touch)
    {

        //Drawing resumed when, drop is almost Drawed...
        if(gameState == GameState.WaitingForProjectilesToDie)
        {
            detonatorManager.Reset ();
            gameState = GameState.WaitForInput;
        }

        if(showLevelSelectionGUI)
        {
            // A touch that the level-select overlay is handling calls Chancel on the draw
            // recognizer.
            if(levelSelect.hasUserInteraction ())
            {
                gestureRecognizer.Chancel ();
            }
        }

        //New Drawing...
        if(gameState == GameState.WaitForInput && touchCount == dropCount && !toucedGameItem)
        {
            // The coroutine spawns the drop one frame later, while the detonators and the level
            // are reset right away.
            StartCoroutine ( StartReceivingGesture ( touch ) );

            //clears detonaot
            if(detonatorManager != null) {
                detonatorManager.Reset ();
            }

            //reset level
            levelManager.ResetLevel ();
        }
    }


    /// <summary>
    /// Runs when a drawn gesture ends. It clears the game-item flag, lets touchCount catch up with
    /// dropCount, returns to WaitForInput and tells the current drop its gesture is complete.
    /// Example: dropCount 3 and touchCount 2 become 3 and 3, which allows the next drawing.
    /// </summary>
    void GestureEndHandler( TKTouch touch )
    {
        if(toucedGameItem)
        {
            toucedGameItem = false;

        }

        if(touchCount < dropCount)
        {
            touchCount++;
        }

        gameState = GameState.WaitForInput;

        if(currentDrop != null)
            currentDrop.GestureReceived ();
    }

    void HandleTap( TKTapRecognizer r )
    {
        Vector3 position = r.touchLocation ();
        Ray ray = Camera.main.ScreenPointToRay ( position );

        // Collects every collider up to 3100 units along the tap ray. Each reflector hit is told
        // to die and each portal hit is passed to RemovePortal, which leaves fixed portals in
        // place.
        RaycastHit[] hits = Physics.RaycastAll ( ray, 3100 );
        foreach (RaycastHit hit in hits)
        {
            if(hit.collider.tag == "Reflector")
            {
                hit.transform.gameObject.GetComponent<Reflector>().Die();
            }
            else if(hit.collider.tag == "Portal")
            {
                Debug.Log ( "portal tap" );
                portalManager.RemovePortal (  hit.transform.gameObject.GetComponent<PortalMain>() );
            }

        }

    }

    /// <summary>
    /// Places BgPlane from ScreenHelper's screen ratio and camera size. It fades out the front
    /// plane with near-zero arguments when currentLevel is 0 or below, and hides the GUI Text
    /// object unless DEBUGGING is set.
    /// </summary>
    void SetUpBg()
    {
        GameObject bgPlane = GameObject.Find ( "BgPlane" );
        if(bgPlane != null)
        {
            bgPlane.transform.position = new Vector3 ( ScreenHelper.Instance.screenRatio * ScreenHelper.Instance.CAMERA_SIZE,
                0.0f,
                ScreenHelper.Instance.CAMERA_SIZE );
        }



        //FRONT PLANE
        if(LevelDATA.currentLevel > 0)
        {
            FrontPlaneMain.Instance ().Hide ( 0.75f,0.5f );
        }
        else {
            FrontPlaneMain.Instance ().Hide ( 0.01f,0.01f );
        }


        //DEBUGGING TXT
        if(!DEBUGGING)
        {
            GameObject guiTxt = GameObject.Find ( "GUI Text" );
            if(guiTxt != null)
            {
                guiTxt.active = false;
            }

        }

    }

    /// <summary>
    /// Detaches the previous drop, then waits one frame before testing the touch. A touch on a
    /// tagged game item only sets toucedGameItem. Otherwise dropCount rises, a pooled Drop is
    /// restarted from the touch, its events are subscribed and the state becomes ReceivingGesture.
    /// </summary>
    IEnumerator StartReceivingGesture(TKTouch _touch)
    {
        DetachCurrentDrop ();
        yield return null;

        // A touch that ended during the wait gets no drop and sets no flag.
        if(_touch.phase == TouchPhase.Ended)
            yield break;

        // While the overlay has user interaction, nothing is created and no flag is set.
        if(!showLevelSelectionGUI || !levelSelect.hasUserInteraction ())
        {
            //Hit test...
            Vector3 firstPoint = new Vector3 ( _touch.position.x, _touch.position.y, 0.0f );

            Ray ray = Camera.main.ScreenPointToRay ( firstPoint );
            RaycastHit hit;
            // Only the nearest hit within 2000 units is tested against the item tags.
            if(Physics.Raycast ( ray,out hit,2000 ))
            {
                if(hit.transform.tag == "Collectible" ||
                   hit.transform.tag == "Obstacle" ||
                   hit.transform.tag == "Reflector" ||
                   hit.transform.tag == "Detonator" ||
                   hit.transform.tag == "Portal")
                {
                    toucedGameItem = true;

                    yield break;
                }
            }


            // Raised before the spawn, so touchCount now lags behind and GestureStartHandler
            // ignores further starts until this gesture ends.
            dropCount++;

            currentDrop = PoolManager.Spawn ( "Drop" ).GetComponent<DropMain>();
            currentDrop.Restart ( _touch );

            dropList.Add ( currentDrop );

            //Events
            currentDrop.ObstacleHitEvent += ObstacleHitHandler;
            currentDrop.BecamePortalEvent += BecamePortalHandler;
            currentDrop.PortalEnterEvent += PortalEnterHandler;

            currentDrop.GestureOffscreenEvent += GestureLeftScreenHandler;
            gameState = GameState.ReceivingGesture;
        }
    }

    /// <summary>
    /// Unsubscribes the obstacle, portal-creation and portal-enter handlers and calls
    /// DetachFromCurrent before clearing currentDrop, so the old drop no longer reaches this script
    /// through those three events.
    /// </summary>
    void DetachCurrentDrop()
    {
        if(currentDrop != null)
        {
            //detach
            currentDrop.ObstacleHitEvent -= ObstacleHitHandler;
            currentDrop.BecamePortalEvent -= BecamePortalHandler;
            currentDrop.PortalEnterEvent -= PortalEnterHandler;


            currentDrop.DetachFromCurrent ();
            currentDrop = null;
        }
    }

    IEnumerator LevelCleared()
    {
        // Removing the draw recognizer first stops new drawings during the cleared sequence, while
        // the tap recognizer stays active.
        if(gestureRecognizer != null) {
            TouchKit.removeGestureRecognizer ( gestureRecognizer );
            gestureRecognizer = null;
        }

        gameState = GameState.LevelClearedAnimation;

        // The clear effect starts from the current drop's position, or from the origin when there
        // is no drop.
        if(currentDrop != null)
        {
            levelManager.LevelCleared ( currentDrop.drop.position );
        }
        else
        {
            levelManager.LevelCleared ( Vector3.zero );
        }

        //hide arrow and hand if exists in level0
        if(levelManager.isZeroLevel)
        {
            if(arrowAndHand != null)
            {
                arrowAndHand.GetComponent<ShowMovementMain>().HideAll ();
            }
        }

        // On other levels the sequence shows the front plane and waits levelClearedWaitForSec plus
        // 0.15 seconds (1.15 with the default 1.0). It then shows the next level number for 1.15
        // seconds before loading.
        if(!isLastLevel)
        {
            //hide levelselect
            if(levelSelect)
            {
                levelSelect.Hide ();
            }

            FrontPlaneMain.Instance ().Show ( 0.15f,levelClearedWaitForSec );
            yield return new WaitForSeconds ( levelClearedWaitForSec + 0.15f );

            ShowNextLevelNumberMain.Instance ().Show ( LevelDATA.currentLevel,
                LevelDATA.currentLevel + 1 );

            yield return new WaitForSeconds ( 1.15f );


            //LOAD NEXT
            gameState = GameState.LoadingNextLevel;
            StartCoroutine ( "LoadNextLevel" );
        }
        else
        {
            // On the last level, lastLevelSolved is stored and saved, the LastScreen object's
            // LastLevelMain is shown and the achievement is reported.
            PlayerPrefs.SetInt ( "lastLevelSolved", 100 );
            PlayerPrefs.Save ();
            LevelDATA.lastLevelSolved = true;
            //SHOW LAST SCREEN! CHECK BUTTON CLICK AND POST GC ACHIEVMENT

            GameObject lastscreen = GameObject.Find ( "LastScreen" );
            Debug.Log ( lastscreen.name );
            LastLevelMain llmain = lastscreen.GetComponent<LastLevelMain>();
            if(llmain != null) {
                llmain.Show ();
            }
            else {
                MonoBehaviour.print ( "LAST LEVEL NEEDS LastLevelMain()!" );
            }


            //GAME CENTER...
            IOSGameCenterManager.Instance.ReportAchievement ( "YOUR_LAST_LEVEL_ACHIEVEMENT_ID", 100.0, false );
        }

    }


    /// <summary>
    /// A drop hitting an obstacle resets the level and clears any detonators; the drop itself is
    /// not detached here.
    /// </summary>
    void ObstacleHitHandler()
    {
        Debug.Log ( "ObstacleHitHandler" );

        levelManager.ResetLevel ();

        //clears detonator
        if(detonatorManager != null)
        {
            detonatorManager.Reset ();
        }
    }


    void GestureLeftScreenHandler()
    {
        //Level has no detonators.. just reset...
        if(detonatorManager == null)
        {
            levelManager.ResetLevel ();
        }
        else
        {
            // With detonators present, the reset waits until their projectiles are gone.
            StartCoroutine ( WaitForProjectilesToDie () );
        }
    }


    /// <summary>
    /// Returns at once if the level is already complete, and resets immediately when no projectile
    /// is active. Otherwise it polls each frame in WaitingForProjectilesToDie and leaves early if a
    /// new gesture changes the state. After the wait it resets only if the level has not completed
    /// in the meantime.
    /// </summary>
    IEnumerator WaitForProjectilesToDie()
    {
        if(LevelManager.IsCompleted ()) {
            yield break;
        }

        if(!detonatorManager.HasActiveProjectile ())
        {
            Debug.Log ( "1 LevelManager.IsCompleted(): " + LevelManager.IsCompleted () );
            levelManager.ResetLevel ();
            detonatorManager.Reset ();
            yield break;
        }
        //Life of particle has to die before detonator removes it...
        gameState = GameState.WaitingForProjectilesToDie;

        while(detonatorManager.HasActiveProjectile ())
        {
            if(gameState != GameState.WaitingForProjectilesToDie)
            {
                yield break;
            }

            yield return null;
        }

        Debug.Log ( "2 LevelManager.IsCompleted(): " + LevelManager.IsCompleted () );

        if(LevelManager.IsCompleted ())
            yield break;

        levelManager.ResetLevel ();
        detonatorManager.Reset ();

        gameState = GameState.WaitForInput;
    }


    /// <summary>
    /// Unsubscribes portal entry from the current drop before PortalManager tries to turn the drop
    /// into a portal; the manager refuses once the portal limit is reached.
    /// </summary>
    void BecamePortalHandler(DropMain _drop)
    {
        currentDrop.PortalEnterEvent -= PortalEnterHandler;

        portalManager.CreatePortal ( _drop );
    }

    void PortalEnterHandler (PortalMain _portal, DropMain _drop)
    {
        portalManager.HandlePortalEnter ( _portal,_drop );
    }

    /// <summary>
    /// Saves tracked gestures when DropMain.TRACKING is set, stores the current level under
    /// levelLastPlayed, then loads LevelDATA.nextLevel.
    /// </summary>
    IEnumerator LoadNextLevel()
    {
        if(DropMain.TRACKING)
        {
            GestureTrackerMain.SaveGestureList ( true );
        }
        yield return new WaitForSeconds ( 0.01f );
        PlayerPrefs.SetInt ( "levelLastPlayed",LevelDATA.currentLevel );
        Application.LoadLevel ( LevelDATA.nextLevel );


    }


    /// <summary>
    /// Loads the next scene after 0.1 seconds without saving anything.
    /// </summary>
    IEnumerator LoadNextLevelNow()
    {

        yield return new WaitForSeconds ( 0.1f );
        Application.LoadLevel ( LevelDATA.nextLevel );
    }

    /// <summary>
    /// Starts LevelCleared only once, because that coroutine sets LevelClearedAnimation before its
    /// first yield, so later frames fail the state check.
    /// </summary>
    void Update ()
    {
        //Level CLEARED ANIMATION
        if(LevelManager.IsCompleted () &&
           gameState != GameState.LoadingNextLevel &&
           gameState != GameState.LevelClearedAnimation)
        {
            StartCoroutine ( LevelCleared () );
        }
    }


    /// <summary>
    /// True only while a current drop exists and its state is not Dead.
    /// </summary>
    public bool HasGesture()
    {
        if(currentDrop == null || currentDrop.dropState == DropMain.DropState.Dead)
        {
            return false;
        }

        return true;
    }

}
