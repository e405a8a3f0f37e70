/*
 * Holds the settings of a gradient fill. Each notifying property setter calls RaiseChanged only
 * when the new value differs from the current one. ColorPoints and TransparencyPoints are plain
 * assignments that raise nothing. Accept rebuilds the internal GradientDocument from the current
 * stops and name, then lays it out against the given block. While rebuilding, handlers are removed
 * from the document's existing stops and attached to the rebuilt ones, so later edits to those
 * stops raise RaiseChanged through OnStopChanged.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[TagAttribute]
internal sealed class GradientFillSettings : GradientFill2
{
    private Color color;
    private bool alignWithLayer;
    private bool dither;
    private bool reverse;
    private double angle;
    private int scale;
    private GradientKind gradientType;
    private double horizontalOffset;
    private double verticalOffset;
    private IGradientStop[] colorPoints;
    private TransparencyPoint[] transparencyPoints;
    private Offset3 offset;
    private GradientDocument document;
    private string gradientName;

    /// <summary>
    /// Scale starts at 100, the points come from GradientOverlayEffect's defaults, and the name is
    /// decoded. Angle, offsets, flags, color and gradient type keep their default values.
    /// </summary>
    public GradientFillSettings()
    {
        this.offset = new Offset3();
        this.document = new GradientDocument();
        this.scale = 100;
        this.gradientName = StringDecoder.DecodeString(312974460);
        this.colorPoints = GradientOverlayEffect.CreateDefaultColorPoints();
        this.transparencyPoints = GradientOverlayEffect.CreateDefaultTransparencyPoints();
    }

    /// <summary>
    /// As in every notifying setter below, an equal value returns early, so no change event fires.
    /// </summary>
    public override Color Color
    {
        get
        {
            return this.color;
        }
        set
        {
            if (this.color == value)
            {
                return;
            }
            this.color = value;
            this.RaiseChanged();
        }
    }

    public override bool AlignWithLayer
    {
        get
        {
            return this.alignWithLayer;
        }
        set
        {
            if (this.alignWithLayer == value)
            {
                return;
            }
            this.alignWithLayer = value;
            this.RaiseChanged();
        }
    }

    public override bool Dither
    {
        get
        {
            return this.dither;
        }
        set
        {
            if (this.dither == value)
            {
                return;
            }
            this.dither = value;
            this.RaiseChanged();
        }
    }

    public override bool Reverse
    {
        get
        {
            return this.reverse;
        }
        set
        {
            if (this.reverse == value)
            {
                return;
            }
            this.reverse = value;
            this.RaiseChanged();
        }
    }

    public override double Angle
    {
        get
        {
            return this.angle;
        }
        set
        {
            if (this.angle == value)
            {
                return;
            }
            // The range -180 to 180 is inclusive. A value such as 180.5 throws ResourceException2
            // and leaves the angle unchanged.
            if (value < -180.0 || value > 180.0)
            {
                throw new ResourceException2(StringDecoder.DecodeString(312974348));
            }
            this.angle = value;
            this.RaiseChanged();
        }
    }

    public override int Scale
    {
        get
        {
            return this.scale;
        }
        set
        {
            if (this.scale == value)
            {
                return;
            }
            // Only whole values from 1 to 1000 are accepted. A value of 0 throws and keeps the
            // previous scale.
            if (value < 1 || value > 1000)
            {
                throw new ResourceException2(StringDecoder.DecodeString(312974394));
            }
            this.scale = value;
            this.RaiseChanged();
        }
    }

    public override GradientKind GradientType
    {
        get
        {
            return this.gradientType;
        }
        set
        {
            if (this.gradientType == value)
            {
                return;
            }
            this.gradientType = value;
            this.RaiseChanged();
        }
    }

    public override string GradientName
    {
        get
        {
            return this.gradientName;
        }
        set
        {
            // String equality compares contents, so assigning an equal but distinct string raises
            // nothing.
            if (this.gradientName == value)
            {
                return;
            }
            this.gradientName = value;
            this.RaiseChanged();
        }
    }

    /// <summary>
    /// Opacity stops are rebuilt before color stops, and then the name is set. The cast that
    /// follows throws InvalidCastException if block is not a ClassDefinition, and by then the
    /// document has already been updated.
    /// </summary>
    public override void Accept(KeyedStreamBlock block)
    {
        this.document.SetOpacityStops(this.BuildOpacityStops(this.transparencyPoints));
        this.document.SetColorStops(this.BuildColorStops(this.colorPoints));
        this.document.SetName(this.gradientName);
        ClassDefinition layerInfo = (ClassDefinition)block;
        this.document.ApplyLayout(layerInfo);
    }

    public override double HorizontalOffset
    {
        get
        {
            return this.horizontalOffset;
        }
        set
        {
            if (this.horizontalOffset == value)
            {
                return;
            }
            this.horizontalOffset = value;
            this.RaiseChanged();
        }
    }

    public override double VerticalOffset
    {
        get
        {
            return this.verticalOffset;
        }
        set
        {
            if (this.verticalOffset == value)
            {
                return;
            }
            this.verticalOffset = value;
            this.RaiseChanged();
        }
    }

    public FillKind GetFillKind()
    {
        return FillKind.Gradient;
    }

    /// <summary>
    /// Replacing the array raises no change event. The document sees the new stops only at the next
    /// Accept.
    /// </summary>
    public override IGradientStop[] ColorPoints
    {
        get
        {
            return this.colorPoints;
        }
        set
        {
            this.colorPoints = value;
        }
    }

    public override TransparencyPoint[] TransparencyPoints
    {
        get
        {
            return this.transparencyPoints;
        }
        set
        {
            this.transparencyPoints = value;
        }
    }

    /// <summary>
    /// When the document already holds a list, that same instance is cleared and refilled. The
    /// attach step, which reads the document's list, therefore reaches the new stops. Detaching
    /// first keeps the stops being dropped from forwarding changes. Each input point is copied into
    /// a new ShapeStyle marked Custom.
    /// </summary>
    private List<ShapeStyle> BuildColorStops(IGradientStop[] points)
    {
        this.DetachColorStopHandlers();
        List<ShapeStyle> list = this.document.GetColorStops();
        if (list == null)
        {
            list = new List<ShapeStyle>();
        }
        list.Clear();
        for (int i = 0; i < points.Length; i++)
        {
            ShapeStyle item = new ShapeStyle();
            item.Color = points[i].Color;
            item.Location = points[i].Location;
            item.MedianPointLocation = points[i].MedianPointLocation;
            item.Type = PointKind2.Custom;
            list.Add(item);
        }
        this.AttachColorStopHandlers();
        return list;
    }

    /// <summary>
    /// Removal relies on delegate equality: a new EventHandler for OnStopChanged on this same
    /// instance matches the one added earlier.
    /// </summary>
    private void DetachColorStopHandlers()
    {
        if (this.document == null)
        {
            return;
        }
        if (this.document.GetColorStops() == null)
        {
            return;
        }
        foreach (ShapeStyle item in this.document.GetColorStops())
        {
            item.RemoveChangedHandler(new EventHandler(this.OnStopChanged));
        }
    }

    private void DetachOpacityStopHandlers()
    {
        if (this.document == null)
        {
            return;
        }
        if (this.document.GetOpacityStops() == null)
        {
            return;
        }
        foreach (SeriesStyle item in this.document.GetOpacityStops())
        {
            item.RemoveValueChanged(new EventHandler(this.OnStopChanged));
        }
    }

    private void AttachOpacityStopHandlers()
    {
        if (this.document == null)
        {
            return;
        }
        if (this.document.GetOpacityStops() == null)
        {
            return;
        }
        foreach (SeriesStyle item in this.document.GetOpacityStops())
        {
            item.AddValueChanged(new EventHandler(this.OnStopChanged));
        }
    }

    private void AttachColorStopHandlers()
    {
        if (this.document == null)
        {
            return;
        }
        if (this.document.GetColorStops() == null)
        {
            return;
        }
        foreach (ShapeStyle item in this.document.GetColorStops())
        {
            item.AddChangedHandler(new EventHandler(this.OnStopChanged));
        }
    }

    /// <summary>
    /// Any change to a single stop is reported as a change of the whole fill.
    /// </summary>
    private void OnStopChanged(object sender, EventArgs e)
    {
        this.RaiseChanged();
    }

    /// <summary>
    /// Sizes the array from the document's current color stop count. The document's list must not
    /// be null at that point.
    /// </summary>
    private IGradientStop[] GetColorPointsFromDocument()
    {
        IGradientStop[] array = new IGradientStop[this.document.GetColorStops().Count];
        for (int i = 0; i < this.document.GetColorStops().Count; i++)
        {
            array[i] = this.document.GetColorStops()[i];
        }
        return array;
    }

    private TransparencyPoint[] GetTransparencyPointsFromDocument()
    {
        TransparencyPoint[] array = new TransparencyPoint[this.document.GetOpacityStops().Count];
        for (int i = 0; i < this.document.GetOpacityStops().Count; i++)
        {
            array[i] = this.document.GetOpacityStops()[i];
        }
        return array;
    }

    /// <summary>
    /// Mirrors BuildColorStops for opacity stops. Opacity, location and median point are copied
    /// into new SeriesStyle items, and no point type is set.
    /// </summary>
    private List<SeriesStyle> BuildOpacityStops(TransparencyPoint[] points)
    {
        this.DetachOpacityStopHandlers();
        List<SeriesStyle> list = this.document.GetOpacityStops();
        if (list == null)
        {
            list = new List<SeriesStyle>();
        }
        list.Clear();
        for (int i = 0; i < points.Length; i++)
        {
            SeriesStyle item = new SeriesStyle();
            item.Opacity = points[i].Opacity;
            item.Location = points[i].Location;
            item.MedianPointLocation = points[i].MedianPointLocation;
            list.Add(item);
        }
        this.AttachOpacityStopHandlers();
        return list;
    }
}
