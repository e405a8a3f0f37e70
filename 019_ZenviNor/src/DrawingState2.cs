/*
 * Holds a mutable set of drawing attributes (a sample array, an angle, two Color5 values, flags,
 * mode and kind, three dimensions, precision, two scale factors and a text) behind get/set pairs,
 * with Clone and value equality. The constructor sets the non-default starting values: enabled,
 * precision 5, unit scales, zero colors and a resource text; samples start null, and the other
 * numbers and visible start at zero or false. Clone and Equals each name every field by hand, so a
 * new field needs an entry in both.
 */
using System;

internal sealed class DrawingState2
{
    /// <summary>
    /// May stay null; Clone and Equals both accept a null array.
    /// </summary>
    private float[] samples;
    private float angle;
    private Color5 origin;
    private Color5 offset;
    private bool visible;
    private EncodedName mode;
    private ChannelMode2 kind;
    private float width;
    private float height;
    private float depth;
    private bool enabled;
    private int precision;
    private float scaleX;
    private float scaleY;
    private string text;

    public DrawingState2()
    {
        Initialize();
    }

    /// <summary>
    /// Clone relies on these defaults only until it overwrites every field of the new instance.
    /// </summary>
    private void Initialize()
    {
        enabled = true;
        precision = 5;
        scaleX = 1f;
        scaleY = 1f;
        origin = new Color5(0, 0, 0);
        offset = new Color5(0, 0, 0);
        mode = default(EncodedName);
        kind = default(ChannelMode2);
        text = ResourceStrings2.GetString(-922792658);
    }

    /// <summary>
    /// Hands out the stored array itself, and SetSamples stores the caller's array without copying,
    /// so the caller and this state see each other's changes; only Clone makes a separate array.
    /// </summary>
    public float[] GetSamples()
    {
        return samples;
    }

    public void SetSamples(float[] value)
    {
        samples = value;
    }

    public float GetAngle()
    {
        return angle;
    }

    public void SetAngle(float value)
    {
        angle = value;
    }

    /// <summary>
    /// Returns the stored instance; only Clone goes through Color5.Clone.
    /// </summary>
    public Color5 GetOrigin()
    {
        return origin;
    }

    public void SetOrigin(Color5 value)
    {
        origin = value;
    }

    public ChannelMode2 GetKind()
    {
        return kind;
    }

    public void SetKind(ChannelMode2 value)
    {
        kind = value;
    }

    public Color5 GetOffset()
    {
        return offset;
    }

    public void SetOffset(Color5 value)
    {
        offset = value;
    }

    public bool GetVisible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public EncodedName GetMode()
    {
        return mode;
    }

    public void SetMode(EncodedName value)
    {
        mode = value;
    }

    public int GetPrecision()
    {
        return precision;
    }

    public void SetPrecision(int value)
    {
        precision = value;
    }

    public float GetWidth()
    {
        return width;
    }

    public void SetWidth(float value)
    {
        width = value;
    }

    public float GetHeight()
    {
        return height;
    }

    public void SetHeight(float value)
    {
        height = value;
    }

    public float GetDepth()
    {
        return depth;
    }

    public void SetDepth(float value)
    {
        depth = value;
    }

    public float GetScaleX()
    {
        return scaleX;
    }

    public void SetScaleX(float value)
    {
        scaleX = value;
    }

    public float GetScaleY()
    {
        return scaleY;
    }

    public void SetScaleY(float value)
    {
        scaleY = value;
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    /// <summary>
    /// Builds a fresh instance and overwrites every field. Samples get a new array of the same
    /// length, and a null array stays null because the new instance starts with none. Origin and
    /// offset must be non-null here, since Clone is called on them.
    /// </summary>
    public object Clone()
    {
        var copy = new DrawingState2();
        if (samples != null)
        {
            copy.samples = new float[samples.Length];
            samples.CopyTo(copy.samples, 0);
        }

        copy.angle = angle;
        copy.origin = (Color5) origin.Clone();
        copy.offset = (Color5) offset.Clone();
        copy.visible = visible;
        copy.enabled = enabled;
        copy.mode = mode;
        copy.kind = kind;
        copy.precision = precision;
        copy.width = width;
        copy.height = height;
        copy.depth = depth;
        copy.scaleX = scaleX;
        copy.scaleY = scaleY;
        // Text stays null if the source text is null.
        copy.text = text == null ? null : new System.String(text.ToCharArray());
        return copy;
    }

    /// <summary>
    /// Two states are equal only if they have the same runtime type and every field matches. The
    /// float fields use float.Equals, so two NaN values compare equal here, unlike with ==.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj == null)
        {
            return false;
        }

        // Requires the exact runtime type, not just assignability, so a state never equals an
        // object of another type.
        if (GetType() != obj.GetType())
        {
            return false;
        }

        var other = (DrawingState2) obj;
        // Color5 fields go through Color5.Equals, and a null color equals only another null color.
        if (origin == null)
        {
            if (other.origin != null)
            {
                return false;
            }
        }
        else if (!origin.Equals(other.origin))
        {
            return false;
        }

        // Arrays compare element by element, so two states with equal but separate sample arrays
        // are equal.
        if (!ArrayHelper.ArrayEquals<float>(samples, other.samples))
        {
            return false;
        }

        if (offset == null)
        {
            if (other.offset != null)
            {
                return false;
            }
        }
        else if (!offset.Equals(other.offset))
        {
            return false;
        }

        // Text compares with ordinal, case-sensitive string equality, and null matches only null.
        if (text == null)
        {
            if (other.text != null)
            {
                return false;
            }
        }
        else if (!text.Equals(other.text))
        {
            return false;
        }

        if (visible != other.visible)
        {
            return false;
        }

        if (enabled != other.enabled)
        {
            return false;
        }

        if (kind != other.kind)
        {
            return false;
        }

        if (mode != other.mode)
        {
            return false;
        }

        if (!angle.Equals(other.angle))
        {
            return false;
        }

        if (precision != other.precision)
        {
            return false;
        }

        if (!width.Equals(other.width))
        {
            return false;
        }

        if (!height.Equals(other.height))
        {
            return false;
        }

        if (!depth.Equals(other.depth))
        {
            return false;
        }

        if (!scaleX.Equals(other.scaleX))
        {
            return false;
        }

        // The last field's result decides the outcome once every earlier field has matched.
        if (scaleY.Equals(other.scaleY))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Hash comes from a subset of the fields compared in Equals, so equal states hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        // Unchecked lets the multiply-and-add wrap on overflow instead of throwing. Example:
        // precision 5, not visible, enabled, null text gives 17*31+5=532, then 16492, then 511253,
        // then 15848843.
        unchecked
        {
            int hash = 17;
            hash = hash * 31 + precision;
            hash = hash * 31 + (visible ? 1 : 0);
            hash = hash * 31 + (enabled ? 1 : 0);
            hash = hash * 31 + (text == null ? 0 : text.GetHashCode());
            return hash;
        }
    }
}
