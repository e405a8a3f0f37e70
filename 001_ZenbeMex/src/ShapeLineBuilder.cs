/// <summary>
/// Static helpers that turn a source shape's stored line properties into a LineFormat2 and attach
/// it to a target shape. BuildLineFormat reads line style, end cap, join, dash style and arrowheads
/// by numeric key, and uses a border-based path for inline images. BuildFill and ApplyArrowHeads
/// supply its fill and arrows. ApplyLineToShape then either writes the format out as a named
/// property and attaches a blank one, or attaches it directly. AttachLineToGroup picks the receiver
/// by shape kind.
/// </summary>
internal sealed class ShapeLineBuilder
{
  public ShapeLineBuilder()
  {
  }

  internal static LineFormat2 BuildLineFormat(ShapeSource source, ZenbeMex.Drawing.ShapeBase target)
  {
    ZenbeMex.Drawing.ShapeBase shapeBase = source.cbkj();
    // Inline images ignore the shape's line keys and take their line from the border under key
    // 4107.
    if (shapeBase.IsImage && shapeBase.IsInline)
      return ShapeLineBuilder.BuildInlineImageLine(source, target);
    LineFormat2 lineFormat = new LineFormat2();
    FillFormat fill = (FillFormat) new EmptyFill();
    // Line keys are read only for a source with cbkk(), a non-image shape, or key 508 set;
    // otherwise the format keeps only the empty fill.
    if (source.cbkk() || !shapeBase.IsImage || (bool) source.cbkj().ferj(508))
    {
      fill = ShapeLineBuilder.BuildFill(source, target);
      lineFormat.cxrv((double) (int) shapeBase.ferj(459));
      lineFormat.cxrv((ZenbeMex.Drawing.ShapeLineStyle) shapeBase.ferj(461));
      lineFormat.cxrv((bool) shapeBase.ferj(505));
      lineFormat.cxrx((ZenbeMex.Drawing.EndCap) shapeBase.ferj(471));
      if (!source.cbkh())
        ShapeLineBuilder.ApplyArrowHeads(source, lineFormat);
      ZenbeMex.Drawing.JoinStyle joinStyle = (ZenbeMex.Drawing.JoinStyle) shapeBase.ferj(470);
      lineFormat.cxrv(joinStyle);
      ZenbeMex.Drawing.ShapeType shapeType = shapeBase.ShapeType;
      // The join from key 470 is replaced by Round for rounded rectangles, ellipses and lines when
      // key 460 is absent.
      if (!shapeBase.fevz().bedl(460) && (shapeType == ZenbeMex.Drawing.ShapeType.RoundRectangle || shapeType == ZenbeMex.Drawing.ShapeType.Ellipse || shapeType == ZenbeMex.Drawing.ShapeType.Line))
        lineFormat.cxrv(ZenbeMex.Drawing.JoinStyle.Round);
      // Checked after that override, so a join forced to Round gets no miter value. The value is
      // 8.0 unless key 460 is present, in which case PointConverter.dote converts it.
      if (lineFormat.cxsh() == ZenbeMex.Drawing.JoinStyle.Miter)
      {
        double num = 8.0;
        if (shapeBase.fevz().bedl(460))
          num = PointConverter.dote((int) shapeBase.fevz()[460]);
        lineFormat.cxrx(num);
      }
      DashFormat dashFormat = new DashFormat();
      dashFormat.ekpt((ZenbeMex.Drawing.DashStyle) shapeBase.ferj(462));
      lineFormat.cxrv((LineProperty) dashFormat);
    }
    // Runs on both paths, so a skipped line still carries an EmptyFill.
    lineFormat.cxrx(fill);
    return lineFormat;
  }

  internal static void WriteLineOptions(ShapeElement element, LineFormat2 lineFormat)
  {
    // Wraps the format under a fixed string-table name and stores it on the element through
    // PropertyReader.cjle.
    ShapeProperty property = new ShapeProperty(StringTable.cgza(1247595293), null);
    property.eqsd(lineFormat);
    PropertyReader.cjle((ShapeHandle) (object) element, property);
  }

  internal static void ApplyLineToShape(LineFormat2 lineFormat, ZenbeMex.Drawing.ShapeBase shape, ShapeSource source)
  {
    // Unlike BuildLineFormat, this requires key 508 to be false. The format is written as an
    // option, and the shape then receives a fresh format holding only an empty fill.
    if ((source.cbkk() || !source.cbkj().IsImage) && !(bool) source.cbkj().ferj(508))
    {
      ShapeLineBuilder.WriteLineOptions((ShapeElement) shape.fexa(), lineFormat);
      lineFormat = new LineFormat2();
      lineFormat.cxrx((FillFormat) new EmptyFill());
    }
    else if (source.cbki() && shape.fexa() is azt container)
      ShapeLineBuilder.WriteLineOptions((ShapeElement) container, container.agni());
    ShapeLineBuilder.AttachLineToGroup(lineFormat, shape);
  }

  internal static void AttachLineToGroup(LineFormat2 lineFormat, ZenbeMex.Drawing.ShapeBase shape)
  {
    // Content groups attach through their element as pxk, other groups attach nothing, and
    // non-group shapes attach through their element as tsk.
    if (shape.IsGroup && ((ZenbeMex.Drawing.GroupShape) shape).fehi() == ZenbeMex.Drawing.GroupShapeType.Content)
      ((pxk) shape.fexa()).agnj(lineFormat);
    if (shape.IsGroup)
      return;
    ((tsk) shape.fexa()).agnj(lineFormat);
  }

