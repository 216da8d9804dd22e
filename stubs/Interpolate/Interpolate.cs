// Replacement for the Interpolate easing helper, written from DetonatorMotor's call
// ease(start, distance, elapsedTime, duration).
public class Interpolate
{
    public enum EaseType
    {
        Linear,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad
    }

    public delegate float Function(float _start, float _distance, float _elapsedTime, float _duration);

    public static Function Ease(EaseType _type)
    {
        switch (_type)
        {
            case EaseType.EaseInQuad: return (s, d, e, t) => s + d * (e / t) * (e / t);
            case EaseType.EaseOutQuad: return (s, d, e, t) => s - d * (e / t) * (e / t - 2);
            case EaseType.EaseInOutQuad:
                return (s, d, e, t) =>
                {
                    float x = 2 * e / t;
                    return x < 1 ? s + d / 2 * x * x : s - d / 2 * ((x - 1) * (x - 3) - 1);
                };
            default: return (s, d, e, t) => s + d * e / t;
        }
    }
}
