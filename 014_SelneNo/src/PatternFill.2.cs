/*
 * Holds pattern-fill settings and calls RaiseChanged when a setter alters a value. Most setters
 * compare first and stay silent when nothing changes, but SetVisible notifies every time. Minimum
 * and maximum width are stored in the transform pair as doubles and read back rounded.
 * ApplyOptions and ApplyDefaults copy sizes, dimensions, name and id from a PsdPattern, and
 * BuildProperties assembles descriptor records from its arguments.
 */
using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Pattern fill settings that raise a change notification when modified.
/// </summary>
internal sealed class PatternFill : ObservableItem, IPictureSettings, IPolicyProvider
{
    private string title;
    private string label;
    private string caption;
    private Color fillColor;
    private int[] sizes;
    private int minHeight;
    private int maxHeight;
    private bool enabled = true;
    private double scale = 100;
    /// <summary>
    /// Starts non-null, but SetTransform accepts null, after which the width accessors throw
    /// NullReferenceException.
    /// </summary>
    private ValuePairSettings transform = new ValuePairSettings();
    private bool visible = true;

    internal PatternFill()
    {
    }

    public Color GetFillColor()
    {
        return this.fillColor;
    }

    public void SetFillColor(Color value)
    {
        // Uses Color's != operator, so setting an equal color raises nothing.
        if (value != this.fillColor)
        {
            fillColor = value;
            base.RaiseChanged();
        }
    }

    public override FillKind GetPolicy()
    {
        return FillKind.Pattern;
    }

    public bool GetEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        if (this.enabled != value)
        {
            this.enabled = value;
            this.RaiseChanged();
        }
    }

    public double GetScale()
    {
        return this.scale;
    }

    public void SetScale(double value)
    {
        // Changes within 1e-05 are ignored: with scale 100, setting 100.000001 keeps the old value
        // and raises nothing.
        if (Math.Abs(this.scale - value) > 1e-05)
        {
            this.scale = value;
            this.RaiseChanged();
        }
    }

    public bool GetVisible()
    {
        return this.visible;
    }

    public void SetVisible(bool value)
    {
        // Unlike the other setters, this raises a notification even when the value is unchanged.
        this.visible = value;
        this.RaiseChanged();
    }

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle(string value)
    {
        if (this.title != value)
        {
            this.title = value;
            this.RaiseChanged();
        }
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        if (this.label != value)
        {
            this.label = value;
            this.RaiseChanged();
        }
    }

    public string GetCaption()
    {
        return this.caption;
    }

    public void SetCaption(string value)
    {
        if (this.caption != value)
        {
            this.caption = value;
            this.RaiseChanged();
        }
    }

    public int GetMinWidth()
    {
        // The stored double is rounded: 12.6 reads as 13, and 12.5 reads as 12 because Math.Round
        // rounds halves to even.
        return (int)System.Math.Round(this.transform.FirstValue);
    }

    public void SetMinWidth(int value)
    {
        // Uses the same 1e-05 tolerance, so setting 12 over a stored 12.000001 changes nothing.
        if (Math.Abs(this.transform.FirstValue - value) > 1e-05)
        {
            this.transform.FirstValue = value;
            this.RaiseChanged();
        }
    }

    public int GetMaxWidth()
    {
        return (int)System.Math.Round(this.transform.SecondValue);
    }

    public void SetMaxWidth(int value)
    {
        if (Math.Abs(this.transform.SecondValue - value) > 1e-05)
        {
            this.transform.SecondValue = value;
            this.RaiseChanged();
        }
    }

    public int[] GetSizes()
    {
        return this.sizes;
    }

    public void SetSizes(int[] value)
    {
        // Compared by reference, so editing the current array in place and passing it back raises
        // nothing.
        if (sizes != value)
        {
            this.sizes = value;
            this.RaiseChanged();
        }
    }

    public int GetMinHeight()
    {
        return this.minHeight;
    }

    public void SetMinHeight(int value)
    {
        if (this.minHeight != value)
        {
            this.minHeight = value;
            this.RaiseChanged();
        }
    }

    public int GetMaxHeight()
    {
        return this.maxHeight;
    }

    public void SetMaxHeight(int value)
    {
        if (this.maxHeight != value)
        {
            this.maxHeight = value;
            this.RaiseChanged();
        }
    }

    internal ValuePairSettings GetTransform()
    {
        return this.transform;
    }

    internal void SetTransform(ValuePairSettings value)
    {
        // Compared by reference, so an equal but distinct pair still counts as a change.
        if (!ReferenceEquals(this.transform, value))
        {
            this.transform = value;
            this.RaiseChanged();
        }
    }

    internal void ApplyOptions(PsdPattern pattern)
    {
        // Pattern width goes to minHeight, height to maxHeight, name to label and id to caption.
        // Each setter that changes a value raises its own notification, up to five per call.
        this.SetSizes(pattern.GetPixels());
        this.SetMinHeight(pattern.Width);
        this.SetMaxHeight(pattern.Height);
        this.SetLabel(pattern.GetName());
        this.SetCaption(pattern.GetId());
    }

    public static IEnumerable<WmfObjectBase> BuildProperties(string hatchPatternName, Color hatchColor, string hatchPatternType, string gradientName, double gradientAngle, bool isSingleColorGradient, PointF vertex)
    {
        // Records are added in a fixed order: pattern name, RGB color with no alpha, named type
        // entry, angle, single-color flag and vertex point.
        List<WmfObjectBase> list = new List<WmfObjectBase>()
        {
            new DualChildRecord(new PrefixedValue(StringTable.GetString(1522727320)), new PrefixedValue(StringTable.GetString(1522726017)), new PrefixedValue(hatchPatternName)),
            PsdDescriptorWriter.CreateRgbRecord(hatchColor.R, hatchColor.G, hatchColor.B),
            PsdDescriptorWriter.CreateNamedEntry(hatchPatternType, gradientName)
        };

        NumberProperty angle = new NumberProperty(new PrefixedValue(StringTable.GetString(1522727319)));
        angle.SetValue(gradientAngle);
        list.Add(angle);

        FillStyleRecord style = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522727030)));
        style.SetFlag(isSingleColorGradient);
        list.Add(style);

        list.Add(ValuePairSettings.CreateNode(StringTable.GetString(1522727035), vertex.X, vertex.Y, false));
        return list;
    }

    internal static void ApplyDefaults(PatternFill source)
    {
        // Built from a null source. Sizes and both heights are always overwritten, while caption
        // and label are filled only when null or empty.
        PsdPattern pattern = PsdPattern.CreateFromSource(null);
        source.SetSizes(pattern.GetPixels());
        source.SetMaxHeight(pattern.Height);
        source.SetMinHeight(pattern.Width);
        if (string.IsNullOrEmpty(source.GetCaption()))
        {
            source.SetCaption(pattern.GetId());
        }

        if (string.IsNullOrEmpty(source.GetLabel()))
        {
            source.SetLabel(pattern.GetName());
        }
    }
}
