#pragma warning disable
internal sealed class RenderState : UnsupportedFeatureHandler
#pragma warning restore
{
    private float threshold;

    private float offset;

    private float scale;

    private bool enabled;

    private LineCapType source;

    private LineCapType target;

    private LineJoinType mode;

    private float opacity;

    private float blend;

    private FloatPair brush;

    private FloatPair outline;

    internal float GetThreshold()
    {
        return this.threshold;
    }

    internal void SetThreshold(float value)
    {
        this.threshold = value;
    }

    internal float GetOffset()
    {
        return this.offset;
    }

    internal void SetOffset(float value)
    {
        this.offset = value;
    }

    internal float GetScale()
    {
        return this.scale;
    }

    internal void SetScale(float value)
    {
        this.scale = value;
    }

    internal bool IsEnabled()
    {
        return this.enabled;
    }

    internal void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    internal LineCapType GetSource()
    {
        return this.source;
    }

    internal void SetSource(LineCapType value)
    {
        this.source = value;
    }

    internal LineCapType GetTarget()
    {
        return this.target;
    }

    internal void SetTarget(LineCapType value)
    {
        this.target = value;
    }

    internal LineJoinType GetMode()
    {
        return this.mode;
    }

    internal void SetMode(LineJoinType value)
    {
        this.mode = value;
    }

    internal float GetOpacity()
    {
        return this.opacity;
    }

    internal void SetOpacity(float value)
    {
        this.opacity = value;
    }

    internal float GetBlend()
    {
        return this.blend;
    }

    internal void SetBlend(float value)
    {
        this.blend = value;
    }

    internal FloatPair GetBrush()
    {
        return this.brush;
    }

    internal void SetBrush(FloatPair value)
    {
        this.brush = value;
    }

    internal FloatPair GetOutline()
    {
        return this.outline;
    }

    internal void SetOutline(FloatPair value)
    {
        this.outline = value;
    }

    protected bool StateEquals(RenderState other)
    {
        object result;
        if (this.threshold.Equals(other.threshold) && this.offset.Equals(other.offset) && this.scale.Equals(other.scale) && this.enabled.Equals(other.enabled) && this.source == other.source && this.target == other.target && this.mode == other.mode && this.opacity.Equals(other.opacity) && this.blend.Equals(other.blend) && object.Equals(this.brush, other.brush))
        {
            result = object.Equals(this.outline, other.outline);
        }
        else
        {
            result = false;
        }
        return (bool)result;
    }

    public override bool Equals(object obj)
    {

        bool result;
        if (obj == null)
        {
            result = false;
        }
        else if (this == (object)obj)
        {
            result = true;
        }
        else if (obj.GetType() != base.GetType())
        {
            result = false;
        }
        else
        {
            result = this.StateEquals((RenderState)obj);
        }
        return result;
    }

    public override int GetHashCode()
    {
        return (((((((((this.threshold.GetHashCode() * 397 ^ this.offset.GetHashCode()) * 397 ^ this.scale.GetHashCode()) * 397 ^ this.enabled.GetHashCode()) * 397 ^ (int)this.source) * 397 ^ (int)this.target) * 397 ^ (int)this.mode) * 397 ^ this.opacity.GetHashCode()) * 397 ^ this.blend.GetHashCode()) * 397 ^ ((this.brush != null) ? this.brush.GetHashCode() : 0)) * 397 ^ ((this.outline != null) ? this.outline.GetHashCode() : 0);
    }

    internal override int GetKind()
    {
        return 52;
    }

}
