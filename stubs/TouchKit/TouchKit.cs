// Replacement for the TouchKit gesture library, written from the game's calls: a runner kept across
// level loads feeds Input's touches to the added recognizers every frame; a TKTouch's position and
// phase are kept current while its finger moves.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TKTouch
{
    public int fingerId;
    public Vector2 position;
    public TouchPhase phase;
    public Vector2 startPosition;
    public float startTime;
}

/// <summary>
/// TouchKit's recognizers also receive moved touches; this base has only the began and ended calls.
/// </summary>
public abstract class TKAbstractGestureRecognizer
{
    public virtual void touchesBegan(TKTouch _touch)
    {
    }

    public virtual void touchesEnded(TKTouch _touch)
    {
    }
}

/// <summary>A short touch that hardly moves, with the required number of fingers down.</summary>
public class TKTapRecognizer : TKAbstractGestureRecognizer
{
    public int numberOfTouchesRequired = 1;
    public event Action<TKTapRecognizer> gestureRecognizedEvent;
    Vector2 location;

    public override void touchesEnded(TKTouch _touch)
    {
        if (Time.time - _touch.startTime <= 0.5f && (_touch.position - _touch.startPosition).magnitude < 10f
            && Input.touchCount == numberOfTouchesRequired && gestureRecognizedEvent != null)
        {
            location = _touch.position;
            gestureRecognizedEvent(this);
        }
    }

    public Vector2 touchLocation()
    {
        return location;
    }
}

public class TouchKit : MonoBehaviour
{
    static TouchKit instance;
    List<TKAbstractGestureRecognizer> recognizers = new List<TKAbstractGestureRecognizer>();
    Dictionary<int, TKTouch> live = new Dictionary<int, TKTouch>();

    static TouchKit Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("TouchKit").AddComponent<TouchKit>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public static void addGestureRecognizer(TKAbstractGestureRecognizer _recognizer) { Instance.recognizers.Add(_recognizer); }
    public static void removeGestureRecognizer(TKAbstractGestureRecognizer _recognizer) { Instance.recognizers.Remove(_recognizer); }
    public static void removeAllGestureRecognizers() { Instance.recognizers.Clear(); }

    void Update()
    {
        foreach (Touch t in Input.touches)
        {
            TKTouch touch;
            if (t.phase == TouchPhase.Began || !live.TryGetValue(t.fingerId, out touch))
            {
                touch = new TKTouch { fingerId = t.fingerId, position = t.position, startPosition = t.position, startTime = Time.time };
                live[t.fingerId] = touch;
                foreach (TKAbstractGestureRecognizer r in recognizers.ToList())
                {
                    r.touchesBegan(touch);
                }
            }
            touch.position = t.position;
            touch.phase = t.phase;
            if (t.phase == TouchPhase.Ended)
            {
                live.Remove(t.fingerId);
                foreach (TKAbstractGestureRecognizer r in recognizers.ToList())
                {
                    r.touchesEnded(touch);
                }
            }
        }
    }
}
