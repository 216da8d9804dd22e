// Replacement for the Interpolate easing helper, written from DetonatorMotor's call
// ease(start, distance, elapsedTime, duration): the linear ease, the one a detonator's default
// easeType names.
public class Interpolate
{
    public enum EaseType
    {
        Linear
    }

    public delegate float Function(float _start, float _distance, float _elapsedTime, float _duration);

    public static Function Ease(EaseType _type)
    {
        return (s, d, e, t) => s + d * e / t;
    }
}
