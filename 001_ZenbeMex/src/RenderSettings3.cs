using System.Drawing.Drawing2D;

/// <summary>
/// Plain settings holder; every value is read and written through paired overloads named after the
/// field rather than properties.
/// </summary>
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

    /// <summary>
    /// Only wrap mode, tension, bias and lock are given explicit starting values; the rest keep
    /// their type defaults (false, zero, null).
    /// </summary>
    internal RenderSettings3()
    {
        // The enum is fully qualified because the method WrapMode hides the type name inside this
        // class.
        WrapMode(System.Drawing.Drawing2D.WrapMode.Clamp);
        Tension(0.5f);
        Bias(0f);
        Locked(false);
    }

    internal string Label()
    {
        return label;
    }

    internal void Label(string d)
    {
        label = d;
    }

    internal bool Enabled()
    {
        return enabled;
    }

    internal void Enabled(bool d)
    {
        enabled = d;
    }

    internal bool Locked()
    {
        return locked;
    }

    internal void Locked(bool d)
    {
        locked = d;
    }

    /// <summary>
    /// Derived from Locked, so there is no separate field to keep in sync.
    /// </summary>
    internal bool Unlocked()
    {
        return !Locked();
    }

    internal WrapMode WrapMode()
    {
        return wrapMode;
    }

    internal void WrapMode(WrapMode d)
    {
        wrapMode = d;
    }

    internal TransformMatrix Transform()
    {
        return transform;
    }

    internal void Transform(TransformMatrix d)
    {
        transform = d;
    }

    internal float Scale()
    {
        return scale;
    }

    internal void Scale(float d)
    {
        scale = d;
    }

    internal float Offset()
    {
        return offset;
    }

    internal void Offset(float d)
    {
        offset = d;
    }

    internal float Angle()
    {
        return angle;
    }

    internal void Angle(float d)
    {
        angle = d;
    }

    internal float Spacing()
    {
        return spacing;
    }

    internal void Spacing(float d)
    {
        spacing = d;
    }

    internal float Tension()
    {
        return tension;
    }

    internal void Tension(float d)
    {
        tension = d;
    }

    internal float Bias()
    {
        return bias;
    }

    internal void Bias(float d)
    {
        bias = d;
    }

    internal string Tag()
    {
        return tag;
    }

    internal void Tag(string d)
    {
        tag = d;
    }

    internal bool Smoothing()
    {
        return smoothing;
    }

    internal void Smoothing(bool d)
    {
        smoothing = d;
    }

    internal bool Visible()
    {
        return visible;
    }

    internal void Visible(bool d)
    {
        visible = d;
    }

    internal bool Dirty()
    {
        return dirty;
    }

    internal void Dirty(bool d)
    {
        dirty = d;
    }

    internal bool Cached()
    {
        return cached;
    }

    internal void Cached(bool d)
    {
        cached = d;
    }

    /// <summary>
    /// Ready and Active can be read publicly but only set from inside the assembly.
    /// </summary>
    public bool Ready()
    {
        return ready;
    }

    internal void Ready(bool d)
    {
        ready = d;
    }

    public bool Active()
    {
        return active;
    }

    internal void Active(bool d)
    {
        active = d;
    }
}
