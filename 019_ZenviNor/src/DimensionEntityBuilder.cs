/*
 * Converts one CAD dimension entity of the aligned, rotated or diametric kind into a render node
 * tree holding the dimension line, extension lines, arrows or ticks, and the measurement text.
 * Convert first settles the values shared by all kinds: colours, dimension style, text width
 * factor, prefix, arrow size and scale. It then runs the branch for the dimension type, and every
 * branch builds its text through FormatMeasurement. Each formatting setting is read from the file
 * header, then replaced by the dimension style, then by an xdata value on the entity, so the later
 * source wins. When an entity has no usable ActualMeasurement, the aligned, rotated and diametric
 * branches compute one from the definition points and write it back into the entity before
 * formatting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.ImageOptions;

/// <summary>
/// CAD Dimension entity handler
/// </summary>
internal sealed class DimensionEntityBuilder : EntityRendererBase
{
    /// <summary>
    /// Absolute threshold, in drawing units, below which coordinate differences, scale factors and
    /// measurements count as equal or zero. For example, two X values 0.00005 apart are treated as
    /// a vertical pair.
    /// </summary>
    private const float Tolerance = 0.0001f;

    /// <summary>
    /// CAD Entity type name
    /// </summary>
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.DIMENSION;
    }

    /// <summary>
    /// Returns null for any dimension type other than Aligned, Rotated and Diameter, and returns
    /// root for those three. The entity must be a CadDimensionBase, because the cast on the next
    /// line throws InvalidCastException for any other entity. The branches may overwrite
    /// ActualMeasurement on the passed entity.
    /// </summary>
    public override NodeBase5 Convert(CadEntityBase entity, CadRenderer renderer, TransformEntry transform)
    {
        var dimension = (CadDimensionBase)entity;
        RasterizationQualityValue quality = renderer.GetRasterizationQuality();
        // Checked only by the rotated and diametric branches, where it mirrors the text angle. The
        // prefix string comes from resources and is compared with the culture-sensitive StartsWith
        // overload.
        bool isSpecialLayer = dimension.LayerName.StartsWith(ResourceStrings2.GetString(-923336345));
        var root = new VisitableNode2();
        var dimensionType = (CadDimensionType)dimension.DimensionType;
        // The group under which the branches attach dimension lines, extension lines, ticks and
        // arrows. Setting its fill later gives the arrow shapes their colour.
        ShapeGroup lineGroup = DashPatternHelper.CreateLine(transform, renderer);
        // Both colours start as the transform owner's colour, so lines and text match unless the
        // xdata value below changes only the text colour.
        ArgbColor3 color = transform.GetOwner();
        ArgbColor3 textColor = transform.GetOwner();
        CadCodeValue colorValue = CadLeaderConverter.FindXdataValue(dimension, 178, false);
        if (colorValue != null)
        {
            short colorIndex = colorValue.GetShortValue();
            // Only palette indices 1 to 255 are applied, resolved against the renderer's styles. A
            // value of 0, a negative value or 256 and above leaves the text in the owner colour.
            if (colorIndex > 0 && colorIndex < 256)
            {
                textColor = ArgbColor3.FromNativeColor(new PaletteColor2(colorIndex, renderer.GetStyles()).ToColor());
            }
        }

        EldeTix image = renderer.GetEldeTix();
        // Style lookup here goes through CadLeaderConverter, while FormatMeasurement resolves its
        // own style through FindStyle. The result is null when no style is found.
        CadDimensionStyleTable style = CadLeaderConverter.FindDimensionStyle(image, dimension.StyleName);
        // Computed once before the switch and used to scale every measured text width in all three
        // branches.
        float widthFactor = GetTextWidthFactor(image, style, dimension);
        var headerDimtih = new CadShortParameter();
        // Fallback for the text-alignment test in each branch, read only when the dimension style
        // has no Dimtih value of its own.
        if (image.Header != null && image.Header.HeaderProperties.ContainsKey(CadHeaderAttribute.DIMTIH))
        {
            headerDimtih = (CadShortParameter)image.Header.HeaderProperties[CadHeaderAttribute.DIMTIH][0];
        }

        CadCodeValue prefixValue = CadLeaderConverter.FindXdataValue(dimension, 3, false);
        string prefix = string.Empty;
        // A prefix is taken only from a string xdata value under code 3 that carries group code
        // 1000 and contains the placeholder marker. The prefix is the text before the first
        // marker, which is the same resource string FormatMeasurement replaces with the number.
        if (prefixValue != null && prefixValue.Value != null && prefixValue.Code == 1000
            && prefixValue.Value.IndexOf(ResourceStrings2.GetString(-923309244), StringComparison.Ordinal) >= 0)
        {
            prefix = prefixValue.Value.Substring(0, prefixValue.Value.IndexOf(ResourceStrings2.GetString(-923309244), StringComparison.Ordinal));
        }

        // When the header has no DIMASZ entry, arrowSize stays 0. Any arrows built from it then
        // have zero size.
        double arrowSize = 0d;
        if (image.Header != null && image.Header.HeaderProperties.ContainsKey(CadHeaderAttribute.DIMASZ))
        {
            arrowSize = CadLeaderConverter.ResolveArrowSize(dimension, style, ((CadDoubleParameter)image.Header.HeaderProperties[CadHeaderAttribute.DIMASZ][0]).Value);
        }

        CadCodeValue scaleValue = CadLeaderConverter.FindXdataValue(dimension, 40, true);
        float dimensionScale = 1f;
        // Scale precedence is the xdata value under code 40, then the style's Dimscale when above
        // Tolerance, then 1. float.Parse uses the invariant culture and throws FormatException on
        // text that is not a number.
        if (scaleValue != null && scaleValue.Value != null)
        {
            dimensionScale = float.Parse(scaleValue.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        else if (style != null && style.Dimscale > Tolerance)
        {
            dimensionScale = (float)style.Dimscale;
        }

        // Arrow size is always scaled here. For example, an xdata scale of "2.5" turns an arrow
        // size of 0.18 into 0.45, so every later fit test uses the scaled size.
        arrowSize *= dimensionScale;

        switch (dimensionType)
        {
            case CadDimensionType.Aligned:
            {
                var aligned = (CadAlignedDimension)dimension;
                Cad3DPoint textLocation = aligned.MiddleTextLocation;
                // A zero or negative stored measurement is replaced by the 3D distance between
                // DefinitionPoint1 and DefinitionPoint2, for example 5 for (0,0,0) and (3,4,0). It
                // is written back so FormatMeasurement formats this value.
                if (aligned.ActualMeasurement <= 0d)
                {
                    aligned.ActualMeasurement =
                        Math.Sqrt(
                                  (aligned.DefinitionPoint1.X - aligned.DefinitionPoint2.X) *
                                  (aligned.DefinitionPoint1.X - aligned.DefinitionPoint2.X) +
                                  (aligned.DefinitionPoint1.Y - aligned.DefinitionPoint2.Y) *
                                  (aligned.DefinitionPoint1.Y - aligned.DefinitionPoint2.Y) +
                                  (aligned.DefinitionPoint1.Z - aligned.DefinitionPoint2.Z) *
                                  (aligned.DefinitionPoint1.Z - aligned.DefinitionPoint2.Z));
                }

                // Formats the number from aligned.Text and the possibly recomputed
                // ActualMeasurement, then hands it to TextGeometryHelper for renderer-specific
                // preparation.
                string measurementText = FormatMeasurement(image, aligned, aligned.Text);
                string text = TextGeometryHelper.PrepareTextValue(renderer, measurementText);
                // Takes the arctangent of the value GeometryMath.GetAngle returns for the two
                // definition points, in degrees, so lineAngle lies between -90 and 90.
                float lineAngle = GeometryMath.RadiansToDegrees(Math.Atan(GeometryMath.GetAngle(aligned.DefinitionPoint1.GetGarmenixPoint(), aligned.DefinitionPoint2.GetGarmenixPoint())));
                float alignAngle = 0f;
                // Text follows the measured line only when the applicable Dimtih is 0, where the
                // style's own value takes precedence over the header's. Otherwise alignAngle stays
                // 0 and the text stays level.
                if (style != null && (style.Dimtih.HasValue ? style.Dimtih.Value == 0 : headerDimtih.Value == 0))
                {
                    alignAngle = lineAngle;
                }

                float textAngle;
                // The sign of the stored text rotation is flipped by the line's slope sign, so a
                // negative lineAngle adds the rotation and a non-negative one subtracts it.
                if (lineAngle < 0f)
                    textAngle = (float)aligned.TextRotationAngle + alignAngle;
                else
                    textAngle = -(float)aligned.TextRotationAngle + alignAngle;

                lineGroup.SetFill(new SolidFill(color));
                root.AddChild(lineGroup);
                // firstPoint is DefinitionPoint itself. secondPoint shifts DefinitionPoint2 by the
                // vector from DefinitionPoint1 back to DefinitionPoint, so the drawn line runs
                // parallel to the measured points. For example, with DefinitionPoint (0,5),
                // DefinitionPoint1 (0,0) and DefinitionPoint2 (10,0), if DistanceTo yields 5 the
                // angle is -90° and secondPoint becomes (10,5).
                Vector3D2 firstPoint = aligned.DefinitionPoint.GetGarmenixPoint();
                double offsetLength = Math.Abs(aligned.DefinitionPoint.DistanceTo(aligned.DefinitionPoint1));
                double offsetAngle = Math.Atan2(aligned.DefinitionPoint1.Y - aligned.DefinitionPoint.Y, aligned.DefinitionPoint1.X - aligned.DefinitionPoint.X);
                var secondPoint = new Vector3D2(aligned.DefinitionPoint2.X - offsetLength * Math.Cos(offsetAngle),
                                                aligned.DefinitionPoint2.Y - offsetLength * Math.Sin(offsetAngle));

                var dimensionLine = new ShapeGroup();
                lineGroup.AddChild(dimensionLine);
                // Pen width comes from the transform scale. Round caps and joins keep the line
                // ends even at coarse rasterisation.
                dimensionLine.SetPen(new PenSettings(color, transform.GetScale()));
                dimensionLine.GetPen().SetCustomEndCap(LineJoinStyle.Round);
                dimensionLine.GetPen().SetStartCap(LineCap3.Round);
                dimensionLine.GetPen().SetEndCap(LineCap3.Round);
                // Only the dimension line and the tick marks are passed through ProjectPoint with
                // the renderer transform and quality. The extension lines below use the raw
                // points.
                Vector3D2 projectedFirst = ProjectPoint(firstPoint, renderer.GetTransform(), quality);
                Vector3D2 projectedSecond = ProjectPoint(secondPoint, renderer.GetTransform(), quality);
                var linePath = new PathGeometry3();
                linePath.AddLine(projectedFirst, projectedSecond);
                dimensionLine.AddChild(linePath);

                string textStyleName = null;
                // The loop keeps the last text style whose handle equals the dimension style's
                // Dimtxsty, so a null name reaches ResolveTextFormat when none matches.
                foreach (CadStyleTableObject textStyle in image.Styles)
                {
                    if (textStyle.ObjectHandle == style.Dimtxsty)
                        textStyleName = textStyle.StyleName;
                }

                TextLayout5 layout = TextGeometryHelper.ResolveTextFormat(renderer, textStyleName, text);
                // Unlike the rotated and diametric branches, the height here is not multiplied by
                // dimensionScale.
                double textHeight = GetTextHeight(aligned, style);
                double fontSize = FontScaling.ScaleFontSize(layout, textHeight, true);
                var font = new TextFont2((float)fontSize, layout.GetOptions(), layout);
                // A second font derived from the drawing's default font is passed with the primary
                // one, so ComputeTextWidth can measure with either.
                TextLayout5 fallbackLayout = TextGeometryHelper.DeriveFontFormat(layout, image.DefaultFont, text);
                var fallbackFont = new TextFont2((float)fontSize, layout.GetOptions(), fallbackLayout);
                float textWidth = widthFactor * TextGeometryHelper.ComputeTextWidth(renderer, font, fallbackFont, text, (float)textHeight, true);
                // For a vertical pair of points, that is with X equal and Y differing, and a
                // positive lineAngle, the text is turned by 180°.
                if (Math.Abs(firstPoint.GetY() - secondPoint.GetY()) > Tolerance && Math.Abs(firstPoint.GetX() - secondPoint.GetX()) < Tolerance && lineAngle > 0f)
                {
                    textAngle += 180f;
                }

                // The text box's half-diagonal and its width and height ratios rotate the half-box
                // vector (w/2, h/2) by -textAngle. Subtracting that vector from MiddleTextLocation
                // centres the box on that point. For example, with w = 4, h = 2 and an angle of 0,
                // the half-diagonal is √5, shiftX = 2 and shiftY = 1.
                double halfDiagonal = Math.Sqrt(textWidth * textWidth / 4f + textHeight * textHeight / 4d);
                double heightRatio = 0.5 * textHeight / halfDiagonal;
                double widthRatio = 0.5 * textWidth / halfDiagonal;
                double sin = Math.Sin(GeometryMath.DegreesToRadians(-textAngle));
                double cos = Math.Cos(GeometryMath.DegreesToRadians(-textAngle));
                double shiftX = halfDiagonal * (cos * widthRatio - sin * heightRatio);
                double shiftY = halfDiagonal * (sin * widthRatio + heightRatio * cos);
                var textOrigin = new Vector3D2(textLocation.X - shiftX, textLocation.Y - shiftY);
                // The placement matrix is built from the text origin's coordinates through
                // Matrix4.Scaling and combined with a Z rotation by -textAngle.
                Matrix4 textMatrix = Matrix4.Scaling(textOrigin.GetX(), textOrigin.GetY(), textOrigin.GetZ()) * Matrix4.RotationZ(-textAngle);
                // The text is drawn in textColor, with any xdata prefix put in front of the
                // formatted measurement.
                ShapeGroup textShape = TextGeometryHelper.BuildText((CadPageRenderer)renderer, new TransformEntry(textColor, transform.GetScale()), textStyleName, prefix + text, textHeight, textMatrix, true);
                root.AddChild(textShape);

                CadCodeValue extensionValue = CadLeaderConverter.FindXdataValue(aligned, 42, true);
                // The extension overshoot defaults to 0.625 unless the xdata value under code 42
                // supplies one.
                double extension = 0.625;
                if (extensionValue != null)
                {
                    extension = extensionValue.GetDoubleValue();
                }

                double extensionLength = Math.Abs(extension - offsetLength);
                double extensionAngle = 0d;
                // The direction of the extension lines is chosen by the size of the offset. A zero
                // offset gives a direction perpendicular to the dimension line: +90° for a
                // vertical pair, -90° otherwise. An offset shorter than the extension points from
                // DefinitionPoint1 toward DefinitionPoint, and a longer offset points the reverse
                // way.
                if (Math.Abs(offsetLength) < Tolerance)
                {
                    extensionAngle = Math.Atan2(firstPoint.GetY() - secondPoint.GetY(), firstPoint.GetX() - secondPoint.GetX());
                    if (Math.Abs(firstPoint.GetY() - secondPoint.GetY()) > Tolerance && Math.Abs(firstPoint.GetX() - secondPoint.GetX()) < Tolerance)
                    {
                        extensionAngle += GeometryMath.DegreesToRadians(90d);
                    }
                    else
                    {
                        extensionAngle -= GeometryMath.DegreesToRadians(90d);
                    }
                }
                else if (offsetLength < extension)
                {
                    extensionAngle = Math.Atan2(aligned.DefinitionPoint.Y - aligned.DefinitionPoint1.Y, aligned.DefinitionPoint.X - aligned.DefinitionPoint1.X);
                }
                else
                {
                    extensionAngle = Math.Atan2(aligned.DefinitionPoint1.Y - aligned.DefinitionPoint.Y, aligned.DefinitionPoint1.X - aligned.DefinitionPoint.X);
                }

                CadCodeValue first_ext_line_flags = CadLeaderConverter.FindXdataValue(aligned, 75, true);
                CadCodeValue second_ext_line_flags = CadLeaderConverter.FindXdataValue(aligned, 76, true);
                // The xdata values under codes 75 and 76 suppress the first and second extension
                // lines. A line is drawn when its value is absent or 0.
                if (first_ext_line_flags == null || first_ext_line_flags.GetIntValue() == 0)
                {
                    var firstExtEnd = new Vector3D2(firstPoint.GetX() + extensionLength * Math.Cos(extensionAngle), firstPoint.GetY() + extensionLength * Math.Sin(extensionAngle));
                    var firstExtLine = new PathGeometry3();
                    lineGroup.AddChild(firstExtLine);
                    firstExtLine.AddLine(firstPoint, firstExtEnd);
                }

                if (second_ext_line_flags == null || second_ext_line_flags.GetIntValue() == 0)
                {
                    var secondExtEnd = new Vector3D2(secondPoint.GetX() + extensionLength * Math.Cos(extensionAngle), secondPoint.GetY() + extensionLength * Math.Sin(extensionAngle));
                    var secondExtLine = new PathGeometry3();
                    lineGroup.AddChild(secondExtLine);
                    secondExtLine.AddLine(secondPoint, secondExtEnd);
                }

                // Ticks or arrows are added only when the xdata value under code 142 exists. When
                // it is absent, the aligned dimension gets neither ticks nor arrows.
                CadCodeValue tickValue = CadLeaderConverter.FindXdataValue(aligned, 142, true);
                if (tickValue != null)
                {
                    double tickSize = tickValue.GetDoubleValue();
                    if (tickSize > 0d)
                    {
                        // Each tick is a slash at 45° to the line through its end point, running
                        // from the point minus (tickX, tickY) to the point plus that offset. For
                        // example, on a horizontal line with tickSize 1, tickLength is √2, so both
                        // offsets are ±1 and each slash is 2√2 long.
                        double tickAngle = GeometryMath.DegreesToRadians(45d) + Math.Atan2(firstPoint.GetY() - secondPoint.GetY(), firstPoint.GetX() - secondPoint.GetX());
                        double tickLength = Math.Sqrt(2d) * tickSize;
                        double tickY = tickLength * Math.Sin(tickAngle);
                        double tickX = tickLength * Math.Cos(tickAngle);
                        Vector3D2 firstTickStart = ProjectPoint(new Vector3D2(firstPoint.GetX() - tickX, firstPoint.GetY() - tickY), renderer.GetTransform(), quality);
                        Vector3D2 firstTickEnd = ProjectPoint(new Vector3D2(firstPoint.GetX() + tickX, firstPoint.GetY() + tickY), renderer.GetTransform(), quality);
                        var firstTick = new PathGeometry3();
                        firstTick.AddLine(firstTickStart, firstTickEnd);
                        lineGroup.AddChild(firstTick);
                        Vector3D2 secondTickStart = ProjectPoint(new Vector3D2(secondPoint.GetX() - tickX, secondPoint.GetY() - tickY), renderer.GetTransform(), quality);
                        Vector3D2 secondTickEnd = ProjectPoint(new Vector3D2(secondPoint.GetX() + tickX, secondPoint.GetY() + tickY), renderer.GetTransform(), quality);
                        var secondTick = new PathGeometry3();
                        secondTick.AddLine(secondTickStart, secondTickEnd);
                        lineGroup.AddChild(secondTick);
                    }
                    else
                    {
                        // A value of zero or below draws arrows instead. Each arrow's tail is the
                        // midpoint of the dimension line, and its tip is one end point.
                        // CreateArrowShape may return null, in which case no arrow is added.
                        var lineCenter = new Cad3DPoint((firstPoint.GetX() + secondPoint.GetX()) / 2d, (firstPoint.GetY() + secondPoint.GetY()) / 2d);
                        PathGeometry3 firstArrow = CreateArrowShape(lineCenter, new Cad3DPoint(firstPoint.GetX(), firstPoint.GetY(), firstPoint.GetZ()), arrowSize, renderer.GetTransform(), quality);
                        if (firstArrow != null)
                        {
                            lineGroup.AddChild(firstArrow);
                        }

                        PathGeometry3 secondArrow = CreateArrowShape(lineCenter, new Cad3DPoint(secondPoint.GetX(), secondPoint.GetY(), secondPoint.GetZ()), arrowSize, renderer.GetTransform(), quality);
                        if (secondArrow != null)
                        {
                            lineGroup.AddChild(secondArrow);
                        }
                    }
                }

                break;
            }

            case CadDimensionType.Rotated:
            {
                // Rotated dimensions first reduce the three definition points to ptDefPoint1 and
                // ptDefPoint2, the end points of the drawn dimension line.
                var dimRotated = (CadRotatedDimension)dimension;
                Cad3DPoint ptDefPoint1 = new Cad3DPoint();
                Cad3DPoint ptDefPoint2 = new Cad3DPoint();
                bool isVerticalMeasurement = false;
                // define dimension measurement's points
                if (Math.Abs(dimRotated.DefinitionPoint1.X - dimRotated.DefinitionPoint2.X) < Tolerance)
                {
                    // When both measured points share X, the line is vertical at DefinitionPoint.X
                    // and keeps their Y values. The flag set here later selects the leader layout
                    // for short measurements.
                    ptDefPoint1.X = dimRotated.DefinitionPoint.X;
                    ptDefPoint1.Y = dimRotated.DefinitionPoint1.Y;
                    ptDefPoint2.X = dimRotated.DefinitionPoint.X;
                    ptDefPoint2.Y = dimRotated.DefinitionPoint2.Y;
                    isVerticalMeasurement = true;
                }
                else if (Math.Abs(dimRotated.DefinitionPoint1.Y - dimRotated.DefinitionPoint2.Y) < Tolerance)
                {
                    // When both measured points share Y, the line is horizontal at
                    // DefinitionPoint.Y and keeps their X values.
                    ptDefPoint1.X = dimRotated.DefinitionPoint1.X;
                    ptDefPoint1.Y = dimRotated.DefinitionPoint.Y;
                    ptDefPoint2.X = dimRotated.DefinitionPoint2.X;
                    ptDefPoint2.Y = dimRotated.DefinitionPoint.Y;
                }
                else
                {
                    // In the general case ptDefPoint2 is DefinitionPoint itself.
                    ptDefPoint2.X = dimRotated.DefinitionPoint.X;
                    ptDefPoint2.Y = dimRotated.DefinitionPoint.Y;
                    // b1 is the negative reciprocal of the slope from DefinitionPoint to
                    // DefinitionPoint2, that is the slope perpendicular to that direction.
                    var b1 = -1d / ((dimRotated.DefinitionPoint2.Y - dimRotated.DefinitionPoint.Y) /
                                    (dimRotated.DefinitionPoint2.X - dimRotated.DefinitionPoint.X));
                    // x solves the intersection of a line through DefinitionPoint with slope b1
                    // and a line through DefinitionPoint1 with slope -1/b1. y follows from the
                    // first line, so ptDefPoint1 lies on the perpendicular through
                    // DefinitionPoint, level with DefinitionPoint1.
                    var x = (-dimRotated.DefinitionPoint.Y + b1 * dimRotated.DefinitionPoint.X +
                             dimRotated.DefinitionPoint1.X / b1 +
                             dimRotated.DefinitionPoint1.Y) / (b1 + 1d / b1);
                    var y = b1 * (x - dimRotated.DefinitionPoint.X) + dimRotated.DefinitionPoint.Y;
                    ptDefPoint1.X = x;
                    ptDefPoint1.Y = y;
                    // These four checks then replace that result for axis-aligned layouts, and
                    // they run in order so a later match overrides an earlier one. DefinitionPoint
                    // sharing X with DefinitionPoint1 keeps DefinitionPoint1 and moves ptDefPoint2
                    // to DefinitionPoint2's X.
                    if (Math.Abs(dimRotated.DefinitionPoint.X - dimRotated.DefinitionPoint1.X) < Tolerance)
                    {
                        ptDefPoint1.X = dimRotated.DefinitionPoint1.X;
                        ptDefPoint1.Y = dimRotated.DefinitionPoint1.Y;
                        ptDefPoint2.X = dimRotated.DefinitionPoint2.X;
                        ptDefPoint2.Y = dimRotated.DefinitionPoint.Y;
                    }

                    // DefinitionPoint sharing Y with DefinitionPoint1 gives a vertical line at
                    // DefinitionPoint.X, ending at DefinitionPoint2's Y.
                    if (Math.Abs(dimRotated.DefinitionPoint.Y - dimRotated.DefinitionPoint1.Y) < Tolerance)
                    {
                        ptDefPoint1.X = dimRotated.DefinitionPoint.X;
                        ptDefPoint1.Y = dimRotated.DefinitionPoint.Y;
                        ptDefPoint2.X = dimRotated.DefinitionPoint.X;
                        ptDefPoint2.Y = dimRotated.DefinitionPoint2.Y;
                    }

                    // When ptDefPoint2 ends up level with DefinitionPoint2, ptDefPoint1 is placed
                    // at DefinitionPoint.X and DefinitionPoint1's Y.
                    if (Math.Abs(ptDefPoint2.Y - dimRotated.DefinitionPoint2.Y) < Tolerance)
                    {
                        ptDefPoint1.X = dimRotated.DefinitionPoint.X;
                        ptDefPoint1.Y = dimRotated.DefinitionPoint1.Y;
                    }

                    // When ptDefPoint2 ends up at DefinitionPoint2's X, ptDefPoint1 is placed at
                    // DefinitionPoint1's X and DefinitionPoint's Y.
                    if (Math.Abs(ptDefPoint2.X - dimRotated.DefinitionPoint2.X) < Tolerance)
                    {
                        ptDefPoint1.X = dimRotated.DefinitionPoint1.X;
                        ptDefPoint1.Y = dimRotated.DefinitionPoint.Y;
                    }
                }

                // A stored measurement of about -1 or about 0 is replaced by the length of the
                // computed dimension line and written back into the entity.
                if (Math.Abs(dimRotated.ActualMeasurement + 1d) < Tolerance ||
                    Math.Abs(dimRotated.ActualMeasurement) < Tolerance)
                {
                    var lenght = ptDefPoint1.DistanceTo(ptDefPoint2);
                    dimRotated.ActualMeasurement = lenght;
                }

                string styleName = null;
                foreach (CadStyleTableObject textStyle in image.Styles)
                {
                    if (textStyle.ObjectHandle == style.Dimtxsty)
                        styleName = textStyle.StyleName;
                }

                string measurementText = FormatMeasurement(image, dimRotated, dimRotated.Text);
                string text = TextGeometryHelper.PrepareTextValue(renderer, measurementText);
                TextLayout5 layout = TextGeometryHelper.ResolveTextFormat(renderer, styleName, text);
                // The text height here is scaled by dimensionScale, so the width below and the fit
                // tests all use the scaled size.
                double textHeight = GetTextHeight(dimRotated, style) * dimensionScale;
                double fontSize = FontScaling.ScaleFontSize(layout, textHeight, true);
                var font = new TextFont2((float)fontSize, layout.GetOptions(), layout);
                TextLayout5 fallbackLayout = TextGeometryHelper.DeriveFontFormat(layout, image.DefaultFont, text);
                var fallbackFont = new TextFont2((float)fontSize, layout.GetOptions(), fallbackLayout);
                float textWidth = widthFactor * TextGeometryHelper.ComputeTextWidth(renderer, font, fallbackFont, text, (float)textHeight, true);
                // The angle of the vector from ptDefPoint2 to ptDefPoint1 becomes the aligned text
                // angle when the applicable Dimtih is 0.
                double measure = Math.Atan2(ptDefPoint1.Y - ptDefPoint2.Y, ptDefPoint1.X - ptDefPoint2.X);
                float scale = transform.GetScale();
                float measureDegrees = GeometryMath.RadiansToDegrees(measure);
                if (double.IsInfinity(measure))
                    measureDegrees = -90f;
                float dimtih = 0f;
                if (style != null && (style.Dimtih.HasValue ? style.Dimtih.Value == 0 : headerDimtih.Value == 0))
                {
                    dimtih = measureDegrees;
                }

                float angleText = (float)(-dimRotated.TextRotationAngle + dimtih);
                // On a horizontal line with aligned text, the angle gets an extra 180°. For
                // example, with ptDefPoint1 to the left, measure is 180°, so angleText becomes
                // 360° minus the stored rotation.
                if (Math.Abs(ptDefPoint1.Y - ptDefPoint2.Y) < Tolerance && Math.Abs(ptDefPoint1.X - ptDefPoint2.X) > Tolerance && Math.Abs(dimtih) > 0f)
                {
                    angleText += 180f;
                }

                // These defaults apply only when no dimension style was found. Otherwise every one
                // of them is taken from the style.
                short dimjust = 0;
                double dimgap = 0.09;
                short dimse1 = 0;
                short dimse2 = 0;
                short dimtad = 0;
                double dimexo = 0.0625;
                double dimexe = 0.0625;
                if (style != null)
                {
                    dimgap = style.Dimgap;
                    dimjust = style.Dimjust;
                    dimse1 = style.Dimse1;
                    dimse2 = style.Dimse2;
                    dimtad = style.Dimtad;
                    dimexe = style.Dimexe;
                    dimexo = style.Dimexo;
                }

                // textfits is true when the text width, a gap on each side and both arrows
                // together exceed the measurement. For example, a width of 3, a gap of 0.09 and an
                // arrow of 0.18 give 3.54, which exceeds a measurement of 3. That value then moves
                // the text off centre and lets the dimension line run past the points.
                bool textfits = textWidth + 2d * dimgap + 2d * arrowSize > dimRotated.ActualMeasurement;
                // fits2 is true when four arrow lengths exceed the measurement. It moves the arrow
                // tails outside the dimension line.
                bool fits2 = 4d * arrowSize > dimRotated.ActualMeasurement;
                // The text anchor defaults to the midpoint of the dimension line. offset is the
                // distance used to push the text along the line: two gaps, one arrow and half the
                // text width.
                var tmpPtMiddlePoint = new Vector3D2((ptDefPoint1.X + ptDefPoint2.X) / 2d, (ptDefPoint1.Y + ptDefPoint2.Y) / 2d);
                double halfLength = Math.Sqrt(Math.Pow(ptDefPoint2.X - ptDefPoint1.X, 2d) + Math.Pow(ptDefPoint2.Y - ptDefPoint1.Y, 2d)) / 2d;
                double textMargin = textWidth / 2f;
                var textAnchor = new Vector3D2(tmpPtMiddlePoint.GetX(), tmpPtMiddlePoint.GetY());
                double offset = 2d * dimgap + arrowSize + textWidth / 2f;
                // For Dimjust 1 or 2 on a non-vertical line, the anchor is moved by offset from
                // ptDefPoint1 or from ptDefPoint2 toward the other end. The sign is flipped when
                // textfits is true, so the anchor lands beyond that end point.
                if (dimjust == 2 || dimjust == 1)
                {
                    if (!isVerticalMeasurement)
                    {
                        if (dimjust == 1)
                        {
                            if (textfits)
                                offset *= -1d;
                            textAnchor = HatchEntityConverter2.OffsetPoint(ptDefPoint1.X, ptDefPoint1.Y, ptDefPoint2.X, ptDefPoint2.Y, offset);
                        }

                        if (dimjust == 2)
                        {
                            if (textfits)
                                offset *= -1d;
                            textAnchor = HatchEntityConverter2.OffsetPoint(ptDefPoint2.X, ptDefPoint2.Y, ptDefPoint1.X, ptDefPoint1.Y, offset);
                        }
                    }
                }

                var textMiddlePoint = new Vector3D2(textAnchor.GetX(), textAnchor.GetY());
                // With Dimjust 0 and textfits true, the text is placed past ptDefPoint2, outside
                // the line, at the same distance offset.
                if (textfits && dimjust == 0)
                {
                    textMiddlePoint = HatchEntityConverter2.OffsetPoint(ptDefPoint2.X, ptDefPoint2.Y, ptDefPoint1.X, ptDefPoint1.Y, -offset);
                }

                // Dimjust 3 and 4 turn the text by -90° and set it along the first or second
                // extension line. It lies beyond the dimension line point by half the text width,
                // Dimexe, Dimgap and that point's distance el from its definition point.
                if (dimjust == 3 || dimjust == 4)
                {
                    angleText += -90f;
                    if (dimjust == 3)
                    {
                        Cad3DPoint ptJusText = dimRotated.DefinitionPoint1;
                        double el = Math.Sqrt(Math.Pow(ptJusText.X - ptDefPoint1.X, 2d) + Math.Pow(ptJusText.Y - ptDefPoint1.Y, 2d));
                        textMiddlePoint = HatchEntityConverter2.OffsetPoint(ptJusText.X, ptJusText.Y, ptDefPoint1.X, ptDefPoint1.Y, textMargin + dimexe + dimgap + el);
                    }
                    else
                    {
                        Cad3DPoint ptJusText = dimRotated.DefinitionPoint2;
                        double el = Math.Sqrt(Math.Pow(ptJusText.X - ptDefPoint2.X, 2d) + Math.Pow(ptJusText.Y - ptDefPoint2.Y, 2d));
                        textMiddlePoint = HatchEntityConverter2.OffsetPoint(ptJusText.X, ptJusText.Y, ptDefPoint2.X, ptDefPoint2.Y, textMargin + dimexe + dimgap + el);
                    }
                }

                // The local offsets move the text box so its centre sits at textMiddlePoint.
                // Dimtad 1 to 3 lift the box's lower edge by Dimgap above the line, and Dimtad 4
                // drops it fully below by Dimgap.
                double textOffsetX = -textWidth / 2f;
                double textOffsetY = -textHeight / 2d;
                if (dimtad >= 1 && dimtad <= 3)
                {
                    textOffsetY = dimgap;
                }
                else if (dimtad == 4)
                {
                    textOffsetY = -(dimgap + textHeight);
                }

                // A vertical dimension whose measurement is shorter than its text moves the text
                // above ptDefPoint2, by twice Dimasz plus Dimgap. These Dimasz and Dimgap values
                // are read from the style, not from the defaults above.
                if (isVerticalMeasurement && dimRotated.ActualMeasurement < textWidth)
                {
                    textMiddlePoint.SetX(ptDefPoint2.X);
                    textMiddlePoint.SetY(style.Dimasz * 2d + style.Dimgap + ptDefPoint2.Y);
                }

                // On a layer matching isSpecialLayer, an angle of exactly 180° is reset to 0 and
                // the angle is then negated.
                if (isSpecialLayer)
                {
                    if (angleText == 180f)
                        angleText = 0f;
                    angleText *= -1f;
                }

                // The matrix combines the middle point through Matrix4.Scaling, the rotation by
                // -angleText, and the box offsets, applied in that order of multiplication.
                Matrix4 textMatrix = Matrix4.Scaling(textMiddlePoint.GetX(), textMiddlePoint.GetY(), textMiddlePoint.GetZ()) * Matrix4.RotationZ(-angleText) * Matrix4.Scaling(textOffsetX, textOffsetY, 0d);
                ShapeGroup textShape = TextGeometryHelper.BuildText((CadPageRenderer)renderer, new TransformEntry(textColor, transform.GetScale()), styleName, prefix + text, textHeight, textMatrix, true);
                root.AddChild(textShape);
                // For the short vertical case a separate leader layout replaces the normal lines,
                // and the method returns right after building it. lineGroup is never added to root
                // on this path.
                if (isVerticalMeasurement && dimRotated.ActualMeasurement < textWidth)
                {
                    var leaderGroup = new ShapeGroup();
                    leaderGroup.SetPen(new PenSettings(color));
                    root.AddChild(leaderGroup);
                    // The leader layout draws, in order: stubs offset left of both points between
                    // Dimexo and Dimexe, vertical stubs beyond each point from one to two Dimasz,
                    // and a horizontal shelf under the raised text. The shelf's length adds the
                    // text width, InsertionPoint.X and Dimdli. The last segment joins the two
                    // points.
                    leaderGroup.AddChild(PathGeometry3.FromLine(new Vector3D2(ptDefPoint2.X - style.Dimexo, ptDefPoint2.Y), new Vector3D2(ptDefPoint2.X - style.Dimexe, ptDefPoint2.Y)));
                    leaderGroup.AddChild(PathGeometry3.FromLine(new Vector3D2(ptDefPoint1.X - style.Dimexo, ptDefPoint1.Y), new Vector3D2(ptDefPoint1.X - style.Dimexe, ptDefPoint1.Y)));
                    leaderGroup.AddChild(PathGeometry3.FromLine(new Vector3D2(ptDefPoint1.X, ptDefPoint1.Y - style.Dimasz), new Vector3D2(ptDefPoint1.X, ptDefPoint1.Y - style.Dimasz * 2d)));
                    leaderGroup.AddChild(PathGeometry3.FromLine(new Vector3D2(ptDefPoint2.X, ptDefPoint2.Y + style.Dimasz), new Vector3D2(ptDefPoint2.X, ptDefPoint2.Y + style.Dimasz * 2d)));
                    leaderGroup.AddChild(PathGeometry3.FromLine(new Vector3D2(ptDefPoint2.X, ptDefPoint2.Y + style.Dimasz * 2d), new Vector3D2(ptDefPoint2.X + textWidth + dimRotated.InsertionPoint.X + style.Dimdli, ptDefPoint2.Y + style.Dimasz * 2d)));
                    leaderGroup.AddChild(PathGeometry3.FromLine(new Vector3D2(ptDefPoint1.X, ptDefPoint1.Y), new Vector3D2(ptDefPoint2.X, ptDefPoint2.Y)));
                    var arrowGroup = new ShapeGroup();
                    arrowGroup.SetFill(new SolidFill(color));
                    leaderGroup.AddChild(arrowGroup);
                    // The two arrows point inward at ptDefPoint1 and ptDefPoint2 from tails 2 ×
                    // arrowSize beyond them. The null check used elsewhere is not applied here.
                    arrowGroup.AddChild(CreateArrowShape(new Cad3DPoint(ptDefPoint1.X, ptDefPoint1.Y - 2d * arrowSize, 0d), new Cad3DPoint(ptDefPoint1.X, ptDefPoint1.Y, ptDefPoint1.Z), arrowSize, renderer.GetTransform(), quality));
                    arrowGroup.AddChild(CreateArrowShape(new Cad3DPoint(ptDefPoint2.X, ptDefPoint2.Y + 2d * arrowSize, 0d), new Cad3DPoint(ptDefPoint2.X, ptDefPoint2.Y, ptDefPoint2.Z), arrowSize, renderer.GetTransform(), quality));
                    return root;
                }

                var extensionLines = new ShapeGroup();
                lineGroup.AddChild(extensionLines);
                root.AddChild(lineGroup);
                extensionLines.SetPen(new PenSettings(color, scale));
                extensionLines.GetPen().SetCustomEndCap(LineJoinStyle.Round);
                extensionLines.GetPen().SetStartCap(LineCap3.Round);
                extensionLines.GetPen().SetEndCap(LineCap3.Round);
                CadCodeValue first_ext_line_flags = CadLeaderConverter.FindXdataValue(dimRotated, 75, true);
                CadCodeValue second_ext_line_flags = CadLeaderConverter.FindXdataValue(dimRotated, 76, true);
                // An extension line is drawn when the style's Dimse1 or Dimse2 is 0, or when the
                // xdata value under code 75 or 76 is present and 0. Under that OR, a non-zero
                // xdata value cannot suppress a line the style allows.
                if (dimse1 == 0 || (first_ext_line_flags != null && first_ext_line_flags.GetIntValue() == 0))
                {
                    var firstExtLine = new PathGeometry3();
                    extensionLines.AddChild(firstExtLine);
                    var pt0d = dimRotated.DefinitionPoint1.GetGarmenixPoint();
                    var pt1d = ptDefPoint1.GetGarmenixPoint();
                    var hypothenuse = Math.Sqrt(Math.Pow(pt0d.GetX() - pt1d.GetX(), 2d) + Math.Pow(pt0d.GetY() - pt1d.GetY(), 2d));
                    // Each extension line runs from the definition point toward the dimension
                    // line, starting Dimexo past the definition point and ending Dimexe past the
                    // line. For example, for (0,0) and (0,5) with 0.0625 each, it runs from
                    // (0,0.0625) to (0,5.0625).
                    var pointFrom = HatchEntityConverter2.OffsetPoint(pt0d.GetX(), pt0d.GetY(), pt1d.GetX(), pt1d.GetY(), dimexo);
                    var pointTo = HatchEntityConverter2.OffsetPoint(pt0d.GetX(), pt0d.GetY(), pt1d.GetX(), pt1d.GetY(), hypothenuse + dimexe);
                    var garmenixRenderingPointFrom = ProjectPoint(pointFrom.GetX(), pointFrom.GetY(), pointFrom.GetZ(), renderer.GetTransform(), quality);
                    var garmenixRenderingPointTo = ProjectPoint(pointTo.GetX(), pointTo.GetY(), pointTo.GetZ(), renderer.GetTransform(), quality);
                    firstExtLine.AddLine(garmenixRenderingPointFrom, garmenixRenderingPointTo);
                }

                if (dimse2 == 0 || (second_ext_line_flags != null && second_ext_line_flags.GetIntValue() == 0))
                {
                    var secondExtLine = new PathGeometry3();
                    extensionLines.AddChild(secondExtLine);
                    var pt0d = dimRotated.DefinitionPoint2.GetGarmenixPoint();
                    var pt1d = ptDefPoint2.GetGarmenixPoint();
                    var hypothenuse = Math.Sqrt(Math.Pow(pt0d.GetX() - pt1d.GetX(), 2d) + Math.Pow(pt0d.GetY() - pt1d.GetY(), 2d));
                    var pointFrom = HatchEntityConverter2.OffsetPoint(pt0d.GetX(), pt0d.GetY(), pt1d.GetX(), pt1d.GetY(), dimexo);
                    var pointTo = HatchEntityConverter2.OffsetPoint(pt0d.GetX(), pt0d.GetY(), pt1d.GetX(), pt1d.GetY(), hypothenuse + dimexe);
                    var garmenixRenderingPointFrom = ProjectPoint(pointFrom.GetX(), pointFrom.GetY(), pointFrom.GetZ(), renderer.GetTransform(), quality);
                    var garmenixRenderingPointTo = ProjectPoint(pointTo.GetX(), pointTo.GetY(), pointTo.GetZ(), renderer.GetTransform(), quality);
                    secondExtLine.AddLine(garmenixRenderingPointFrom, garmenixRenderingPointTo);
                }

                // offsetX is half the text box's extent along the line plus gaps, derived from
                // TextRotationAngle through Math.Cos and Math.Sin. It is used as the half-width of
                // the gap left around centred text.
                double offsetX = Math.Cos(dimRotated.TextRotationAngle) * (textMargin + dimgap * 2d) +
                                 Math.Sin(dimRotated.TextRotationAngle) * (textHeight / 2d + dimgap);
                // The gap is dropped, so both halves meet at the midpoint, when textfits is true,
                // when Dimtad puts the text off the line, or when the text sits on an extension
                // line.
                double ofStart = textfits || dimtad != 0 || dimjust == 3 || dimjust == 4 ? 0d : offsetX;
                Vector3D2 startLocation = HatchEntityConverter2.OffsetPoint(tmpPtMiddlePoint.GetX(), tmpPtMiddlePoint.GetY(), ptDefPoint1.X, ptDefPoint1.Y, ofStart);
                Vector3D2 endLocation = HatchEntityConverter2.OffsetPoint(tmpPtMiddlePoint.GetX(), tmpPtMiddlePoint.GetY(), ptDefPoint2.X, ptDefPoint2.Y, ofStart);
                var dimensionLines = new ShapeGroup();
                lineGroup.AddChild(dimensionLines);
                root.AddChild(lineGroup);
                dimensionLines.SetPen(new PenSettings(color, scale));
                dimensionLines.GetPen().SetCustomEndCap(LineJoinStyle.Round);
                dimensionLines.GetPen().SetStartCap(LineCap3.Round);
                dimensionLines.GetPen().SetEndCap(LineCap3.Round);
                // In these layouts one extra segment extends the line outside the points to carry
                // the text. These extra segments use unprojected points, unlike the two halves
                // added below.
                if (textfits || dimjust == 3 || dimjust == 4)
                {
                    // draw first part dimension line
                    if (dimjust == 1)
                    {
                        // For Dimjust 1 the extra segment runs from ptDefPoint1 outward, away from
                        // ptDefPoint2, by two gaps plus the text width.
                        Vector3D2 two = HatchEntityConverter2.OffsetPoint(ptDefPoint1.X, ptDefPoint1.Y, ptDefPoint2.X, ptDefPoint2.Y, -(dimgap * 2d + textWidth));
                        dimensionLines.AddChild(PathGeometry3.FromLine(ptDefPoint1.GetGarmenixPoint(), two));
                    }
                    else if (dimjust == 0 || dimjust == 2)
                    {
                        // For Dimjust 0 or 2 the extra segment runs from ptDefPoint2 to a point
                        // measured from ptDefPoint1, the full length plus one arrow, plus the text
                        // width and two gaps when Dimtad is non-zero. So it ends beyond
                        // ptDefPoint2.
                        double line1Length = halfLength * 2d + arrowSize + (dimtad == 0 ? 0d : textWidth + dimgap * 2d);
                        Vector3D2 two = HatchEntityConverter2.OffsetPoint(ptDefPoint1.X, ptDefPoint1.Y, ptDefPoint2.X, ptDefPoint2.Y, line1Length);
                        dimensionLines.AddChild(PathGeometry3.FromLine(ptDefPoint2.GetGarmenixPoint(), two));
                    }
                }

                Vector3D2 projectedStart = ProjectPoint(startLocation.GetX(), startLocation.GetY(), startLocation.GetZ(), renderer.GetTransform(), quality);
                Vector3D2 projectedFirst = ProjectPoint(ptDefPoint1.X, ptDefPoint1.Y, ptDefPoint1.Z, renderer.GetTransform(), quality);
                Vector3D2 projectedEnd = ProjectPoint(endLocation.GetX(), endLocation.GetY(), endLocation.GetZ(), renderer.GetTransform(), quality);
                Vector3D2 projectedSecond = ProjectPoint(ptDefPoint2.X, ptDefPoint2.Y, ptDefPoint2.Z, renderer.GetTransform(), quality);
                // Each half runs from its gap edge, or from the midpoint when there is no gap, to
                // its end point, after projection through the renderer transform.
                dimensionLines.AddChild(PathGeometry3.FromLine(projectedStart, projectedFirst));
                dimensionLines.AddChild(PathGeometry3.FromLine(projectedEnd, projectedSecond));

                Cad3DPoint firstArrowTail;
                Cad3DPoint secondArrowTail;
                // When four arrows exceed the measurement, the tails are set one arrow length
                // outside each end, so the arrows point inward from outside. Otherwise the tails
                // sit at the gap edges inside the line.
                if (fits2)
                {
                    Vector3D2 tail = HatchEntityConverter2.OffsetPoint(ptDefPoint1.X, ptDefPoint1.Y, ptDefPoint2.X, ptDefPoint2.Y, -arrowSize);
                    firstArrowTail = new Cad3DPoint(tail.GetX(), tail.GetY(), ptDefPoint1.Z);
                    tail = HatchEntityConverter2.OffsetPoint(ptDefPoint1.X, ptDefPoint1.Y, ptDefPoint2.X, ptDefPoint2.Y, halfLength * 2d + arrowSize);
                    secondArrowTail = new Cad3DPoint(tail.GetX(), tail.GetY(), ptDefPoint2.Z);
                }
                else
                {
                    firstArrowTail = new Cad3DPoint(startLocation.GetX(), startLocation.GetY(), startLocation.GetZ());
                    secondArrowTail = new Cad3DPoint(endLocation.GetX(), endLocation.GetY(), endLocation.GetZ());
                }

                lineGroup.SetFill(new SolidFill(color));
                root.AddChild(lineGroup);
                // CreateArrowShape takes a tail, a tip and a size. A null result is skipped, so an
                // arrow it cannot build is omitted without failing the conversion.
                PathGeometry3 firstArrow = CreateArrowShape(firstArrowTail, new Cad3DPoint(ptDefPoint1.X, ptDefPoint1.Y, ptDefPoint1.Z), arrowSize, renderer.GetTransform(), quality);
                if (firstArrow != null)
                {
                    lineGroup.AddChild(firstArrow);
                }

                PathGeometry3 secondArrow = CreateArrowShape(secondArrowTail, new Cad3DPoint(ptDefPoint2.X, ptDefPoint2.Y, ptDefPoint2.Z), arrowSize, renderer.GetTransform(), quality);
                if (secondArrow != null)
                {
                    lineGroup.AddChild(secondArrow);
                }

                break;
            }

            case CadDimensionType.Diameter:
            {
                var dim = (CadDiametricDimension)dimension;
                // A missing or non-positive measurement becomes the 3D distance between
                // DefinitionPoint and RadiusDefinitionPoint, and is written back before
                // formatting.
                if (dim.ActualMeasurement <= 0d)
                {
                    dim.ActualMeasurement =
                        Math.Sqrt(
                                  (dim.DefinitionPoint.X - dim.RadiusDefinitionPoint.X) *
                                  (dim.DefinitionPoint.X - dim.RadiusDefinitionPoint.X) +
                                  (dim.DefinitionPoint.Y - dim.RadiusDefinitionPoint.Y) *
                                  (dim.DefinitionPoint.Y - dim.RadiusDefinitionPoint.Y) +
                                  (dim.DefinitionPoint.Z - dim.RadiusDefinitionPoint.Z) *
                                  (dim.DefinitionPoint.Z - dim.RadiusDefinitionPoint.Z));
                }

                Brush3 fill = new SolidFill(color);
                lineGroup.SetFill(fill);
                root.AddChild(lineGroup);
                // The diametric line runs between RadiusDefinitionPoint and DefinitionPoint,
                // projected through the renderer transform like the dimension line of the other
                // branches.
                var pt0 = dim.RadiusDefinitionPoint.GetGarmenixPoint();
                var pt1 = dim.DefinitionPoint.GetGarmenixPoint();
                var line = new ShapeGroup();
                lineGroup.AddChild(line);
                line.SetPen(new PenSettings(color, transform.GetScale()));
                line.GetPen().SetCustomEndCap(LineJoinStyle.Round);
                line.GetPen().SetStartCap(LineCap3.Round);
                line.GetPen().SetEndCap(LineCap3.Round);
                var block_point0 = ProjectPoint(pt0, renderer.GetTransform(), quality);
                var block_point1 = ProjectPoint(pt1, renderer.GetTransform(), quality);
                var linePath = new PathGeometry3();
                linePath.AddLine(block_point0, block_point1);
                line.AddChild(linePath);

                string styleName = null;
                foreach (CadStyleTableObject textStyle in image.Styles)
                {
                    if (textStyle.ObjectHandle == style.Dimtxsty)
                        styleName = textStyle.StyleName;
                }

                string measurementText = FormatMeasurement(image, dim, dim.Text);
                string text = TextGeometryHelper.PrepareTextValue(renderer, measurementText);
                TextLayout5 layout = TextGeometryHelper.ResolveTextFormat(renderer, styleName, text);
                double textSize = GetTextHeight(dim, style) * dimensionScale;
                double fontSize = FontScaling.ScaleFontSize(layout, textSize, true);
                var font = new TextFont2((float)fontSize, layout.GetOptions(), layout);
                TextLayout5 fallbackLayout = TextGeometryHelper.DeriveFontFormat(layout, image.DefaultFont, text);
                var fallbackFont = new TextFont2((float)fontSize, layout.GetOptions(), fallbackLayout);
                float textWidth = widthFactor * TextGeometryHelper.ComputeTextWidth(renderer, font, fallbackFont, text, (float)textSize, true);
                // The text angle follows the direction from DefinitionPoint to
                // RadiusDefinitionPoint when the applicable Dimtih is 0. Otherwise only the stored
                // rotation applies.
                var measure = Math.Atan2(pt0.GetY() - pt1.GetY(), pt0.GetX() - pt1.GetX());
                float textAngle = GeometryMath.RadiansToDegrees(measure);
                if (double.IsInfinity(measure))
                    textAngle = -90f;
                float dimtih = 0f;
                if (style != null && (style.Dimtih.HasValue ? style.Dimtih.Value == 0 : headerDimtih.Value == 0))
                {
                    dimtih = textAngle;
                }

                float rotationText = (float)(-dim.TextRotationAngle + dimtih);
                short dimjust = 0;
                double dimgap = 0.09;
                if (style != null)
                {
                    dimgap = style.Dimgap;
                    dimjust = style.Dimjust;
                }

                // Uses the same length comparison as textfits in the rotated branch. When it is
                // true and Dimjust is 0, the text moves past DefinitionPoint, away from
                // RadiusDefinitionPoint.
                bool fits = textWidth + 2d * dimgap + 2d * arrowSize > dim.ActualMeasurement;
                var lineCenter = new Vector3D2((pt0.GetX() + pt1.GetX()) / 2d, (pt0.GetY() + pt1.GetY()) / 2d);
                var arrowTail = new Vector3D2(lineCenter.GetX(), lineCenter.GetY());
                double offSetPoint = 2d * dimgap + arrowSize + textWidth / 2f;
                var textMiddlePoint = new Vector3D2(arrowTail.GetX(), arrowTail.GetY());
                if (fits && dimjust == 0)
                {
                    textMiddlePoint = HatchEntityConverter2.OffsetPoint(pt1.GetX(), pt1.GetY(), pt0.GetX(), pt0.GetY(), -offSetPoint);
                }

                double textOffsetX = -textWidth / 2f;
                // Dimtad is not read here, so the text box is always centred vertically on its
                // point.
                double textOffsetY = -textSize / 2d;
                if (isSpecialLayer)
                {
                    if (rotationText == 180f)
                        rotationText = 0f;
                    rotationText *= -1f;
                }

                Matrix4 textMatrix = Matrix4.Scaling(textMiddlePoint.GetX(), textMiddlePoint.GetY(), textMiddlePoint.GetZ()) * Matrix4.RotationZ(-rotationText) * Matrix4.Scaling(textOffsetX, textOffsetY, 0d);
                ShapeGroup textShape = TextGeometryHelper.BuildText((CadPageRenderer)renderer, new TransformEntry(textColor, transform.GetScale()), styleName, prefix + text, textSize, textMatrix, true);
                root.AddChild(textShape);
                lineGroup.SetFill(fill);
                root.AddChild(lineGroup);
                // A single arrow points from the line's midpoint to RadiusDefinitionPoint. No
                // extension lines are drawn for this type.
                PathGeometry3 arrow = CreateArrowShape(new Cad3DPoint(arrowTail.GetX(), arrowTail.GetY(), arrowTail.GetZ()), new Cad3DPoint(pt0.GetX(), pt0.GetY(), pt0.GetZ()), arrowSize, renderer.GetTransform(), quality);
                if (arrow != null)
                {
                    lineGroup.AddChild(arrow);
                }

                break;
            }

            default:
                // Any other dimension type produces no node, so callers must handle null.
                return null;
        }

        return root;
    }

    /// <inheritdoc />
    public override List<Vector3D2> GetPoints(CadEntityBase entity, CadRenderer renderer)
    {
        // Always returns null, whatever the entity.
        return null;
    }

    /// <summary>
    /// Resolves the linear unit format, which selects the case in FormatMeasurement, and starts
    /// from 2. The header's DIMLUNIT is used when positive; DIMUNIT is consulted only when DIMLUNIT
    /// is absent.
    /// </summary>
    private static int GetLinearUnits(CadHeader header, CadDimensionBase dimension, CadDimensionStyleTable style)
    {
        int units = 2;
        if (header != null && header.HeaderProperties.ContainsKey(CadHeaderAttribute.DIMLUNIT))
        {
            int headerUnits = ((CadShortParameter)header.HeaderProperties[CadHeaderAttribute.DIMLUNIT][0]).Value;
            if (headerUnits > 0)
            {
                units = headerUnits;
            }
        }
        else if (header != null && header.HeaderProperties.ContainsKey(CadHeaderAttribute.DIMUNIT))
        {
            int headerUnits = ((CadShortParameter)header.HeaderProperties[CadHeaderAttribute.DIMUNIT][0]).Value;
            if (headerUnits > 0)
            {
                units = headerUnits;
            }
        }

        // The style's Dimlunit applies when positive, unless the lower-cased style name equals a
        // fixed resource name. A null style name still lets the style apply.
        if (dimension.StyleName == null || dimension.StyleName.ToLower() != ResourceStrings2.GetString(-923309237))
        {
            if (style != null && style.Dimlunit > 0)
            {
                units = style.Dimlunit;
            }
        }

        // A positive xdata value under code 277 overrides everything before it, and zero or
        // negative values are ignored.
        CadCodeValue overrideValue = CadLeaderConverter.FindXdataValue(dimension, 277, false);
        if (overrideValue != null)
        {
            int overrideUnits = overrideValue.GetShortValue();
            if (overrideUnits > 0)
            {
                units = overrideUnits;
            }
        }

        return units;
    }

    /// <summary>
    /// Starts from 4 decimal places. Unlike the unit setting, any found style replaces the header
    /// value even with 0, and the xdata value under code 271 overrides with any value.
    /// </summary>
    private static int GetDecimalPlaces(CadHeader header, CadDimensionBase dimension, CadDimensionStyleTable style)
    {
        int decimalPlaces = 4;
        if (header != null && header.HeaderProperties.ContainsKey(CadHeaderAttribute.DIMDEC))
        {
            decimalPlaces = ((CadShortParameter)header.HeaderProperties[CadHeaderAttribute.DIMDEC][0]).Value;
        }

        if (dimension.StyleName == null || dimension.StyleName.ToLower() != ResourceStrings2.GetString(-923309237))
        {
            if (style != null)
            {
                decimalPlaces = style.Dimdec;
            }
        }

        CadCodeValue overrideValue = CadLeaderConverter.FindXdataValue(dimension, 271, false);
        if (overrideValue != null)
        {
            decimalPlaces = overrideValue.GetShortValue();
        }

        return decimalPlaces;
    }

    /// <summary>
    /// Starts from 0. The header's DIMZIN, then the style's Dimzin, then the xdata value under code
    /// 78 each replace the value unconditionally when present.
    /// </summary>
    private static int GetZeroSuppression(CadHeader header, CadDimensionBase dimension, CadDimensionStyleTable style)
    {
        int zeroSuppression = 0;
        if (header != null && header.HeaderProperties.ContainsKey(CadHeaderAttribute.DIMZIN))
        {
            zeroSuppression = ((CadShortParameter)header.HeaderProperties[CadHeaderAttribute.DIMZIN][0]).Value;
        }

        if (dimension.StyleName == null || dimension.StyleName.ToLower() != ResourceStrings2.GetString(-923309237))
        {
            if (style != null)
            {
                zeroSuppression = style.Dimzin;
            }
        }

        CadCodeValue overrideValue = CadLeaderConverter.FindXdataValue(dimension, 78, false);
        if (overrideValue != null)
        {
            zeroSuppression = overrideValue.GetShortValue();
        }

        return zeroSuppression;
    }

    /// <summary>
    /// Produces the dimension text in two passes. Generated text is built only when the entity's
    /// own Text is empty. Then every placeholder marker in the result is replaced with the value
    /// formatted for the same unit case.
    /// </summary>
    private static string FormatMeasurement(EldeTix image, CadDimensionBase dimension, string text)
    {
        string result = text;
        double measurement = dimension.ActualMeasurement;
        // The style comes from FindStyle, which falls back to the standard style, so it can differ
        // from the style Convert found.
        CadDimensionStyleTable style = FindStyle(image, dimension.StyleName);
        int units = GetLinearUnits(image.Header, dimension, style);
        int decimalPlaces = GetDecimalPlaces(image.Header, dimension, style);
        CadCodeValue separatorValue = CadLeaderConverter.FindXdataValue(dimension, 278, false);
        int zeroSuppression = GetZeroSuppression(image.Header, dimension, style);
        // The decimal separator defaults to a resource string. An xdata value under code 278 gives
        // it as a character code, so 44 yields ','.
        string separator = ResourceStrings2.GetString(-923333581);
        if (separatorValue != null)
        {
            separator = ((char)separatorValue.GetIntValue()).ToString();
        }

        var numberFormat = new NumberFormatInfo();
        numberFormat.NumberDecimalSeparator = separator;
        // Only an entity without its own Text gets generated text. Otherwise result starts as the
        // passed text and only the placeholder pass below can change it.
        if (string.IsNullOrEmpty(dimension.Text))
        {
            switch (units)
            {
                // Case 1 uses a format with decimalPlaces zero digits between two resource parts.
                case 1:
                    result = measurement.ToString(ResourceStrings2.GetString(-923320021) + new string('0', decimalPlaces) + ResourceStrings2.GetString(-923309220), numberFormat);
                    break;
                case 2:
                    // Zero suppression 8 uses optional '#' digits so trailing zeros vanish. Any
                    // other value keeps exactly decimalPlaces digits.
                    if (zeroSuppression == 8)
                    {
                        result = measurement.ToString(ResourceStrings2.GetString(-923309279) + new string('#', decimalPlaces), numberFormat);
                    }
                    else
                    {
                        result = measurement.ToString(ResourceStrings2.GetString(-923309279) + new string('0', decimalPlaces), numberFormat);
                    }

                    // A measurement of exactly zero is reformatted with a zero-digit pattern so it
                    // does not come out empty.
                    if (measurement == 0d)
                    {
                        result = measurement.ToString(ResourceStrings2.GetString(-923320021) + new string('0', decimalPlaces), numberFormat);
                    }

                    break;
                case 3:
                {
                    // The cast applies before the division, so 30.5 gives 30 / 12 = 2 feet, and
                    // inches is 30.5 % 12 = 6.5.
                    int feet = (int)measurement / 12;
                    double inches = measurement % 12d;
                    result = feet.ToString(numberFormat) + ResourceStrings2.GetString(-923309257) + inches.ToString(ResourceStrings2.GetString(-923309279) + new string('#', decimalPlaces), numberFormat) + ResourceStrings2.GetString(-923309250);
                    break;
                }
                case 4:
                    // A remainder within Tolerance of 12 inches is rounded up to whole feet. For
                    // example, 23.99995 gives a remainder of 11.99995, so feet = (int)(24.49995 /
                    // 12) = 2.
                    if (Math.Abs(measurement % 12d - 12d) < Tolerance)
                    {
                        int feet = (int)((measurement + 0.5) / 12d);
                        result = string.Concat(feet.ToString(numberFormat) + ResourceStrings2.GetString(-923309257), ResourceStrings2.GetString(-923332216), ResourceStrings2.GetString(-923309250));
                    }
                    else
                    {
                        // Otherwise whole feet and inches come from the measurement, and the
                        // fraction from its fractional part. For example, 30.75 gives 2 feet, 6
                        // inches and FormatFraction(0.75, decimalPlaces).
                        int feet = (int)(measurement / 12d);
                        int inches = (int)(measurement % 12d);
                        string feetText = feet.ToString(numberFormat) + ResourceStrings2.GetString(-923309257);
                        string inchesText = inches.ToString(numberFormat);
                        string fraction = FormatFraction(measurement - Math.Floor(measurement), decimalPlaces) + ResourceStrings2.GetString(-923309250);
                        // When the fraction text equals a fixed resource string, it is folded into
                        // the inches as one more inch. If that brings the inches to 12, feet is
                        // incremented.
                        if (fraction == ResourceStrings2.GetString(-923309306))
                        {
                            inches++;
                            inchesText = inches.ToString(numberFormat);
                            fraction = string.Empty;
                            if (inches == 12)
                            {
                                feet++;
                                feetText = feet.ToString(numberFormat) + ResourceStrings2.GetString(-923309257);
                            }
                        }

                        result = feetText + inchesText + fraction;
                    }

                    break;
                case 5:
                {
                    // The whole part uses ToString without numberFormat, and the fraction comes
                    // from FormatFraction at the same precision.
                    int whole = (int)measurement;
                    result = whole.ToString() + FormatFraction(measurement - Math.Floor(measurement), decimalPlaces);
                    break;
                }
            }

            // With Dimalt 1 the value times Dimaltf is appended between two resource strings,
            // using Dimaltd zero digits. This line reads style without a null check.
            if (style.Dimalt == 1)
            {
                double alternate = measurement * style.Dimaltf;
                result = result + ResourceStrings2.GetString(-923320797) + alternate.ToString(ResourceStrings2.GetString(-923320021) + new string('0', (int)style.Dimaltd), numberFormat) + ResourceStrings2.GetString(-923330056);
            }
        }

        // The placeholder pass runs on both generated and supplied text, so a user string
        // containing the marker gets the formatted value in its place.
        if (result.Contains(ResourceStrings2.GetString(-923309244)))
        {
            switch (units)
            {
                case 1:
                    result = result.Replace(ResourceStrings2.GetString(-923309244), measurement.ToString(ResourceStrings2.GetString(-923320021) + new string('0', decimalPlaces) + ResourceStrings2.GetString(-923309220), numberFormat));
                    break;
                case 2:
                    // In this pass case 2 always uses optional '#' digits, whatever the zero
                    // suppression. A zero measurement replaces the whole result, not just the
                    // marker.
                    result = result.Replace(ResourceStrings2.GetString(-923309244), measurement.ToString(ResourceStrings2.GetString(-923309279) + new string('#', decimalPlaces), numberFormat));
                    if (measurement == 0d)
                    {
                        result = measurement.ToString(ResourceStrings2.GetString(-923320021) + new string('0', decimalPlaces), numberFormat);
                    }

                    break;
                case 3:
                {
                    int feet = (int)measurement / 12;
                    double inches = measurement % 12d;
                    string value = feet.ToString(numberFormat) + ResourceStrings2.GetString(-923309257) + inches.ToString(ResourceStrings2.GetString(-923309279) + new string('#', decimalPlaces), numberFormat) + ResourceStrings2.GetString(-923309250);
                    result = result.Replace(ResourceStrings2.GetString(-923309244), value);
                    break;
                }
                case 4:
                    if (Math.Abs(measurement % 12d - 12d) < Tolerance)
                    {
                        int feet = (int)((measurement + 0.5) / 12d);
                        string feetText = feet.ToString(numberFormat) + ResourceStrings2.GetString(-923309257);
                        result = result.Replace(ResourceStrings2.GetString(-923309244), feetText + ResourceStrings2.GetString(-923332216) + ResourceStrings2.GetString(-923309250));
                    }
                    else
                    {
                        int feet = (int)(measurement / 12d);
                        int inches = (int)(measurement % 12d);
                        string feetText = feet.ToString(numberFormat) + ResourceStrings2.GetString(-923309257);
                        string inchesText = inches.ToString(numberFormat);
                        string fraction = FormatFraction(measurement - Math.Floor(measurement), decimalPlaces) + ResourceStrings2.GetString(-923309250);
                        if (fraction == ResourceStrings2.GetString(-923309306))
                        {
                            inches++;
                            inchesText = inches.ToString(numberFormat);
                            fraction = string.Empty;
                            if (inches == 12)
                            {
                                feet++;
                                feetText = feet.ToString(numberFormat) + ResourceStrings2.GetString(-923309257);
                            }
                        }

                        result = result.Replace(ResourceStrings2.GetString(-923309244), feetText + inchesText + fraction);
                    }

                    break;
                case 5:
                {
                    int whole = (int)measurement;
                    string fraction = FormatFraction(measurement - Math.Floor(measurement), decimalPlaces);
                    result = result.Replace(ResourceStrings2.GetString(-923309244), whole.ToString() + fraction);
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns null without a name or without any dimension styles. Otherwise it returns the named
    /// style, or the standard style when the name is unknown and that style exists.
    /// </summary>
    private static CadDimensionStyleTable FindStyle(EldeTix image, string styleName)
    {
        if (styleName == null || image.DimensionStyles == null || image.DimensionStyles.Keys.Count == 0)
        {
            return null;
        }

        if (image.DimensionStyles.ContainsKey(styleName))
        {
            return image.DimensionStyles[styleName];
        }

        if (image.DimensionStyles.ContainsKey(CadCommon.STANDARD_STYLE))
        {
            return image.DimensionStyles[CadCommon.STANDARD_STYLE];
        }

        return null;
    }

    /// <summary>
    /// Turns a fractional part into fraction text over a power-of-two denominator, with precision
    /// capped at 8, which gives a denominator of 256.
    /// </summary>
    private static string FormatFraction(double value, int precision)
    {
        if (precision > 8)
        {
            precision = 8;
        }

        // With precision 0, a value below 1 gives empty text, and larger values are rounded to a
        // whole number.
        if (precision == 0 && value < 1d)
        {
            return string.Empty;
        }

        if (precision == 0)
        {
            return ((int)(value + 0.5)).ToString();
        }

        // For example, 0.375 at precision 3 gives denominator 8 and numerator (int)(3 + 0.5) = 3.
        // 0.5 at precision 4 gives 8 over 16, which the divisor reduces to 1 over 2.
        int denominator = (int)Math.Pow(2d, precision);
        int numerator = (int)(value * denominator + 0.5);
        // A value that rounds to no numerator gives empty text. A value that rounds to the full
        // denominator returns only the leading resource string.
        if (numerator == 0)
        {
            return string.Empty;
        }

        if (numerator == denominator)
        {
            return ResourceStrings2.GetString(-923334665);
        }

        int divisor = GreatestCommonDivisor(numerator, denominator);
        numerator /= divisor;
        denominator /= divisor;
        return ResourceStrings2.GetString(-923334665) + numerator.ToString() + ResourceStrings2.GetString(-923309299) + denominator.ToString();
    }

    /// <summary>
    /// Euclid's remainder loop. first must be non-zero, or the modulo throws DivideByZeroException;
    /// FormatFraction only calls it with a non-zero numerator. For example, (3, 8) gives 8 % 3 = 2,
    /// 3 % 2 = 1, 2 % 1 = 0, so it returns 1.
    /// </summary>
    private static int GreatestCommonDivisor(int first, int second)
    {
        while (true)
        {
            int remainder = second % first;
            if (remainder == 0)
            {
                return first;
            }

            second = first;
            first = remainder;
        }
    }

    /// <summary>
    /// Takes Dimtxt from the style, so callers must pass a non-null style. A non-zero xdata value
    /// under code 140, negative included, overrides it after narrowing to float.
    /// </summary>
    private static double GetTextHeight(CadDimensionBase dimension, CadDimensionStyleTable style)
    {
        double textHeight = style.Dimtxt;
        CadCodeValue overrideValue = CadLeaderConverter.FindXdataValue(dimension, 140, false);
        if (overrideValue != null)
        {
            float overrideHeight = (float)overrideValue.GetDoubleValue();
            if (Math.Abs(overrideHeight) > 0f)
            {
                textHeight = overrideHeight;
            }
        }

        return textHeight;
    }

    /// <summary>
    /// Returns 1 when there is no style or no text style is found. A width factor below 0.0001,
    /// zero included, is also treated as 1.
    /// </summary>
    private static float GetTextWidthFactor(EldeTix image, CadDimensionStyleTable style, CadDimensionBase dimension)
    {
        float widthFactor = 1f;
        if (style == null)
        {
            return widthFactor;
        }

        string styleHandle = style.Dimtxsty;
        // A text style handle in the xdata value under code 340 replaces the style's Dimtxsty
        // handle.
        CadCodeValue overrideValue = CadLeaderConverter.FindXdataValue(dimension, 340, false);
        CadStyleTableObject textStyle;
        if (overrideValue == null)
        {
            textStyle = FindTextStyle(image, styleHandle);
        }
        else
        {
            textStyle = FindTextStyle(image, overrideValue.GetStringValue());
        }

        if (textStyle == null)
        {
            return widthFactor;
        }

        widthFactor = (float)textStyle.WidthFactor;
        if (widthFactor < 0.0001f)
        {
            widthFactor = 1f;
        }

        return widthFactor;
    }

    /// <summary>
    /// Looks up a text style by handle in a single pass. It remembers the first standard style seen
    /// before the match and breaks on the first handle match.
    /// </summary>
    private static CadStyleTableObject FindTextStyle(EldeTix image, string handle)
    {
        CadStyleTableObject result = null;
        bool hasStandard = false;
        CadStyleTableObject standardStyle = null;
        foreach (CadStyleTableObject textStyle in image.Styles)
        {
            if (!hasStandard && textStyle.StyleName == CadCommon.STANDARD_STYLE)
            {
                hasStandard = true;
                standardStyle = textStyle;
            }

            if (textStyle.ObjectHandle == handle)
            {
                result = textStyle;
                break;
            }
        }

        // Without a match the standard style is returned when one was seen, else null.
        if (result == null && image.Styles != null && image.Styles.Count > 0 && hasStandard)
        {
            result = standardStyle;
        }

        return result;
    }

    /// <summary>
    /// For each of the first four edges of outline, it intersects the edge's line with the lines
    /// from origin to each target. outline needs at least five points, because edge index + 1
    /// reaches 4.
    /// </summary>
    private static Vector3D2[] FindIntersections(Vector3D2[] outline, Vector3D2 origin, Vector3D2 firstTarget, Vector3D2 secondTarget)
    {
        var result = new Vector3D2[2];
        for (int index = 0; index < 4; index++)
        {
            Vector3D2 intersection;
            // An intersection counts only when HatchEntityConverter2.IsPointOnSegment accepts it
            // for the target and origin. A later edge overwrites an earlier hit, so the last
            // accepted edge wins.
            if (GeometryMath.TryIntersect(outline[index], outline[index + 1], origin, firstTarget, out intersection)
                && HatchEntityConverter2.IsPointOnSegment(firstTarget, origin, intersection))
            {
                result[0] = intersection;
            }

            if (GeometryMath.TryIntersect(outline[index], outline[index + 1], origin, secondTarget, out intersection)
                && HatchEntityConverter2.IsPointOnSegment(secondTarget, origin, intersection))
            {
                result[1] = intersection;
            }
        }

        // Each entry stays null when no edge produced an accepted intersection for that target.
        return result;
    }
}
