/*
 * Exposes a gradient fill whose properties all read and write through an inner object. The default
 * constructor uses a standalone settings object. The effect constructor wraps a gradient overlay
 * effect and forwards the inner object's change events into NotifyChanged. To add or remove a
 * stop, the code copies the current array into a list, edits the list, and assigns a new array
 * back, so the inner object always receives a whole replacement. NotifyChanged raises the handlers
 * registered on this instance and then the base RaiseChanged.
 */
using System.Collections.Generic;

[Tag]
internal sealed class GradientFill : FillDescriptor, IGradientFill, IFillable
{
    private readonly GradientFill2 fill;
    /// <summary>
    /// Multicast handler list that AddChangedHandler and RemoveChangedHandler update without a
    /// lock.
    /// </summary>
    private System.EventHandler changed;

    public GradientFill()
    {
        this.fill = new GradientFillSettings();
    }

    internal GradientFill(GradientOverlayEffect effect)
    {
        this.fill = new GradientSourceImpl(effect);
        this.fill.AddChangedHandler(new System.EventHandler((object sender, System.EventArgs e) => this.NotifyChanged()));
    }

    /// <summary>
    /// Builds a combined delegate and swaps it in only if the field still holds the value read. If
    /// another thread changed it in between, the loop retries with the newer value.
    /// </summary>
    internal void AddChangedHandler(System.EventHandler handler)
    {
        System.EventHandler eventHandler1 = this.changed;
        System.EventHandler eventHandler2;
        do
        {
            eventHandler2 = eventHandler1;
            System.EventHandler eventHandler3 = (System.EventHandler) System.Delegate.Combine((System.Delegate) eventHandler2, (System.Delegate) handler);
            eventHandler1 = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref this.changed, eventHandler3, eventHandler2);
        }
        while ((object) eventHandler1 != (object) eventHandler2);
    }

    /// <summary>
    /// Same compare-and-swap retry as AddChangedHandler, using Delegate.Remove.
    /// </summary>
    internal void RemoveChangedHandler(System.EventHandler handler)
    {
        System.EventHandler eventHandler1 = this.changed;
        System.EventHandler eventHandler2;
        do
        {
            eventHandler2 = eventHandler1;
            System.EventHandler eventHandler3 = (System.EventHandler) System.Delegate.Remove((System.Delegate) eventHandler2, (System.Delegate) handler);
            eventHandler1 = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref this.changed, eventHandler3, eventHandler2);
        }
        while ((object) eventHandler1 != (object) eventHandler2);
    }

    /// <summary>
    /// Setters here raise no event themselves. With the effect constructor, events raised by the
    /// inner object arrive through NotifyChanged.
    /// </summary>
    public SelneNo.Color Color
    {
        get => fill.Color;
        set => fill.Color = value;
    }

    public bool AlignWithLayer
    {
        get => fill.AlignWithLayer;
        set => fill.AlignWithLayer = value;
    }

    public bool Dither
    {
        get => fill.Dither;
        set => fill.Dither = value;
    }

    public bool Reverse
    {
        get => fill.Reverse;
        set => fill.Reverse = value;
    }

    public double Angle
    {
        get => fill.Angle;
        set => fill.Angle = value;
    }

    public int Scale
    {
        get => fill.Scale;
        set => fill.Scale = value;
    }

    public GradientKind GradientType
    {
        get => fill.GradientType;
        set => fill.GradientType = value;
    }

    public string GradientName
    {
        get => fill.GradientName;
        set => fill.GradientName = value;
    }

    public double HorizontalOffset
    {
        get => fill.HorizontalOffset;
        set => fill.HorizontalOffset = value;
    }

    public double VerticalOffset
    {
        get => fill.VerticalOffset;
        set => fill.VerticalOffset = value;
    }

    public override FillKind FillType => FillKind.Gradient;

    public IGradientStop[] ColorPoints
    {
        get => fill.ColorPoints;
        set => fill.ColorPoints = value;
    }

    public TransparencyPoint[] TransparencyPoints
    {
        get => fill.TransparencyPoints;
        set => fill.TransparencyPoints = value;
    }

   /// <summary>
   /// Returns a fresh list of descriptor blocks in this order: a black RGB color, a sample gradient
   /// document, a unit value of 90.0, a linear gradient-type enum, three flags set false, true and
   /// false, and an offset shape at 0,0.
   /// </summary>
   public static List<KeyedStreamBlock> CreateDefaultLayers()
   {
     List<KeyedStreamBlock> blockList = new List<KeyedStreamBlock>()
     {
       (KeyedStreamBlock) PsdDescriptorConverter.CreateRgbDescriptor(0, 0, 0),
       (KeyedStreamBlock) GradientDocument.CreateSampleDocument()
     };
     UnitValue2 angle = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312975290)));
     angle.SetValue(90.0);
     blockList.Add((KeyedStreamBlock) angle);
     blockList.Add((KeyedStreamBlock) new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312975281)), new ClassIdentifier(StringDecoder.DecodeString(312975172)), PsdDescriptorConverter.GradientTypeName(GradientKind.Linear)));
     BoolRecord firstFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975195)));
     firstFlag.SetFlag(false);
     blockList.Add((KeyedStreamBlock) firstFlag);
     BoolRecord secondFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975214)));
     secondFlag.SetFlag(true);
     blockList.Add((KeyedStreamBlock) secondFlag);
     BoolRecord thirdFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975205)));
     thirdFlag.SetFlag(false);
     blockList.Add((KeyedStreamBlock) thirdFlag);
     blockList.Add((KeyedStreamBlock) Offset3.CreateShape(StringDecoder.DecodeString(312975119), 0.0, 0.0, false));
     return blockList;
   }

    /// <summary>
    /// Appends a stop with black color, location 4096 and median 50, then returns it. Unlike
    /// AddTransparencyPoint, this method raises no change notification.
    /// </summary>
    public GradientStopSettings AddColorPoint()
    {
      ShapeStyle style = new ShapeStyle();
      style.Type = PointKind2.Custom;
      List<IGradientStop> pointList = new List<IGradientStop>((IEnumerable<IGradientStop>) this.fill.ColorPoints);
      GradientStopSettings point = new GradientStopSettings(style);
      pointList.Add((IGradientStop) point);
      point.Color = SelneNo.Color.Black;
      point.Location = 4096;
      point.MedianPointLocation = 50;
      this.fill.ColorPoints = pointList.ToArray();
      return point;
    }

   /// <summary>
   /// Appends a stop with opacity 100, location 4096 and median 50, assigns the new array,
   /// notifies, and returns the stop.
   /// </summary>
   public FillSettingsAdapter AddTransparencyPoint()
   {
     SeriesStyle style = new SeriesStyle();
     List<TransparencyPoint> pointList = new List<TransparencyPoint>((IEnumerable<TransparencyPoint>) this.fill.TransparencyPoints);
     FillSettingsAdapter point = new FillSettingsAdapter(style);
     pointList.Add((TransparencyPoint) point);
     point.Opacity = 100.0;
     point.Location = 4096;
     point.MedianPointLocation = 50;
     this.fill.TransparencyPoints = pointList.ToArray();
     this.NotifyChanged();
     return point;
   }

    /// <summary>
    /// The point is matched by value, not by reference, so when two stops hold equal values the
    /// first one is removed. Removing the last remaining stop throws. An unmatched point leaves the
    /// array unchanged but still raises a notification.
    /// </summary>
    public void RemoveTransparencyPoint(TransparencyPoint point)
    {
      int index = this.FindTransparencyPoint(point);
      if (index >= 0)
      {
        List<TransparencyPoint> pointList = new List<TransparencyPoint>((IEnumerable<TransparencyPoint>) this.fill.TransparencyPoints);
        if (pointList.Count <= 1)
          throw new System.Exception(StringDecoder.DecodeString(312976165));
        pointList.RemoveAt(index);
        this.fill.TransparencyPoints = pointList.ToArray();
      }
      this.NotifyChanged();
    }

    /// <summary>
    /// Same rules as RemoveTransparencyPoint, matching on color, location and median.
    /// </summary>
    public void RemoveColorPoint(IGradientStop point)
    {
      int index = this.FindColorPoint(point);
      if (index >= 0)
      {
        List<IGradientStop> pointList = new List<IGradientStop>((IEnumerable<IGradientStop>) this.fill.ColorPoints);
        if (pointList.Count <= 1)
          throw new System.Exception(StringDecoder.DecodeString(312976084));
        pointList.RemoveAt(index);
        this.fill.ColorPoints = pointList.ToArray();
      }
      this.NotifyChanged();
    }

    /// <summary>
    /// Passes the definition straight to the inner object's Accept.
    /// </summary>
    internal void ApplyTransform(ClassDefinition definition)
    {
      this.fill.Accept(definition);
    }

    private void NotifyChanged()
    {
      System.EventHandler eventHandler = this.changed;
      if (eventHandler != null)
        eventHandler((object) this, System.EventArgs.Empty);
      this.RaiseChanged();
    }

    private int FindColorPoint(IGradientStop point)
    {
      for (int index = 0; index < this.fill.ColorPoints.Length; ++index)
      {
        IGradientStop colorPoint = this.fill.ColorPoints[index];
        if (colorPoint.Color == point.Color && colorPoint.Location == point.Location && colorPoint.MedianPointLocation == point.MedianPointLocation)
          return index;
      }
      return -1;
    }

    private int FindTransparencyPoint(TransparencyPoint point)
    {
      for (int index = 0; index < this.fill.TransparencyPoints.Length; ++index)
      {
        TransparencyPoint transparencyPoint = this.fill.TransparencyPoints[index];
        // Opacity is a double, so values within 0.0001 of each other count as equal; location and
        // median must match exactly.
        if (System.Math.Abs(transparencyPoint.Opacity - point.Opacity) < 0.0001 && transparencyPoint.Location == point.Location && transparencyPoint.MedianPointLocation == point.MedianPointLocation)
          return index;
      }
      return -1;
    }
}
