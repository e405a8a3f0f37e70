/*
 * Wraps an inner shape object and hands every color, visibility, lock, selection, opacity, layer,
 * dash, name, rotation, scale, stop and segment get and set straight to it. Stops and segments are
 * edited by copying the inner array into a list, changing the list and writing a new array back.
 * Changes are reported through NotifyChanged, which fires this class's own event and then the base
 * notifier. The ViewSettings constructor also routes the inner object's change event there.
 */
using System;
using System.Collections.Generic;

using ZenviNor;

/// <summary>
/// Gradient fill that forwards its settings to an inner shape and reports every change
/// </summary>
[StringValue]
internal sealed class GradientFillWrapper : ChangeNotifier4, IGraphicStyle, IDataProvider2
{
    /// <summary>
    /// Assigned only in a constructor; the getters and setters delegate to it, so this wrapper
    /// keeps no copies of those values.
    /// </summary>
    private readonly BindableShape inner;

    /// <summary>
    /// Kept apart from the base class notification; handlers attach through AddChangedHandler2 and
    /// RemoveChangedHandler2.
    /// </summary>
    private event EventHandler changed;

    /// <summary>
    /// No subscription to the inner shape is made here, so only the methods below that call
    /// NotifyChanged report changes.
    /// </summary>
    public GradientFillWrapper()
    {
        this.inner = new StyledShape2();
    }

    internal GradientFillWrapper(ViewSettings settings)
    {
        this.inner = new PropertyForwarder(settings);
        // Any change event the inner forwarder raises is passed through OnInnerChanged to
        // NotifyChanged.
        this.inner.AddChangedHandler(new EventHandler(this.OnInnerChanged));
    }

    internal void AddChangedHandler2(EventHandler handler)
    {
        this.changed += handler;
    }

    internal void RemoveChangedHandler2(EventHandler handler)
    {
        this.changed -= handler;
    }

    public Color GetColor()
    {
        return this.inner.GetColor();
    }

    public void SetColor(Color value)
    {
        this.inner.SetColor(value);
    }

    public bool IsVisible()
    {
        return this.inner.IsVisible();
    }

    public void SetVisible(bool value)
    {
        this.inner.SetVisible(value);
    }

    public bool IsLocked()
    {
        return this.inner.IsLocked();
    }

    public void SetLocked(bool value)
    {
        this.inner.SetLocked(value);
    }

    public bool IsSelected()
    {
        return this.inner.IsSelected();
    }

    public void SetSelected(bool value)
    {
        this.inner.SetSelected(value);
    }

    public double GetOpacity()
    {
        return this.inner.GetOpacity();
    }

    public void SetOpacity(double value)
    {
        this.inner.SetOpacity(value);
    }

    public int GetLayer()
    {
        return this.inner.GetLayer();
    }

    public void SetLayer(int value)
    {
        this.inner.SetLayer(value);
    }

    public GradientKind GetDash()
    {
        return this.inner.GetDash();
    }

    public void SetDash(GradientKind value)
    {
        this.inner.SetDash(value);
    }

    public string GetName()
    {
        return this.inner.GetName();
    }

    public void SetName(string value)
    {
        this.inner.SetName(value);
    }

    public double GetRotation()
    {
        return this.inner.GetRotation();
    }

    public void SetRotation(double value)
    {
        this.inner.SetRotation(value);
    }

    public double GetScale()
    {
        return this.inner.GetScale();
    }

    public void SetScale(double value)
    {
        this.inner.SetScale(value);
    }

    public override PaintType GetSource()
    {
        return PaintType.Gradient;
    }

    public IPenSettings[] GetStops()
    {
        return this.inner.GetStops();
    }

    public void SetStops(IPenSettings[] value)
    {
        this.inner.SetStops(value);
    }

    public IScaleSettings[] GetSegments()
    {
        return this.inner.GetSegments();
    }

    public void SetSegments(IScaleSettings[] value)
    {
        this.inner.SetSegments(value);
    }

