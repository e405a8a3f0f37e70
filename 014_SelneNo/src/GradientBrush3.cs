using System;
using System.Collections.Generic;
using System.Threading;
using SelneNo;

/// <summary>
/// Provides settings for gradient fill style.
/// </summary>
[LabelAttribute]
internal sealed class GradientBrush3 : ObservableItem, IStyledObject, IPolicyProvider
{
    /// <summary>
    /// Every colour, flag, size, stop and factor accessor delegates to this inner style; this class
    /// holds no copies.
    /// </summary>
    private readonly HatchBase innerStyle;

    private EventHandler changed;

    /// <summary>
    /// Instantiates a new instance providing a set of default settings to be used with gradient fill style.
    /// </summary>
    public GradientBrush3()
    {
        // The default constructor does not subscribe to inner changes, unlike the options
        // constructor.
        innerStyle = new GradientFill();
    }

    internal GradientBrush3(GradientOverlayOptions options)
    {
        innerStyle = new ImageStyleAdapter(options);
        innerStyle.AddChanged(OnInnerStyleChanged);
    }

    internal void AddChangedHandler(EventHandler handler)
    {
        // Lock-free add: the combine is retried until no other thread changed the field in
        // between, so no handler is lost.
        EventHandler current = changed;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler combined =
                (EventHandler)Delegate.Combine(previous, handler);
            current =
                Interlocked.CompareExchange(ref changed, combined, previous);
        } while (!ReferenceEquals(current, previous));
    }

    internal void RemoveChangedHandler(EventHandler handler)
    {
        // Same retry loop as adding; removing a handler that is not subscribed leaves the list
        // unchanged.
        EventHandler current = changed;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler remaining =
                (EventHandler)Delegate.Remove(previous, handler);
            current =
                Interlocked.CompareExchange(ref changed, remaining, previous);
        } while (!ReferenceEquals(current, previous));
    }

    /// <summary>
    /// Gets the colour.
    /// </summary>
    public Color GetColor()
    {
        return innerStyle.GetColor();
    }

    /// <summary>
    /// Sets the colour.
    /// </summary>
    /// <param name="value">The colour.</param>
    public void SetColor(Color value)
    {
        innerStyle.SetColor(value);
    }

    /// <summary>
    /// Gets the first flag.
    /// </summary>
    public bool GetFlag1()
    {
        return innerStyle.GetFlag1();
    }

    /// <summary>
    /// Sets the first flag.
    /// </summary>
    /// <param name="value">The flag value.</param>
    public void SetFlag1(bool value)
    {
        innerStyle.SetFlag1(value);
    }

    /// <summary>
    /// Gets the second flag.
    /// </summary>
    public bool GetFlag2()
    {
        return innerStyle.GetFlag2();
    }

    /// <summary>
    /// Sets the second flag.
    /// </summary>
    /// <param name="value">The flag value.</param>
    public void SetFlag2(bool value)
    {
        innerStyle.SetFlag2(value);
    }

    /// <summary>
    /// Gets the third flag.
    /// </summary>
    public bool GetFlag3()
    {
        return innerStyle.GetFlag3();
    }

    /// <summary>
    /// Sets the third flag.
    /// </summary>
    /// <param name="value">The flag value.</param>
    public void SetFlag3(bool value)
    {
        innerStyle.SetFlag3(value);
    }

    /// <summary>
    /// Gets the weight.
    /// </summary>
    public double GetWeight()
    {
        return innerStyle.GetWeight();
    }

    /// <summary>
    /// Sets the weight.
    /// </summary>
    /// <param name="value">The weight.</param>
    public void SetWeight(double value)
    {
        innerStyle.SetWeight(value);
    }

    /// <summary>
    /// Gets the index.
    /// </summary>
    public int GetIndex()
    {
        return innerStyle.GetIndex();
    }

    /// <summary>
    /// Sets the index.
    /// </summary>
    /// <param name="value">The index.</param>
    public void SetIndex(int value)
    {
        innerStyle.SetIndex(value);
    }

    /// <summary>
    /// Gets the gradient shape.
    /// </summary>
    public GradientShape GetPalette()
    {
        return innerStyle.GetPalette();
    }

    /// <summary>
    /// Sets the gradient shape.
    /// </summary>
    /// <param name="value">The gradient shape.</param>
    public void SetPalette(GradientShape value)
    {
        innerStyle.SetPalette(value);
    }

    /// <summary>
    /// Gets the gradient name.
    /// </summary>
    public string GetName()
    {
        return innerStyle.GetName();
    }

    /// <summary>
    /// Sets the gradient name.
    /// </summary>
    /// <param name="value">Gradient name.</param>
    public void SetName(string value)
    {
        innerStyle.SetName(value);
    }

    /// <summary>
    /// Gets the minimum size.
    /// </summary>
    public double GetMinSize()
    {
        return innerStyle.GetMinSize();
    }

    /// <summary>
    /// Sets the minimum size.
    /// </summary>
    /// <param name="value">The minimum size.</param>
    public void SetMinSize(double value)
    {
        innerStyle.SetMinSize(value);
    }

    /// <summary>
    /// Gets the maximum size.
    /// </summary>
    public double GetMaxSize()
    {
        return innerStyle.GetMaxSize();
    }

    /// <summary>
    /// Sets the maximum size.
    /// </summary>
    /// <param name="value">The maximum size.</param>
    public void SetMaxSize(double value)
    {
        innerStyle.SetMaxSize(value);
    }

    /// <summary>
    /// Gets the fill kind of this style.
    /// </summary>
    public override FillKind GetPolicy()
    {
        return FillKind.Gradient;
    }

    /// <summary>
    /// Gets collection of gradient color stops.
    /// </summary>
    public IColorStop[] GetSwatches()
    {
        return innerStyle.GetSwatches();
    }

    /// <summary>
    /// Sets collection of gradient color stops.
    /// </summary>
    /// <param name="value">Array of gradient color stops.</param>
    public void SetSwatches(IColorStop[] value)
    {
        innerStyle.SetSwatches(value);
    }

    /// <summary>
    /// Gets collection of gradient factors.
    /// </summary>
    public IMetrics[] GetLayers()
    {
        return innerStyle.GetLayers();
    }

    /// <summary>
    /// Sets collection of gradient factors.
    /// </summary>
    /// <param name="value">Array of gradient factors.</param>
    public void SetLayers(IMetrics[] value)
    {
        innerStyle.SetLayers(value);
    }

    /// <summary>
    /// Gets default collection of gradient properties.
    /// </summary>
    public static List<WmfObjectBase> CreateDefaultStops()
    {
        // Order of the defaults is part of the result: colour record, default entry, angle of 90,
        // linear type, three flags, then a zero pair.
        var properties = new List<WmfObjectBase> { PsdDescriptorWriter.CreateRgbRecord(0, 0, 0), WebpDocument.CreateDefault() };

        var numberProperty = new NumberProperty(new PrefixedValue(StringTable.GetString(1522727423)));
        numberProperty.aykb(90d);

        properties.Add(numberProperty);
        properties.Add(new DualChildRecord(new PrefixedValue(StringTable.GetString(1522727392)), new PrefixedValue(StringTable.GetString(1522727381)), PsdDescriptorWriter.GetGradientTypeName(GradientShape.Linear)));

        var firstFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522727390)));
        firstFlag.SetFlag(false);

        properties.Add(firstFlag);

        var secondFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522727363)));
        secondFlag.SetFlag(true);

        properties.Add(secondFlag);

        var thirdFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522727348)));
        thirdFlag.SetFlag(false);

        properties.Add(thirdFlag);
        properties.Add(ValuePairSettings.CreateNode(StringTable.GetString(1522727330), 0d, 0d, false));

        return properties;
    }

    /// <summary>
    /// Adds a new color stop to the gradient color stops collection.
    /// </summary>
    public PaintOptions AddColorStop()
    {
        var effect = new ShadowEffect();
        effect.SetStyle(ColorStopMode.Custom);

        // The swatch array is copied into a list and written back whole, so the inner style sees
        // one replacement, not an in-place edit.
        var stops = new List<IColorStop>(innerStyle.GetSwatches());
        var stop = new PaintOptions(effect);

        stops.Add(stop);
        stop.SetColor(Color.Black);
        // New stops start black at offset 4096 and index 50.
        stop.SetOffset(4096);
        stop.SetIndex(50);
        // Unlike the other add and remove methods, this does not call OnChanged.
        innerStyle.SetSwatches(stops.ToArray());

        return stop;
    }

    /// <summary>
    /// Adds a new gradient factor to the gradient factors collection.
    /// </summary>
    public ScalarSettingsAdapter AddOffsetStop()
    {
        var settings = new BorderSettings();
        var factors = new List<IMetrics>(innerStyle.GetLayers());

        var factor = new ScalarSettingsAdapter(settings);
        factors.Add(factor);
        // New factors start with scale 100, depth 4096 and priority 50.
        factor.SetScale(100d);
        factor.SetDepth(4096);
        factor.SetPriority(50);
        innerStyle.SetLayers(factors.ToArray());

        OnChanged();

        return factor;
    }

    /// <summary>
    /// Removes gradient factor item from gradient factors collection.
    /// </summary>
    /// <param name="factor">Gradient factor to remove.</param>
    public void RemoveOffsetStop(IMetrics factor)
    {
        // Factors are matched by value, not reference, so the first equal factor is removed even
        // if another instance was passed.
        int index = FindLayerIndex(factor);
        if (index >= 0)
        {
            var factors = new List<IMetrics>(innerStyle.GetLayers());
            // The last remaining factor cannot be removed; the check runs only when a match was
            // found.
            if (factors.Count <= 1)
            {
                throw new Exception(StringTable.GetString(1522726004));
            }

            factors.RemoveAt(index);
            innerStyle.SetLayers(factors.ToArray());
        }

        // Raised even when nothing matched and nothing was removed.
        OnChanged();
    }

    /// <summary>
    /// Removes gradient color stop item from gradient color stops collection.
    /// </summary>
    /// <param name="stop">Color stop to remove.</param>
    public void RemoveColorStop(IColorStop stop)
    {
        // Stops are matched by colour, offset and index, so the first equal stop is removed.
        int index = FindSwatchIndex(stop);
        if (index >= 0)
        {
            var stops = new List<IColorStop>(innerStyle.GetSwatches());
            // A gradient must keep at least one colour stop.
            if (stops.Count <= 1)
            {
                throw new Exception(StringTable.GetString(1522725957));
            }

            stops.RemoveAt(index);
            innerStyle.SetSwatches(stops.ToArray());
        }

        OnChanged();
    }

    internal void ApplyEntity(NamedGroupRecord entity)
    {
        innerStyle.ApplyStyle(entity);
    }

    private void OnChanged()
    {
        // Copied to a local first so a handler removed on another thread between the check and the
        // call cannot cause a null call.
        EventHandler handler = changed;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }

        // Both the local event and the base class notification fire on each change.
        RaiseChanged();
    }

    private int FindSwatchIndex(IColorStop stop)
    {
        for (int index = 0; index < innerStyle.GetSwatches().Length; index++)
        {
            IColorStop candidate = innerStyle.GetSwatches()[index];
            if (candidate.GetColor() == stop.GetColor() && candidate.GetOffset() == stop.GetOffset() && candidate.GetIndex() == stop.GetIndex())
            {
                return index;
            }
        }

        return -1;
    }

    private int FindLayerIndex(IMetrics factor)
    {
        for (int index = 0; index < innerStyle.GetLayers().Length; index++)
        {
            IMetrics candidate = innerStyle.GetLayers()[index];
            // Scale is compared within 0.0001 because it is a double; depth and priority must
            // match exactly.
            if (Math.Abs(candidate.GetScale() - factor.GetScale()) < 0.0001 && candidate.GetDepth() == factor.GetDepth() && candidate.GetPriority() == factor.GetPriority())
            {
                return index;
            }
        }

        return -1;
    }

    private void OnInnerStyleChanged(object sender, EventArgs e)
    {
        OnChanged();
    }
}
