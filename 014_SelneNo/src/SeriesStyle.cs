/*
 * Holds an opacity, a location and a median point location. Each is stored in an opt-in JSON
 * field, and each setter raises Changed only when the value really changes. The values are read
 * from and written to a class descriptor whose items are matched by decoded key names. RenderQueue
 * collects scan writers and runs them in insertion order against one shared big-endian writer.
 * Each added block enqueues an optional preset-parameters writer, a scan header carrying a running
 * counter, and the data writer.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// With opt-in serialization, only the fields marked JsonProperty are written, and the event is
/// left out.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class SeriesStyle : TransparencyPoint
{
    [JsonProperty]
    private double opacity;

    [JsonProperty]
    private int location;

    [JsonProperty]
    private int medianPointLocation;

    /// <summary>
    /// The event is private, so handlers attach and detach through AddValueChanged and
    /// RemoveValueChanged.
    /// </summary>
    private event EventHandler Changed;

    internal void AddValueChanged(EventHandler handler)
    {
        this.Changed += handler;
    }

    internal void RemoveValueChanged(EventHandler handler)
    {
        this.Changed -= handler;
    }

    public double Opacity
    {
        get => this.opacity;
        set
        {
            // Opacity uses a 0.0001 tolerance. Example: going from 50 to 50.00005 stores nothing
            // and raises no event.
            if (Math.Abs(this.opacity - value) < 0.0001)
            {
                return;
            }

            this.opacity = value;
            this.OnChanged();
        }
    }

    public int Location
    {
        get => this.location;
        set
        {
            // Integer values are compared exactly, so setting the same value raises no event.
            if (this.location == value)
            {
                return;
            }

            this.location = value;
            this.OnChanged();
        }
    }

    public int MedianPointLocation
    {
        get => this.medianPointLocation;
        set
        {
            if (this.medianPointLocation == value)
            {
                return;
            }

            this.medianPointLocation = value;
            this.OnChanged();
        }
    }
    
    /// <summary>
    /// Keys that match none of the three are ignored, and if a key repeats, the last item wins. A
    /// cast throws if an item under a known key has a different block type.
    /// </summary>
    public static SeriesStyle FromSeriesCollection(ClassDefinition effect)
    {
        SeriesStyle result = new SeriesStyle();
        for (int i = 0; i < effect.GetStructures().Length; i++)
        {
            var item = effect.GetStructures()[i];
            string key = item.GetKeyName().GetClassName();
            if (key == StringDecoder.DecodeString(312980267))
            {
                UnitValue2 transparencyItem = (UnitValue2)item;
                result.Opacity = transparencyItem.GetValue();
            }
            else if (key == StringDecoder.DecodeString(312980234))
            {
                IntegerBlock contourItem = (IntegerBlock)item;
                result.Location = contourItem.GetValue();
            }
            else if (key == StringDecoder.DecodeString(312980225))
            {
                IntegerBlock contourItem0 = (IntegerBlock)item;
                result.MedianPointLocation = contourItem0.GetValue();
            }
        }

        return result;
    }

    /// <summary>
    /// Builds the three items under the same keys that FromSeriesCollection reads, with opacity
    /// marked as a percent, and wraps them in a class descriptor.
    /// </summary>
    public static KeyedStreamBlock CreateSeries(double opacity, int location, int centrDotPosition)
    {
        IntegerBlock centrDotPositionValue = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312980225)));
        centrDotPositionValue.SetValue(centrDotPosition);

        IntegerBlock locationValue = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312980234)));
        locationValue.SetValue(location);

        UnitValue2 transparencyValue = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980267)));
        transparencyValue.SetUnitType(MeasureUnit.Percent);
        transparencyValue.SetValue(opacity);
        ClassDefinition result = new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312980310)), new ClassIdentifier("gnam"), StringDecoder.DecodeString(312671224), new KeyedStreamBlock[] { transparencyValue, locationValue, centrDotPositionValue });
        return result;
    }

    /// <summary>
    /// This is the reverse of FromSeriesCollection, using the current property values.
    /// </summary>
    public KeyedStreamBlock ToSeries()
    {
        double opacity = this.Opacity;
        int location = this.Location;
        var centerDotPosition = this.MedianPointLocation;
        return CreateSeries(opacity, location, centerDotPosition);
    }

    private void OnChanged()
    {
        this.Changed?.Invoke(this, EventArgs.Empty);
    }
}

internal sealed class RenderQueue
{
    private readonly BigEndianStreamWriter bitmapBounds;

    private readonly List<ScanCodecBase> actions;

    /// <summary>
    /// Incremented before each scan header, so the first header gets 1, the second 2, and so on.
    /// </summary>
    private int deaImageCounter;

    public RenderQueue(BigEndianStreamWriter bitmapBounds)
    {
        this.bitmapBounds = bitmapBounds;
        this.actions = new List<ScanCodecBase>();
    }

    /// <summary>
    /// Runs every queued action in the order added. The list is not cleared, so a second call
    /// writes everything again.
    /// </summary>
    public void Execute()
    {
        for (int i = 0; i < this.actions.Count; i++)
        {
            this.actions[i].Process(this.bitmapBounds);
        }
    }

    public void Enqueue(ScanCodecBase action)
    {
        this.actions.Add(action);
    }

    /// <summary>
    /// The enqueue order is preset parameters (if any), then the scan header, then the data.
    /// Interleave mode 0 gives one component per scan; otherwise the scan carries the header's
    /// component count.
    /// </summary>
    public void AddIndexedBlock(int blendingMode, IList<byte> mask, int bitsPerPixel, JpegLsScanHeader effect)
    {
        if (effect.GetPresetParameters() != null)
        {
            this.Enqueue(RenderFactory.CreatePresetParametersWriter(effect.GetPresetParameters()));
        }

        this.deaImageCounter++;
        int imageCounter = (effect.GetInterleaveMode() == 0) ? 1 : effect.GetComponentCount();
        this.Enqueue(RenderFactory.CreateScanHeaderWriter(
            this.deaImageCounter,
            imageCounter,
            effect.GetResetInterval(),
            effect.GetInterleaveMode()));
        this.Enqueue(new ImageDataFilter(blendingMode, mask, bitsPerPixel, effect));
    }

    /// <summary>
    /// Same sequence as AddIndexedBlock, but a single ScanWriter carries all the masks and blending
    /// modes for the scan.
    /// </summary>
    public void AddIndexedBlocks(IList<byte>[] masks, int[] blendingModes, JpegLsScanHeader effect)
    {
        if (effect.GetPresetParameters() != null)
        {
            this.Enqueue(RenderFactory.CreatePresetParametersWriter(effect.GetPresetParameters()));
        }

        this.deaImageCounter++;
        int imageCounter = (effect.GetInterleaveMode() == 0) ? 1 : effect.GetComponentCount();
        this.Enqueue(RenderFactory.CreateScanHeaderWriter(
            this.deaImageCounter,
            imageCounter,
            effect.GetResetInterval(),
            effect.GetInterleaveMode()));
        this.Enqueue(new ScanWriter(masks, blendingModes, effect));
    }
}
