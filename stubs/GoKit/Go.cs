// Replacement for the GoKit tween library, written from the game's calls: Go.to tweens named
// Vector3 and Color properties (and a Transform's eulerAngles) frame by frame with an ease, after a
// delay, then calls onComplete. A tween copies its config when it is made and reads its start
// values when its delay is over. The runner is a MonoBehaviour kept across level loads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only eight ease types exist here, while GoKit's GoEaseType also has others such as the sine,
/// cubic, elastic and bounce curves.
/// </summary>
public enum GoEaseType
{
    Linear,
    QuadIn,
    QuadOut,
    QuintIn,
    QuintOut,
    ExpoOut,
    BackIn,
    BackOut
}

public class GoTweenConfig
{
    internal class Property
    {
        public string name;
        public object value;
        public bool relative;
    }

    internal List<Property> properties = new List<Property>();
    internal float delay;
    internal GoEaseType easeType = Go.defaultEaseType;
    internal Action<AbstractGoTween> onCompleteHandler;

    GoTweenConfig Add(string _name, object _value, bool _relative)
    {
        properties.Add(new Property { name = _name, value = _value, relative = _relative });
        return this;
    }

    public GoTweenConfig vector3Prop(string _name, Vector3 _value, bool _isRelative = false) { return Add(_name, _value, _isRelative); }
    public GoTweenConfig colorProp(string _name, Color _value) { return Add(_name, _value, false); }
    public GoTweenConfig eulerAngles(Vector3 _value, bool _isRelative = false) { return Add("eulerAngles", _value, _isRelative); }

    public GoTweenConfig setEaseType(GoEaseType _easeType)
    {
        easeType = _easeType;
        return this;
    }

    public GoTweenConfig setDelay(float _delay)
    {
        delay = _delay;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> _handler)
    {
        onCompleteHandler = _handler;
        return this;
    }
}

/// <summary>
/// A concrete class that does the tweening itself; in GoKit AbstractGoTween is abstract, and Go.to
/// returns its subclass GoTween.
/// </summary>
public class AbstractGoTween
{
    internal object target;
    internal float duration;
    internal float elapsed;
    internal bool isFrom;
    internal GoTweenConfig config;
    object[] starts;
    object[] ends;

    static MemberInfo Member(object _target, string _name)
    {
        return (MemberInfo)_target.GetType().GetProperty(_name) ?? _target.GetType().GetField(_name);
    }

    static object Get(object _target, string _name)
    {
        MemberInfo m = Member(_target, _name);
        return m is PropertyInfo ? ((PropertyInfo)m).GetValue(_target) : ((FieldInfo)m).GetValue(_target);
    }

    static void Set(object _target, string _name, object _value)
    {
        MemberInfo m = Member(_target, _name);
        if (m is PropertyInfo)
        {
            ((PropertyInfo)m).SetValue(_target, _value);
        }
        else
        {
            ((FieldInfo)m).SetValue(_target, _value);
        }
    }

    static object Offset(object _a, object _b)
    {
        return _a is Vector3 ? (object)((Vector3)_a + (Vector3)_b) : _b;
    }

    /// <summary>Moves the tween on by one frame; true once it is finished.</summary>
    internal bool Advance(float _deltaTime)
    {
        elapsed += _deltaTime;
        if (elapsed < config.delay)
        {
            return false;
        }
        if (starts == null)
        {
            starts = new object[config.properties.Count];
            ends = new object[config.properties.Count];
            for (int i = 0; i < starts.Length; i++)
            {
                GoTweenConfig.Property p = config.properties[i];
                object current = Get(target, p.name);
                object given = p.relative ? Offset(current, p.value) : p.value;
                starts[i] = isFrom ? given : current;
                ends[i] = isFrom ? current : given;
            }
        }
        float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - config.delay) / duration);
        float eased = Go.Ease(config.easeType, t);
        for (int i = 0; i < starts.Length; i++)
        {
            object value = starts[i] is Vector3
                ? (object)Vector3.LerpUnclamped((Vector3)starts[i], (Vector3)ends[i], eased)
                : Color.LerpUnclamped((Color)starts[i], (Color)ends[i], eased);
            Set(target, config.properties[i].name, value);
        }
        if (t >= 1 && config.onCompleteHandler != null)
        {
            config.onCompleteHandler(this);
        }
        return t >= 1;
    }
}

public class Go : MonoBehaviour
{
    public static GoEaseType defaultEaseType = GoEaseType.Linear;

    static Go instance;
    List<AbstractGoTween> tweens = new List<AbstractGoTween>();

    static Go Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("GoKit").AddComponent<Go>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    internal static AbstractGoTween Add(object _target, float _duration, GoTweenConfig _config, bool _isFrom)
    {
        GoTweenConfig copy = new GoTweenConfig
        {
            properties = _config.properties.ToList(),
            delay = _config.delay,
            easeType = _config.easeType,
            onCompleteHandler = _config.onCompleteHandler
        };
        AbstractGoTween tween = new AbstractGoTween { target = _target, duration = _duration, config = copy, isFrom = _isFrom };
        if (_isFrom)
        {
            tween.Advance(0);
        }
        Instance.tweens.Add(tween);
        return tween;
    }

    public static AbstractGoTween to(object _target, float _duration, GoTweenConfig _config)
    {
        return Add(_target, _duration, _config, false);
    }

    public static void killAllTweensWithTarget(object _target)
    {
        Instance.tweens.RemoveAll(t => ReferenceEquals(t.target, _target));
    }

    void Update()
    {
        foreach (AbstractGoTween tween in tweens.ToList())
        {
            UnityEngine.Object o = tween.target as UnityEngine.Object;
            if (!tweens.Contains(tween))
            {
                continue;
            }
            if ((!ReferenceEquals(o, null) && o == null) || tween.Advance(Time.deltaTime))
            {
                tweens.Remove(tween);
            }
        }
    }

    internal static float Ease(GoEaseType _type, float _t)
    {
        const float s = 1.70158f;
        float u = _t - 1;
        switch (_type)
        {
            case GoEaseType.QuadIn: return _t * _t;
            case GoEaseType.QuadOut: return _t * (2 - _t);
            case GoEaseType.QuintIn: return _t * _t * _t * _t * _t;
            case GoEaseType.QuintOut: return u * u * u * u * u + 1;
            case GoEaseType.ExpoOut: return _t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * _t);
            case GoEaseType.BackIn: return _t * _t * ((s + 1) * _t - s);
            case GoEaseType.BackOut: return u * u * ((s + 1) * u + s) + 1;
            default: return _t;
        }
    }
}

public static class GoKitTweenExtensions
{
    public static AbstractGoTween scaleTo(this Transform _self, float _duration, Vector3 _endValue, bool _isRelative = false)
    {
        return Go.Add(_self, _duration, new GoTweenConfig().vector3Prop("localScale", _endValue, _isRelative), false);
    }

    public static AbstractGoTween scaleFrom(this Transform _self, float _duration, Vector3 _startValue, bool _isRelative = false)
    {
        return Go.Add(_self, _duration, new GoTweenConfig().vector3Prop("localScale", _startValue, _isRelative), true);
    }
}
