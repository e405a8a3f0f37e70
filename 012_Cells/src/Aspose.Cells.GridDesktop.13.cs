/*
 * Holds line and fill formatting (colour, transparency, width, dash, cap, join, arrows, fill
 * state) in three stores: a CellColor, an attribute set keyed by PropertyKey that is created on
 * demand, and a packed flags integer next to an integer width. A public setter first writes its
 * value through an internal Store method, which usually calls NotifyChanged. When the target is an
 * ObjectStateHolder wrapping an ElementSpec, the setter then writes the same value into the entry
 * of each point through the same Store method. Getters return fixed or computed defaults when
 * nothing is stored. Copy, compare and apply methods move formatting between entries or from a
 * ColumnFormatter2.
 */
using System;

internal class PixelEntry {
  [TrackedAttribute]
  protected object target;
  [TrackedAttribute]
  private Workbook workbook;
  [TrackedAttribute]
  private ChartItem chartItem;
  /// <summary>
  /// Stays null until EnsureAttributes runs; several getters call EnsureAttributes, so reading a
  /// value can create an empty set.
  /// </summary>
  private AttributeSet4 attributes;
  internal CellColor properties;
  /// <summary>
  /// Width as an integer; WidthPreset compares it against fixed thresholds, and the point-based
  /// accessors convert it with UnitConverter3.msu.
  /// </summary>
  internal int widthEmu;
  /// <summary>
  /// Packed state: bits 0–3 hold the fill type code, bits 4–7 the dash code, and 0x100, 0x200,
  /// 0x400 and 0x800 mark fill, width, colour and dash as explicitly changed.
  /// </summary>
  private int flags;
  /// <summary>
  /// Created on demand by ExtraFormat or CopyFrom and bound to this entry and its workbook.
  /// </summary>
  private GradientEditor gradientEditor;

  /// <summary>
  /// The workbook is resolved through chartItem only when chartItem is non-null; with no chartItem
  /// it stays null, and WidthInPixels then falls back to 96 dpi.
  /// </summary>
  internal PixelEntry(ChartItem chartItem, object target) {
    this.chartItem = chartItem;
    this.target = target;
    if (chartItem != null) {
      workbook = chartItem.bwqe()
             .bcwg();
    }
    properties = new CellColor(true);
  }

  internal object Target() {
    return target;
  }

  internal void Target(object value) {
    target = value;
  }

  internal AttributeSet4 Attributes() {
    return attributes;
  }

  /// <summary>
  /// Returns the same instance on later calls, so callers can write into it directly.
  /// </summary>
  internal AttributeSet4 EnsureAttributes() {
    if (attributes == null) {
      attributes = new AttributeSet4();
    }
    return attributes;
  }

  /// <summary>
  /// 边框样式
  /// </summary>
  public CompoundBorder BorderWeight() {
    // Unlike the other getters, this one reads without creating the attribute set, so a read
    // leaves attributes null if it was null.
    if (attributes != null) {
      Object o = attributes.broj(PropertyKey.CellBorders_DiagnalStyle);
      if (o != null) {
        return ((CompoundBorder)o);
      }
    }
    return CompoundBorder.Single;
  }

  /// <summary>
  /// 边框样式
  /// </summary>
  public void BorderWeight(CompoundBorder value) {
    // Local store first, then fan-out; each point receives the value through StoreBorderWeight,
    // not through this public setter, so the fan-out never recurses past one level.
    StoreBorderWeight(value);
    PropagateBorderWeight(value);
  }

  internal void StoreBorderWeight(CompoundBorder value) {
    EnsureAttributes()
      .broj(PropertyKey.CellBorders_DiagnalStyle, value);
    NotifyChanged();
  }

