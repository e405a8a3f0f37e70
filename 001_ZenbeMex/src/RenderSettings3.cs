/*
 * Holds rendering options, each in a private field behind two same-named methods: the
 * parameterless overload reads and the one-argument overload writes. Setters store values as given
 * with no checks, so NaN floats or null strings and transforms are kept as they are.
 */
using System.Drawing.Drawing2D;

internal sealed class RenderSettings3
{
    private string label;

    private bool enabled;

    private bool locked;

    private WrapMode wrapMode;

    private TransformMatrix transform;

    private float scale;

    private float offset;

    private float angle;

    private float spacing;

    private float tension;

    private float bias;

    private string tag;

    private bool smoothing;

    private bool visible;

    private bool dirty;

    private bool cached;

    private bool ready;

    private bool active;

    internal RenderSettings3()
    {
        // Inside this class an expression naming WrapMode binds to the method group, so the enum
        // value is written fully qualified.
        WrapMode(System.Drawing.Drawing2D.WrapMode.Clamp);
        // Clamp, tension 0.5 and bias 0 are the only non-default starting values; scale, offset,
        // angle and spacing start at 0, the strings and transform at null, and the other flags at
        // false.
        Tension(0.5f);
        Bias(0f);
        // Matches the field default, so a new instance reports Unlocked as true.
        Locked(false);
    }

    internal string Label()
    {
        return label;
    }

    internal void Label(string value)
    {
        label = value;
    }

    internal bool Enabled()
    {
        return enabled;
    }

    internal void Enabled(bool value)
    {
        enabled = value;
    }

    internal bool Locked()
    {
        return locked;
    }

    internal void Locked(bool value)
    {
        locked = value;
    }

    /// <summary>
    /// Computed from Locked rather than stored, so it always mirrors the last Locked setter call.
    /// </summary>
    internal bool Unlocked()
    {
        return !Locked();
    }

    internal WrapMode WrapMode()
    {
        return wrapMode;
    }

    internal void WrapMode(WrapMode value)
    {
        wrapMode = value;
    }

    internal TransformMatrix Transform()
    {
        return transform;
    }

    internal void Transform(TransformMatrix value)
    {
        transform = value;
    }

    internal float Scale()
    {
        return scale;
    }

    internal void Scale(float value)
    {
        scale = value;
    }

    internal float Offset()
    {
        return offset;
    }

    internal void Offset(float value)
    {
        offset = value;
    }

    internal float Angle()
    {
        return angle;
    }

    internal void Angle(float value)
    {
        angle = value;
    }

    internal float Spacing()
    {
        return spacing;
    }

    internal void Spacing(float value)
    {
        spacing = value;
    }

    internal float Tension()
    {
        return tension;
    }

    internal void Tension(float value)
    {
        tension = value;
    }

    internal float Bias()
    {
        return bias;
    }

    internal void Bias(float value)
    {
        bias = value;
    }

    internal string Tag()
    {
        return tag;
    }

    internal void Tag(string value)
    {
        tag = value;
    }

    internal bool Smoothing()
    {
        return smoothing;
    }

    internal void Smoothing(bool value)
    {
        smoothing = value;
    }

    internal bool Visible()
    {
        return visible;
    }

    internal void Visible(bool value)
    {
        visible = value;
    }

    internal bool Dirty()
    {
        return dirty;
    }

    internal void Dirty(bool value)
    {
        dirty = value;
    }

    internal bool Cached()
    {
        return cached;
    }

    internal void Cached(bool value)
    {
        cached = value;
    }

    public bool Ready()
    {
        return ready;
    }

    internal void Ready(bool value)
    {
        ready = value;
    }

    public bool Active()
    {
        return active;
    }

    internal void Active(bool value)
    {
        active = value;
    }
}