  private static LineFormat2 BuildInlineImageLine(ShapeSource source, ZenbeMex.Drawing.ShapeBase target)
  {
    LineFormat2 lineFormat = new LineFormat2();
    lineFormat.cxrx((FillFormat) new EmptyFill());
    ZenbeMex.Border border = (ZenbeMex.Border) source.cbkj().ferh(4107);
    // No line is built without a border or when MathUtil.adyg returns true for fcqe(); the result
    // then keeps only the empty fill.
    if (border != null && !MathUtil.adyg(border.fcqe()))
    {
      lineFormat.aewh((double) border.fcqe());
      lineFormat.cxrv(ShapeLineBuilder.ToShapeLineStyle(border.LineStyle));
      ColorValue color = border.fcqg();
      // The fill is built from 1.0 and the color's three components, then linked to target as a
      // Shape, which is null for other ShapeBase kinds.
      Block2 block = Block2.cajk(1.0, color.azgz(), color.azha(), color.azhb());
      lineFormat.cxrx((FillFormat) new GradientFill2(block));
      lineFormat.cxsb().ajsn((ShapeRef) (target as ZenbeMex.Drawing.Shape));
      lineFormat.cxrv(ZenbeMex.Drawing.JoinStyle.Miter);
      lineFormat.cxrx(8.0);
      lineFormat.cxrv(new StartArrow());
      lineFormat.cxrv(new Duplicator());
    }
    return lineFormat;
  }

  private static void ApplyArrowHeads(ShapeSource source, LineFormat2 lineFormat)
  {
    StartArrow startArrow = new StartArrow();
    Duplicator endArrow = new Duplicator();
    ZenbeMex.Drawing.ShapeBase shapeBase = source.cbkj();
    ZenbeMex.Drawing.ArrowType startType = (ZenbeMex.Drawing.ArrowType) shapeBase.ferj(464);
    ZenbeMex.Drawing.ArrowLength startLength = (ZenbeMex.Drawing.ArrowLength) shapeBase.ferj(467);
    ZenbeMex.Drawing.ArrowWidth startWidth = (ZenbeMex.Drawing.ArrowWidth) shapeBase.ferj(466);
    ZenbeMex.Drawing.ArrowType endType = (ZenbeMex.Drawing.ArrowType) shapeBase.ferj(465);
    ZenbeMex.Drawing.ArrowLength endLength = (ZenbeMex.Drawing.ArrowLength) shapeBase.ferj(469);
    ZenbeMex.Drawing.ArrowWidth endWidth = (ZenbeMex.Drawing.ArrowWidth) shapeBase.ferj(468);
    ZenbeMex.Drawing.ShapeType shapeType = shapeBase.ShapeType;
    // When fewj() is true, start and end swap, except for the four Callout90 types. The start
    // arrow then takes keys 465, 469 and 468, and the end arrow takes 464, 467 and 466.
    if (shapeBase.fewj() && shapeType != ZenbeMex.Drawing.ShapeType.Callout90 && shapeType != ZenbeMex.Drawing.ShapeType.AccentCallout90 && shapeType != ZenbeMex.Drawing.ShapeType.BorderCallout90 && shapeType != ZenbeMex.Drawing.ShapeType.AccentBorderCallout90)
    {
      startArrow.aqoe(endType);
      startArrow.aqoe(endLength);
      startArrow.aqoe(endWidth);
      endArrow.aqoe(startType);
      endArrow.aqoe(startLength);
      endArrow.aqoe(startWidth);
    }
    else
    {
      startArrow.aqoe(startType);
      startArrow.aqoe(startLength);
      startArrow.aqoe(startWidth);
      endArrow.aqoe(endType);
      endArrow.aqoe(endLength);
      endArrow.aqoe(endWidth);
    }
    lineFormat.cxrv(startArrow);
    lineFormat.cxrv(endArrow);
  }

  private static ZenbeMex.Drawing.ShapeLineStyle ToShapeLineStyle(ZenbeMex.LineStyle lineStyle)
  {
    switch (lineStyle)
    {
      case ZenbeMex.LineStyle.Single:
        return ZenbeMex.Drawing.ShapeLineStyle.Single;
      case ZenbeMex.LineStyle.Double:
      case ZenbeMex.LineStyle.DoubleWave:
        return ZenbeMex.Drawing.ShapeLineStyle.Double;
      case ZenbeMex.LineStyle.Triple:
      case ZenbeMex.LineStyle.ThinThickThinMediumGap:
        return ZenbeMex.Drawing.ShapeLineStyle.Triple;
      case ZenbeMex.LineStyle.ThickThinMediumGap:
        return ZenbeMex.Drawing.ShapeLineStyle.ThickThin;
      case ZenbeMex.LineStyle.ThinThickMediumGap:
        return ZenbeMex.Drawing.ShapeLineStyle.ThinThick;
      // Any style without its own case maps to Single.
      default:
        return ZenbeMex.Drawing.ShapeLineStyle.Single;
    }
  }

  private static FillFormat BuildFill(ShapeSource source, ZenbeMex.Drawing.ShapeBase target)
  {
    FillType fillType = (FillType) PropertyReader.cjle(source, true);
    FillFormat fill = (FillFormat) new EmptyFill();
    bool flag = (bool) source.cbkj().ferj(700);
    // Returns an EmptyFill when key 700 is set, or when cbkh() holds and the fill type is 1, 2 or
    // 3; otherwise the built fill is linked to target.
    if (flag || source.cbkh() && (fillType == (FillType) 3 || fillType == (FillType) 2 || fillType == (FillType) 1))
      return fill;
    fill = PropertyReader.cjle(source, fillType);
    fill.ajsn((ShapeRef) target);
    return fill;
  }
}
