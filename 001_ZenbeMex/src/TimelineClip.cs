/*
 * Holds a clip's format, owner and keyframe list, plus two style values for which infinity means
 * unset. The setters pass values through afw.aceh with the geometry's format before storing them.
 * GetMiterLimit prefers the opacity field and falls back to fillAlpha, and GetPoints wraps every
 * keyframe in a KeyframeSegment with that limit. GetPath combines the keyframe opacities into a
 * NodeRecord when the clip is locked and has an enabled keyframe.
 */
using System;
using System.Collections.Generic;

internal sealed class TimelineClip : IShapeStroke, IStrokeOptions
{
    private readonly FormatKey2 format;
    private readonly List<AnchorPoint> keyframes;
    private readonly ItemKey owner;
    private bool locked;
    private bool enabled;
    private bool locked2;
    /// <summary>
    /// Positive infinity marks a value as unset; GetMiterLimit and GetPoints test for it.
    /// </summary>
    private float fillAlpha = float.PositiveInfinity;
    private float opacity = float.PositiveInfinity;
    private bool useInfiniteDefaults = true;

    public TimelineClip(FormatKey2 format, ItemKey owner)
    {
        this.format = format;
        this.owner = owner;
        this.keyframes = new List<AnchorPoint>();
    }

    public FormatKey2 GetGeometry() { return format; }

    public OpCode3 GetFill() { return GetGeometry().GetFormat(); }

    /// <summary>
    /// Returns fillAlpha, not the opacity field, which GetWeight returns.
    /// </summary>
    public float GetOpacity() { return fillAlpha; }

    public void SetFillAlpha(float value)
    {
        fillAlpha = afw.aceh(GetGeometry().GetFormat(), value);
    }

    public float GetWeight() { return opacity; }

    public void SetOpacity(float value)
    {
        opacity = afw.aceh(GetGeometry().GetFormat(), value);
    }

    /// <summary>
    /// Still infinite when both fields are unset.
    /// </summary>
    public float GetMiterLimit()
    {
        return float.IsInfinity(opacity) ? fillAlpha : opacity;
    }

    public float GetDashOffset() { return float.PositiveInfinity; }

    public List<AnchorPoint> Keyframes() { return keyframes; }

    public bool IsDashed() { return false; }

    public void SetDashed(bool value) { }

    public ItemKey Owner { get { return owner; } }

    public bool IsLocked() { return locked; }

    public void SetLocked(bool value)
    {
        locked = value;
    }

    public bool IsEnabled() { return enabled; }

    public void SetVisible(bool value)
    {
        enabled = value;
    }

    public bool IsLocked2()
    {
        return locked2;
    }

    public void SetLocked2(bool value)
    {
        locked2 = value;
    }

    public List<CommandBase> GetPoints()
    {
        List<CommandBase> points = new List<CommandBase>();
        float limit = GetMiterLimit();
        // An unset limit yields an empty list rather than segments with an infinite limit.
        if (float.IsInfinity(limit))
        {
            return points;
        }
        foreach (AnchorPoint point in Keyframes())
        {
            points.Add(new KeyframeSegment(limit, point));
        }
        return points;
    }

    public NodeRecord GetPath()
    {
        if (!IsLocked())
        {
            return null;
        }
        if (!HasEnabledPoint())
        {
            return null;
        }
        // Any dashed keyframe switches the combination from minimum to maximum.
        bool useMax = HasDashedPoint();
        float value = ComputeValue(useMax);
        if (float.IsInfinity(value))
        {
            return null;
        }
        return new NodeRecord(value, this);
    }

    private bool HasEnabledPoint()
    {
        foreach (AnchorPoint point in Keyframes())
        {
            if (point.IsEnabled())
            {
                return true;
            }
        }
        return false;
    }

    private bool HasDashedPoint()
    {
        foreach (AnchorPoint point in Keyframes())
        {
            if (point.IsDashed())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Skips keyframes with infinite opacity. For opacities 0.4, infinity and 0.7 this gives 0.4,
    /// or 0.7 when useMax is set. If no opacity is finite it gives infinity, which makes GetPath
    /// return null.
    /// </summary>
    private float ComputeValue(bool useMax)
    {
        float value = float.PositiveInfinity;
        foreach (AnchorPoint point in Keyframes())
        {
            if (!float.IsInfinity(point.GetOpacity()))
            {
                if (float.IsInfinity(value))
                {
                    value = point.GetOpacity();
                }
                else
                {
                    value = useMax ? Math.Max(value, point.GetOpacity()) : Math.Min(value, point.GetOpacity());
                }
            }
        }
        return value;
    }

    public void ResetStyle()
    {
        // Makes later ClearStyle calls write zero instead of infinity; nothing here sets the flag
        // back.
        useInfiniteDefaults = false;
    }

    public void ClearStyle()
    {
        // Both values still pass through afw.aceh, so the stored result depends on the format.
        SetFillAlpha(useInfiniteDefaults ? float.PositiveInfinity : 0.0f);
        SetOpacity(useInfiniteDefaults ? float.PositiveInfinity : 0.0f);
        SetVisible(false);
    }
}