    /// <summary>
    /// Builds the default descriptor items of a linear gradient
    /// </summary>
    public static List<ContainerSegment> BuildDefaultEffects()
    {
        // Items are added in a fixed order: the RGB descriptor, the sample block, the angle, the
        // gradient type, three ExtensionBlock items and a final node.
        List<ContainerSegment> effects = new List<ContainerSegment>
        {
            PsdDescriptorMapper.CreateRgbDescriptor(0, 0, 0),
            HatchBlock.CreateSampleBlock()
        };

        ParameterRecord angle = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923671178)));
        // The angle is 90; the three ExtensionBlock items below are disabled, enabled and
        // disabled, in that order.
        angle.SetWidth(90d);
        effects.Add(angle);

        effects.Add(new DualStringLayer(
            new CadName(ResourceStrings2.GetString(-923390619)),
            new CadName(ResourceStrings2.GetString(-923671173)),
            PsdDescriptorMapper.GetGradientTypeName(GradientKind.Linear)));

        ExtensionBlock first = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923671232)));
        first.SetEnabled(false);
        effects.Add(first);

        ExtensionBlock second = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923671211)));
        second.SetEnabled(true);
        effects.Add(second);

        ExtensionBlock third = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923671206)));
        third.SetEnabled(false);
        effects.Add(third);

        effects.Add(ValuePair5.CreateNode(ResourceStrings2.GetString(-923671244), 0d, 0d, false));

        return effects;
    }

    /// <summary>
    /// Appends a black color stop and returns it
    /// </summary>
    public ColorStyle CreateDefaultBrush()
    {
        FillStyle fill = new FillStyle();
        fill.SetFillKind(FillKind.UserDefined);

        // The inner array is copied, so the new stop only takes effect once the list is written
        // back below.
        List<IPenSettings> stops = new List<IPenSettings>(this.inner.GetStops());
        ColorStyle stop = new ColorStyle(fill);
        stops.Add(stop);
        // These are set after adding, but the list holds the same object, so the values end up in
        // the array written back.
        stop.SetColor(Color.Black);
        stop.SetWidth(4096);
        stop.SetDashStyle(50);
        // Like CreateDefaultStroke, this raises a change notification.
        this.inner.SetStops(stops.ToArray());
        this.NotifyChanged();

        return stop;
    }

    /// <summary>
    /// Appends a fully opaque stop, reports the change and returns the stop
    /// </summary>
    public ValueAdapter CreateDefaultStroke()
    {
        // Same copy, append and write-back steps as CreateDefaultBrush, applied to segments; the
        // new segment gets scale 100, dpi 4096 and quality 50.
        MeasurementModel model = new MeasurementModel();

        List<IScaleSettings> segments = new List<IScaleSettings>(this.inner.GetSegments());
        ValueAdapter segment = new ValueAdapter(model);
        segments.Add(segment);
        segment.SetScale(100d);
        segment.SetDpi(4096);
        segment.SetQuality(50);
        this.inner.SetSegments(segments.ToArray());
        this.NotifyChanged();

        return segment;
    }

    public void RemoveStop(IScaleSettings segment)
    {
        // Matching is by value, not by reference, so the first equal segment is removed. With two
        // segments at scale 100, dpi 4096 and quality 50, passing the second one removes index 0.
        int index = this.FindSegment(segment);
        if (index >= 0)
        {
            List<IScaleSettings> segments = new List<IScaleSettings>(this.inner.GetSegments());
            // A match means the list is not empty, so this rejects removing the last segment; the
            // throw comes before SetSegments, which leaves the inner array unchanged.
            if (segments.Count <= 1)
            {
                throw new Exception(ResourceStrings2.GetString(-923666150));
            }

            segments.RemoveAt(index);
            this.inner.SetSegments(segments.ToArray());
        }

        // Runs even when no match was found, so a removal that found nothing still notifies
        // listeners.
        this.NotifyChanged();
    }

    public void RemoveEffect(IPenSettings stop)
    {
        // Stops match on color, width and dash style; as in RemoveStop, the first equal stop is
        // removed and the last one cannot be.
        int index = this.FindStop(stop);
        if (index >= 0)
        {
            List<IPenSettings> stops = new List<IPenSettings>(this.inner.GetStops());
            if (stops.Count <= 1)
            {
                throw new Exception(ResourceStrings2.GetString(-923665717));
            }

            stops.RemoveAt(index);
            this.inner.SetStops(stops.ToArray());
        }

        this.NotifyChanged();
    }

    internal void SetOptions(PsdResourceBlock options)
    {
        this.inner.SetOptions(options);
    }

    private void NotifyChanged()
    {
        // Copying to a local keeps the null check and the call on the same delegate if a handler
        // is removed in between.
        EventHandler handler = this.changed;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }

        // The base class notification follows this class's own event, so both sets of listeners
        // hear each call.
        this.RaiseChanged();
    }

    private int FindStop(IPenSettings stop)
    {
        for (int i = 0; i < this.inner.GetStops().Length; i++)
        {
            IPenSettings current = this.inner.GetStops()[i];
            if (current.GetColor() == stop.GetColor()
                && current.GetWidth() == stop.GetWidth()
                && current.GetDashStyle() == stop.GetDashStyle())
            {
                return i;
            }
        }

        return -1;
    }

    private int FindSegment(IScaleSettings segment)
    {
        for (int i = 0; i < this.inner.GetSegments().Length; i++)
        {
            IScaleSettings current = this.inner.GetSegments()[i];
            // Scale is compared with a 0.0001 tolerance, so 100 and 100.00005 match; dpi and
            // quality must be equal.
            if (Math.Abs(current.GetScale() - segment.GetScale()) < 0.0001
                && current.GetDpi() == segment.GetDpi()
                && current.GetQuality() == segment.GetQuality())
            {
                return i;
            }
        }

        return -1;
    }

    private void OnInnerChanged(object sender, EventArgs e)
    {
        this.NotifyChanged();
    }
}