  private void PropagateBorderWeight(CompoundBorder value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        // The point count is read once before the loop, and each point's own entry comes from
        // aopk().
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreBorderWeight(value);
        }
      }
    }
  }

  /// <summary>
  /// Specifies the line drawing mode for the cell border.
  /// </summary>
  public DashStyle2 LinePattern() {
    // Reading here calls EnsureAttributes, so an unset pattern leaves behind an empty set;
    // HasAnyAttribute still reports false for it because the set has no entries.
    Object o = EnsureAttributes()
      .broj(PropertyKey.CellBorders_cellLineDrawMode);
    if (o != null) {
      return ((DashStyle2)o);
    }
    return DashStyle2.Solid;
  }

  /// <summary>
  /// Sets the line drawing mode for the cell border.
  /// </summary>
  public void LinePattern(DashStyle2 value) {
    StoreLinePattern(value);
    PropagateLinePattern(value);
  }

  internal void StoreLinePattern(DashStyle2 value) {
    EnsureAttributes()
      .broj(PropertyKey.CellBorders_cellLineDrawMode, value);
    NotifyChanged();
  }

  private void PropagateLinePattern(DashStyle2 value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreLinePattern(value);
        }
      }
    }
  }

  /// <summary>
  /// Returns null unless target is an ObjectStateHolder whose wrapped object is an ElementSpec,
  /// which makes every Propagate method a no-op for any other target.
  /// </summary>
  private ElementSpec GetElementSpec() {
    if (!(target is ObjectStateHolder)) {
      return null;
    }
    ObjectStateHolder holder = (ObjectStateHolder)target;
    if (!(holder.GetWrappedObject() is ElementSpec)) {
      return null;
    }
    return (ElementSpec)holder.GetWrappedObject();
  }

  public CapStyle LineCap() {
    // Stored under the CellBorders_LineJoin key; LineJoin uses a different key, so the two values
    // are independent.
    Object o = EnsureAttributes()
      .broj(PropertyKey.CellBorders_LineJoin);
    if (o != null) {
      return ((CapStyle)o);
    }
    return DefaultLineCap();
  }

  public void LineCap(CapStyle value) {
    StoreLineCap(value);
    PropagateLineCap(value);
  }

  /// <summary>
  /// Unlike GetElementSpec, this also reaches an ElementSpec wrapped in an ArrayFormula, through
  /// aopc().
  /// </summary>
  private CapStyle DefaultLineCap() {
    ElementSpec spec = null;
    if (target is ObjectStateHolder) {
      ObjectStateHolder holder = (ObjectStateHolder)target;
      if (holder.GetWrappedObject() is ElementSpec) {
        spec = (ElementSpec)holder.GetWrappedObject();
      }
      else {
        if (holder.GetWrappedObject() is ArrayFormula) {
          spec = ((ArrayFormula)holder.GetWrappedObject()).aopc();
        }
      }
    }
    if (spec != null) {
      // The avvy() code picks the default: for example 40 or 58 gives Round, while 50 or 65 gives
      // Flat; the Flat default also applies when no spec is found.
      int options = (int)spec.avvy();
      if (options >= 37 && options <= 43 || options >= 57 && options <= 58 || options >= 61 &&
        options <= 64) {
        return CapStyle.Round;
      }
      return CapStyle.Flat;
    }
    return CapStyle.Flat;
  }

  internal void StoreLineCap(CapStyle value) {
    EnsureAttributes()
      .broj(PropertyKey.CellBorders_LineJoin, value);
    NotifyChanged();
  }

  private void PropagateLineCap(CapStyle value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreLineCap(value);
        }
      }
    }
  }

  public JoinStyle LineJoin() {
    // Join style is kept under the CellBorders_StartCap key.
    Object o = EnsureAttributes()
      .broj(PropertyKey.CellBorders_StartCap);
    if (o != null) {
      return ((JoinStyle)o);
    }
    return JoinStyle.Round;
  }

  public void LineJoin(JoinStyle value) {
    StoreLineJoin(value);
    PropagateLineJoin(value);
  }

  internal void StoreLineJoin(JoinStyle value) {
    EnsureAttributes()
      .broj(PropertyKey.CellBorders_StartCap, value);
    NotifyChanged();
  }

  private void PropagateLineJoin(JoinStyle value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreLineJoin(value);
        }
      }
    }
  }

  public LineStyle3 StartArrow() {
    Object o = EnsureAttributes()
      .broj(PropertyKey.CellBorders_StartArrow);
    if (o != null) {
      return ((LineStyle3)o);
    }
    return LineStyle3.None;
  }

  public void StartArrow(LineStyle3 value) {
    StoreStartArrow(value);
    PropagateStartArrow(value);
  }

  internal void StoreStartArrow(LineStyle3 value) {
    // Arrow stores write only the attribute; they skip NotifyChanged, so the target is not
    // signalled and an Automatic fill is not promoted to Solid.
    EnsureAttributes()
      .broj(PropertyKey.CellBorders_StartArrow, value);
  }

  private void PropagateStartArrow(LineStyle3 value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreStartArrow(value);
        }
      }
    }
  }

  public LineStyle3 EndArrow() {
    Object o = EnsureAttributes()
      .broj(PropertyKey.CellBorders_EndArrow);
    if (o != null) {
      return ((LineStyle3)o);
    }
    return LineStyle3.None;
  }

  public void EndArrow(LineStyle3 value) {
    StoreEndArrow(value);
    PropagateEndArrow(value);
  }

  internal void StoreEndArrow(LineStyle3 value) {
    EnsureAttributes()
      .broj(PropertyKey.CellBorders_EndArrow, value);
  }

  private void PropagateEndArrow(LineStyle3 value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreEndArrow(value);
        }
      }
    }
  }

  public BrushKind2 StartArrowLength() {
    Object o = EnsureAttributes()
      .broj(PropertyKey.CellBorders_StartArrowWidth);
    if (o != null) {
      return ((BrushKind2)o);
    }
    return BrushKind2.Medium;
  }

  public void StartArrowLength(BrushKind2 value) {
    StoreStartArrowLength(value);
    PropagateStartArrowLength(value);
  }

  internal void StoreStartArrowLength(BrushKind2 value) {
    EnsureAttributes()
      .broj(PropertyKey.CellBorders_StartArrowWidth, value);
  }

  private void PropagateStartArrowLength(BrushKind2 value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreStartArrowLength(value);
        }
      }
    }
  }

  public BrushKind2 EndArrowLength() {
    Object o = EnsureAttributes()
      .broj(PropertyKey.CellBorders_EndArrowWidth);
    if (o != null) {
      return ((BrushKind2)o);
    }
    return BrushKind2.Medium;
  }

  public void EndArrowLength(BrushKind2 value) {
    StoreEndArrowLength(value);
    PropagateEndArrowLength(value);
  }

  internal void StoreEndArrowLength(BrushKind2 value) {
    EnsureAttributes()
      .broj(PropertyKey.CellBorders_EndArrowWidth, value);
  }

  private void PropagateEndArrowLength(BrushKind2 value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreEndArrowLength(value);
        }
      }
    }
  }

  public ArrowKind2 StartArrowWidth() {
    Object o = EnsureAttributes()
      .broj(PropertyKey.CellBorders_StartArrowLength);
    if (o != null) {
      return ((ArrowKind2)o);
    }
    return ArrowKind2.Medium;
  }

  public void StartArrowWidth(ArrowKind2 value) {
    StoreStartArrowWidth(value);
    PropagateStartArrowWidth(value);
  }

  internal void StoreStartArrowWidth(ArrowKind2 value) {
    EnsureAttributes()
      .broj(PropertyKey.CellBorders_StartArrowLength, value);
  }

  private void PropagateStartArrowWidth(ArrowKind2 value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreStartArrowWidth(value);
        }
      }
    }
  }

  public ArrowKind2 EndArrowWidth() {
    Object o = EnsureAttributes()
      .broj(PropertyKey.CellBorders_EndArrowLength);
    if (o != null) {
      return ((ArrowKind2)o);
    }
    return ArrowKind2.Medium;
  }

  public void EndArrowWidth(ArrowKind2 value) {
    StoreEndArrowWidth(value);
    PropagateEndArrowWidth(value);
  }

  internal void StoreEndArrowWidth(ArrowKind2 value) {
    EnsureAttributes()
      .broj(PropertyKey.CellBorders_EndArrowLength, value);
  }

  private void PropagateEndArrowWidth(ArrowKind2 value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreEndArrowWidth(value);
        }
      }
    }
  }

  internal void SetColorValue(System.Drawing.Color color) {
    // An empty colour becomes the Automatic model with value 0. Unlike StoreColorAndFill, a None
    // fill is left as it is, and only NotifyChanged's Automatic-to-Solid promotion applies.
    if (color.IsEmpty) {
      properties.anii(ColorModel.Automatic, 0);
    }
    else {
      properties.anii(ColorModel.Rgb, color.ToArgb());
    }
    NotifyChanged();
    flags |= 0x400;
  }

  public BrushValue Fill() {
    // A BrushValue exists only for the Scheme colour model; Rgb or Automatic colours give null.
    if (properties.anik() == ColorModel.Scheme) {
      return new BrushValue(ColorConverter.sxe(properties.anin()), properties.anip());
    }
    return null;
  }

  public void Fill(BrushValue fill) {
    // Switches the colour to the Scheme model and applies the brush's second component; it neither
    // notifies the target nor sets the colour-changed marker.
    properties.anii(ColorModel.Scheme, ColorConverter.sxc(fill.cbpd()));
    properties.anii(fill.cbpe());
  }

  public System.Drawing.Color ForeColor() {
    // The colour is resolved against this entry's workbook and chart item rather than read raw.
    return properties.anii(workbook, chartItem);
  }

  public void ForeColor(System.Drawing.Color color) {
    StoreColorAndFill(color);
    PropagateForeColor(color);
  }

  internal bool IsColorSet() {
    return properties.anir();
  }

  internal void StoreColorAndFill(System.Drawing.Color color) {
    if (color.IsEmpty) {
      properties.anii(ColorModel.Automatic, 0);
    }
    else {
      properties.anii(ColorModel.Rgb, color.ToArgb());
      // Setting a real colour makes the line visible: a None or Automatic fill type becomes Solid,
      // while Gradient is kept.
      if (FillType() == FillKind4.None || FillType() == FillKind4.Automatic) {
        StoreFillType(FillKind4.Solid);
      }
    }
    NotifyChanged();
    flags |= 0x400;
  }

  private void PropagateForeColor(System.Drawing.Color color) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreColorAndFill(color);
        }
      }
    }
  }

  internal int TransparencyPercent() {
    // Stored as a percentage that runs opposite to the public Transparency value.
    return CellColor.anin(properties);
  }

  internal void TransparencyPercent(int value) {
    properties = CellColor.anii(properties, value);
  }

  /// <summary>
  /// 坐标线透明度,范围0.0到1.0
  /// </summary>
  public double Transparency() {
    int full = 100;
    // Example: a stored percent of 75 gives round((100 − 75) / 100, 2) = 0.25.
    return Math.Round(((double)(full - TransparencyPercent())) / 100, 2);
  }

  /// <summary>
  /// 坐标线透明度,范围0.0到1.0
  /// </summary>
  public void Transparency(double value) {
    StoreTransparency(value);
    PropagateTransparency(value);
  }

  internal void StoreTransparency(double value) {
    // Only 0 through 1 inclusive is accepted; anything else throws before any state changes.
    if (value < 0 || value > 1) {
      throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187711082));
    }
    // The fraction is truncated, not rounded: 0.333 becomes 33, so 67 is stored, and reading back
    // gives 0.33.
    TransparencyPercent(100 - (int)(value * 100));
  }

  private void PropagateTransparency(double value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreTransparency(value);
        }
      }
    }
  }

  internal void NotifyChanged() {
    // Signals the target according to its type: kfm(null) for a CellStyle2, Disable(null) for an
    // ObjectStateHolder, and nothing for any other type.
    if (target != null) {
      if (target is CellStyle2) {
        ((CellStyle2)target).kfm((object)null);
      }
      else {
        if (target is ObjectStateHolder) {
          ((ObjectStateHolder)target).Disable(null);
        }
      }
    }
    // Any store that notifies thus turns an Automatic fill type into Solid, so Automatic survives
    // only through stores that skip this call.
    if (FillType() == FillKind4.Automatic) {
      StoreFillType(FillKind4.Solid);
    }
  }

  public LineDashKind DashStyle() {
    // A non-Solid line pattern in the attribute set wins over the dash code in flags; several
    // patterns fold together, for example both SquareDot and RoundDot read as Dot.
    if (Attributes() != null) {
      if (LinePattern() != DashStyle2.Solid) {
        switch (LinePattern()) {
          case DashStyle2.Dash:
            return LineDashKind.Dash;
          case DashStyle2.DashDot:
            return LineDashKind.DashDot;
          case DashStyle2.DashDotDot:
            return LineDashKind.DashDotDot;
          case DashStyle2.SquareDot:
            return LineDashKind.Dot;
          case DashStyle2.RoundDot:
            return LineDashKind.Dot;
          case DashStyle2.DashLongDash:
            return LineDashKind.Dash;
          case DashStyle2.DashLongDashDot:
            return LineDashKind.Dash;
        }
      }
    }
    // Dash code from bits 4–7: for example flags 0x0432 give code 3, which is DashDot; 0 and
    // unlisted codes read as Solid.
    switch ((flags & 0xf0) >> 4) {
      case 6:
        return LineDashKind.None;
      case 1:
        return LineDashKind.Dash;
      case 3:
        return LineDashKind.DashDot;
      case 4:
        return LineDashKind.DashDotDot;
      case 2:
        return LineDashKind.Dot;
      case 8:
        return LineDashKind.Double;
      case 7:
        return LineDashKind.Gradient;
      default:
        return LineDashKind.Solid;
    }
  }

  public void DashStyle(LineDashKind value) {
    StoreDashStyle(value);
    PropagateDashStyle(value);
  }

  internal void StoreDashStyle(LineDashKind value) {
    // Clears only the dash code, keeping fill type and change markers.
    flags &= 0xff0f;
    if (Attributes() != null) {
      // Resets any earlier pattern so a stale pattern cannot override the new dash code in
      // DashStyle; None, Double and Gradient rely on this because they set no pattern of their
      // own.
      if (LinePattern() != DashStyle2.Solid) {
        StoreLinePattern(DashStyle2.Solid);
      }
    }
    // HasFill(true) stores Automatic, and its NotifyChanged promotes that to Solid, so a dash
    // change always leaves the line visible.
    HasFill(true);
    switch (value) {
      case LineDashKind.None:
        flags |= 0x60;
        break;
      case LineDashKind.Dash:
        flags |= 0x10;
        StoreLinePattern(DashStyle2.Dash);
        break;
      case LineDashKind.DashDot:
        flags |= 0x30;
        StoreLinePattern(DashStyle2.DashDot);
        break;
      case LineDashKind.DashDotDot:
        flags |= 0x40;
        StoreLinePattern(DashStyle2.DashDotDot);
        break;
      case LineDashKind.Dot:
        flags |= 0x20;
        StoreLinePattern(DashStyle2.SquareDot);
        break;
      case LineDashKind.Double:
        flags |= 0x80;
        break;
      case LineDashKind.Gradient:
        flags |= 0x70;
        break;
      default:
        break;
    }
    NotifyChanged();
    // Set after NotifyChanged, which does not touch this bit.
    flags |= 0x800;
  }

  private void PropagateDashStyle(LineDashKind value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreDashStyle(value);
        }
      }
    }
  }

  public PaletteIndex WidthPreset() {
    // Example: a width of 20000 is above 12700 but not above 25400, so it reads as MediumLine.
    if (widthEmu <= 3175) {
      return PaletteIndex.HairLine;
    }
    else {
      if (widthEmu <= 12700) {
        return PaletteIndex.SingleLine;
      }
      else {
        if (widthEmu <= 25400) {
          return PaletteIndex.MediumLine;
        }
      }
    }
    return PaletteIndex.WideLine;
  }

  public void WidthPreset(PaletteIndex value) {
    // Each preset stores exactly its upper threshold, so the getter returns the same preset. An
    // unknown value leaves the width alone but still notifies and sets the width marker, and
    // nothing fans out to points.
    switch (value) {
      case PaletteIndex.HairLine:
        widthEmu = 3175;
        break;
      case PaletteIndex.SingleLine:
        widthEmu = 12700;
        break;
      case PaletteIndex.MediumLine:
        widthEmu = 25400;
        break;
      case PaletteIndex.WideLine:
        widthEmu = 38100;
        break;
      default:
        break;
    }
    NotifyChanged();
    flags |= 0x200;
  }

  public double WidthInPoints() {
    return widthEmu / UnitConverter3.msu;
  }

  public void WidthInPoints(double value) {
    StoreWidthInPoints(value);
    PropagateWidthInPoints(value);
  }

  internal void StoreWidthInPoints(double value) {
    // Rounds to the nearest integer unit by adding 0.5 before the int cast.
    widthEmu = (int)(value * UnitConverter3.msu + 0.5);
    NotifyChanged();
    flags |= 0x200;
  }

  private void PropagateWidthInPoints(double value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreWidthInPoints(value);
        }
      }
    }
  }

  public double WidthInPixels() {
    // Without a workbook, 96 dpi is used instead of UnitConverter3.msv().
    int dpi = 96;
    if (workbook != null) {
      dpi = UnitConverter3.msv();
    }
    // Example at 96 dpi: 1.5 points gives 1.5 × 96 / 72 = 2.0, plus 0.5 truncates to 2 pixels; the
    // result is always a whole number.
    return (int)(WidthInPoints() * dpi / 72 + 0.5);
  }

  public void WidthInPixels(double value) {
    int dpi = 96;
    if (workbook != null) {
      dpi = UnitConverter3.msv();
    }
    // Goes through the public WidthInPoints setter, so the width also reaches each point.
    WidthInPoints(value * 72 / dpi);
  }

  public FillKind4 FillType() {
    // Fill code in the low four bits; codes 4–15 also read as Automatic.
    switch (flags & 0xf) {
      case 0:
        return FillKind4.Automatic;
      case 1:
        return FillKind4.None;
      case 2:
        return FillKind4.Solid;
      case 3:
        return FillKind4.Gradient;
    }
    return FillKind4.Automatic;
  }

  public void FillType(FillKind4 value) {
    StoreFillType(value);
  }

  internal void StoreFillType(FillKind4 value) {
    // Clears the fill code; Automatic adds nothing, which leaves code 0.
    flags &= 0xfff0;
    switch (value) {
      case FillKind4.None:
        flags |= 0x1;
        break;
      case FillKind4.Solid:
        flags |= 0x2;
        break;
      case FillKind4.Gradient:
        flags |= 0x3;
        break;
      default:
        break;
    }
    // The fill-changed marker is set for every value, Automatic included.
    flags |= 0x100;
  }

  /// <summary>
  /// Same fan-out as the other Propagate methods, using StoreFillType on each point's entry; the
  /// public FillType setter does not call it.
  /// </summary>
  private void PropagateFillType(FillKind4 value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreFillType(value);
        }
      }
    }
  }

  internal bool FillChanged() {
    return (flags & 0x100) != 0;
  }

  internal bool WidthChanged() {
    return (flags & 0x200) != 0;
  }

  internal bool ColorChanged() {
    return (flags & 0x400) != 0;
  }

  internal void ColorChanged(bool value) {
    if (value) {
      flags |= 0x400;
    }
    else {
      flags &= 0xfbff;
    }
  }

  internal bool DashChanged() {
    return (flags & 0x800) != 0;
  }

  internal bool HasAnyAttribute() {
    // Needs both a change marker and a non-empty attribute set: flags 0x0102 with an empty set
    // give false.
    if ((flags & 0xf00) == 0) {
      return false;
    }
    if (attributes == null) {
      return false;
    }
    return attributes.Count > 0;
  }

  internal void ResetAttributeFlags(bool value) {
    flags &= 0xf0ff;
    if (value) {
      // With true, only the fill change marker 0x100 is set again. Fill type and dash code stay.
      flags |= 0x100;
    }
  }

  public bool ColorInherited() {
    // True only while the colour-changed marker is clear; SetColorValue, StoreColorAndFill and
    // ColorChanged(true) set it.
    return (flags & 0x400) == 0;
  }

  internal void ClearFlags() {
    // Clears only the dash code; fill type and change markers stay.
    flags &= 0xff0f;
  }

  /// <summary>
  /// 边线显示或不显示
  /// </summary>
  public bool HasFill() {
    if (FillType() != FillKind4.None) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// 边线显示或不显示
  /// </summary>
  public void HasFill(bool value) {
    // True stores Automatic, which NotifyChanged immediately promotes to Solid; false stores None
    // and stays None.
    StoreFillType((value ? FillKind4.Automatic : FillKind4.None));
    NotifyChanged();
  }

  public bool NoFill() {
    // Despite the name, this is true for the Automatic fill type, and StoreNoFill(false) stores
    // Solid.
    return FillType() == FillKind4.Automatic;
  }

  public void NoFill(bool value) {
    StoreNoFill(value);
    PropagateNoFill(value);
  }

  internal void StoreNoFill(bool value) {
    StoreFillType((value ? FillKind4.Automatic : FillKind4.Solid));
  }

  private void PropagateNoFill(bool value) {
    ElementSpec spec = GetElementSpec();
    if (spec != null) {
      if (spec.avur() != null) {
        PointCollection points = spec.avur();
        for (int count = points.CountPoints(), i = 0; i < count; i++) {
          points[i]
           .aopk()
           .StoreNoFill(value);
        }
      }
    }
  }

  public GradientEditor ExtraFormat() {
    // Gives an editor only while the fill type is Gradient; an existing editor is kept when the
    // type changes and is returned again once Gradient is chosen later.
    if (FillType() == FillKind4.Gradient) {
      if (gradientEditor == null) {
        gradientEditor = new GradientEditor(this, workbook);
      }
      return gradientEditor;
    }
    return null;
  }

  internal void CopyFrom(PixelEntry source, CopyContext context) {
    // An Rgb colour from another workbook is copied as the value resolved against the source
    // workbook, and the CellColor state is copied otherwise.
    if (source.properties.anik() == ColorModel.Rgb && !object.ReferenceEquals(source.workbook, workbook)) {
      properties.anii(ColorModel.Rgb, source.properties.anij(source.workbook));
    }
    else {
      properties.anis(source.properties);
    }
    // A new AttributeSet4 is created, so the two entries never hold the same set instance; if the
    // source has none, this entry keeps its own.
    if (source.attributes != null) {
      attributes = new AttributeSet4();
      attributes.broj(source.attributes);
    }
    if (source.gradientEditor != null) {
      gradientEditor = new GradientEditor(this, workbook);
      gradientEditor.aezr(source.gradientEditor, null);
    }
    widthEmu = source.widthEmu;
    // Flags are copied whole, change markers included; target, chartItem and workbook are not
    // copied.
    flags = source.flags;
  }

  internal bool MatchesFormat(PixelEntry other) {
    if (!properties.anim(other.properties)) {
      return false;
    }
    // If only the other entry has attributes, an empty set is created here and compared. If only
    // this entry has them, the result is false.
    if (attributes != null || other.attributes != null) {
      if (attributes == null) {
        attributes = new AttributeSet4();
      }
      if (attributes != null && other.attributes != null) {
        if (!attributes.brok(other.attributes)) {
          return false;
        }
      }
      else {
        return false;
      }
    }
    if (gradientEditor != null || other.gradientEditor != null) {
      if (gradientEditor != null && other.gradientEditor != null) {
        if (!gradientEditor.aezr(other.gradientEditor)) {
          return false;
        }
      }
      else {
        return false;
      }
    }
    if (widthEmu != other.widthEmu) {
      return false;
    }
    // Exact flag comparison includes the change markers, so entries that look alike but differ in
    // what was explicitly set do not match.
    if (flags != other.flags) {
      return false;
    }
    return true;
  }

  internal void ApplyFrom(ColumnFormatter2 formatter) {
    if (formatter == null) {
      return;
    }
    // Each value is applied only if the formatter marks it with its SourceFlag; the Store methods
    // are used, so nothing fans out to points.
    if (formatter.aovf(SourceFlag.CompoundType)) {
      StoreBorderWeight(formatter.aovg());
    }
    if (formatter.aovf(SourceFlag.CapType)) {
      StoreLineCap(formatter.aovj());
    }
    if (formatter.aovf(SourceFlag.Weight)) {
      StoreWidthInPoints(formatter.aovs());
    }
  }

  internal void CopyAttributesAndWidthFrom(PixelEntry source) {
    if (source == null) {
      return;
    }
    // When the source has attributes, this entry's set is replaced by a new empty one before cap
    // and border weight are copied.
    if (source.attributes != null) {
      attributes = new AttributeSet4();
    }
    // EnsureAttributes on the source can create an empty set there. Cap and border weight are
    // copied only if the source stores them explicitly, while the width is always copied.
    if (source.EnsureAttributes()
        .broj(PropertyKey.CellBorders_LineJoin) != null) {
      StoreLineCap(source.LineCap());
    }
    if (source.EnsureAttributes()
        .broj(PropertyKey.CellBorders_DiagnalStyle) != null) {
      StoreBorderWeight(source.BorderWeight());
    }
    StoreWidthInPoints(source.WidthInPoints());
  }

  internal void ApplyPartialFrom(ColumnFormatter2 formatter) {
    // Like ApplyFrom without the cap, and a null formatter is not checked first.
    if (formatter.aovf(SourceFlag.CompoundType)) {
      StoreBorderWeight(formatter.aovg());
    }
    if (formatter.aovf(SourceFlag.Weight)) {
      StoreWidthInPoints(formatter.aovs());
    }
  }

  internal void CopyWidthFrom(PixelEntry source) {
    // Same as CopyAttributesAndWidthFrom without the line cap, and a null source is not checked
    // first.
    if (source.attributes != null) {
      attributes = new AttributeSet4();
    }
    if (source.EnsureAttributes()
        .broj(PropertyKey.CellBorders_DiagnalStyle) != null) {
      StoreBorderWeight(source.BorderWeight());
    }
    StoreWidthInPoints(source.WidthInPoints());
  }

}
