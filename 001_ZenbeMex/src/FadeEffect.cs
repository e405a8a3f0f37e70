/*
 * Holds a brush and two float values for an effect; public getters read them, and internal setters
 * let only code in the same assembly change them.
 */
using System.Diagnostics;

internal sealed class FadeEffect : EffectBase2
{
    /// <summary>
    /// The attribute hides this field and the two below from debugger variable windows, so their
    /// values show through the getters instead.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Brush3 brush;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float start;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float end;

    /// <summary>
    /// Stores the arguments as given, with no null check and no check on how start and end compare.
    /// </summary>
    public FadeEffect(Brush3 brush, float start, float end)
    {
        this.brush = brush;
        this.start = start;
        this.end = end;
    }

    public Brush3 GetBrush()
    {
        return brush;
    }

    internal void SetBrush(Brush3 value)
    {
        brush = value;
    }

    public float GetStart()
    {
        return start;
    }

    internal void SetStart(float value)
    {
        start = value;
    }

    public float GetEnd()
    {
        return end;
    }

    internal void SetEnd(float value)
    {
        end = value;
    }
}
