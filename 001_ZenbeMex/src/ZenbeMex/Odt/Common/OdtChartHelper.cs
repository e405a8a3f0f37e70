/*
 * Helpers that turn ODF chart data read from an OpenDocument file into the library's chart model:
 * enum mappings for chart type, legend, markers, bar shapes and data label positions, plus font,
 * fill and line conversion from a style's attribute set. Mapping methods that cannot represent a
 * value fall back to a nearby value and report it through Warn, which does nothing when no
 * callback is given. ReadEmbeddedChart parses an embedded object's package into a chart, and
 * CloneShapeWithoutOle produces a DML copy of a shape with a fixed set of attributes removed. Data
 * label positions take two steps: ToDataLabelPosition maps the ODF placement, then
 * FitDataLabelPosition keeps only the positions allowed for the given markup group.
 */
using System;
using ZenbeMex.Internal;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;

namespace ZenbeMex.Odt.Common
{
    internal static class OdtChartHelper
    {
        /// <summary>
        /// Every warning raised here is tagged with WarningSource.Odt; a null callback makes the
        /// call a no-op, so callers can pass null.
        /// </summary>
        internal static void Warn(IWarningCallback warningCallback, WarningType warningType, string description)
        {
            if (warningCallback != null)
            {
                WarningInfo info = new WarningInfo(warningType, WarningSource.Odt, description);
                warningCallback.Warning(info);
            }
        }

        /// <summary>
        /// Builds a new DML shape in the source's document and copies the attributes over, so the
        /// source shape is left unchanged.
        /// </summary>
        internal static Shape CloneShapeWithoutOle(Shape source)
        {
            Shape clone = new Shape(source.Document, ShapeMarkupLanguage.Dml);
            int index = 0;

            int lastIndex;
            // Walks indices 0 through Df1RIr() minus one, reads the key stored at each index and
            // copies the source's value for that key into the clone; if Df1RIr() is 0 the loop
            // body never runs.
            for (lastIndex = source.kd().Df1RIr() - 1; index <= lastIndex; ++index)
            {
                int key = source.kd().Df1RIG(index);
                clone.SetShapeAttr(key, source.kd()[key]);
            }

            // After copying, eleven fixed keys are removed from the clone's attribute set; keys
            // the source never held are passed to Df1RIo the same way.
            rca attrs = clone.kd();
            attrs.Df1RIo(4116);
            attrs.Df1RIo(4119);
            attrs.Df1RIo(826);
            attrs.Df1RIo(4118);
            attrs.Df1RIo(4117);
            attrs.Df1RIo(4112);
            attrs.Df1RIo(4113);
            attrs.Df1RIo(4114);
            attrs.Df1RIo(4115);
            attrs.Df1RIo(267);
            attrs.Df1RIo(4155);
            return clone;
        }

        /// <summary>
        /// Returns null when the shape has no OleFormat or its ProgId differs from the expected
        /// string; only a matching ProgId leads to parsing.
        /// </summary>
        internal static VYa ReadEmbeddedChart(Shape shape, Document document)
        {
            if (shape.OleFormat != null)
            {
                if (shape.OleFormat.ProgId != iEb.i(-612380363))
                {
                    return null;
                }
                else
                {
                    // Wraps the data from OleFormat.m().B() in an HO package, looks up one named
                    // entry through z().g, and hands it to aZa.a along with the target document.
                    HO package = new HO(shape.OleFormat.m().B());
                    return aZa.a(package.z().g(iEb.i(-613066798)), null, document);
                }
            }
            else
            {
                return null;
            }
        }

        internal static ChartAxis GetAxis(J2 chartSpace, S2 axisId)
        {
            // Looks up axisId through ha().e and returns null if nothing is found; otherwise the
            // found value, cast to int, selects the axis through Z().t.
            return chartSpace.ha().e(axisId) == null ? null : chartSpace.Z().t((int)chartSpace.ha().e(axisId));
        }

        /// <summary>
        /// Does nothing unless both source and target are non-null; target receives a fresh Haa
        /// before any other property is set.
        /// </summary>
        internal static void CopyFontProperties(jbb source, Xaa target)
        {
            if (source != null && target != null)
            {
                target.ya(new Haa());
                target.j().h(source.fb());
                target.L(source.ra().h());
                target.O(source.sa().h());
                target.na(source.bb());
                // The value from ja() is copied only when it differs from Uh.Mb, so in that case
                // target keeps whatever xa held before.
                if (source.ja() != Uh.Mb)
                {
                    target.xa(E1.d(source.ja()));
                }

                // When ka().bc() is true, Uh.h takes the place of the source value before the
                // solid fill is built.
                target.qa(new g8(E1.d(source.ka().bc() ? Uh.h : source.ka())));
                // The value from aa() is multiplied by 50 before being stored; for example 2
                // becomes 100.
                target.ha(new m5(source.aa() * 50));
            }
        }

        /// <summary>
        /// A null style leaves target untouched; otherwise target gets both a fill and a line
        /// format, and the fill may be null (see CreateFill).
        /// </summary>
        internal static void ApplyFillAndLine(TZa style, B1 target, bool forceLine)
        {
            if (style != null)
            {
                target.i(CreateFill(style));
                target.l(CreateLineFormat(style, forceLine));
            }
        }

        /// <summary>
        /// Same as the three-argument overload with forceLine false, so a style without line
        /// attributes gets the no-line format.
        /// </summary>
        internal static void ApplyFillAndLine(TZa style, B1 target)
        {
            ApplyFillAndLine(style, target, false);
        }

        /// <summary>
        /// Returns false only for Line, Radar and Scatter; every other class, FilledRadar included,
        /// counts as filled.
        /// </summary>
        internal static bool HasFilledSeries(hZa chartClass)
        {
            switch (chartClass)
            {
                case hZa.Line:
                case hZa.Radar:
                case hZa.Scatter:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Cuboid and any unlisted solid type both map to C3.a.
        /// </summary>
        internal static C3 ToBarShape(AZa solidType)
        {
            switch (solidType)
            {
                case AZa.Cuboid:
                    return C3.a;
                case AZa.Cone:
                    return C3.b;
                case AZa.Cylinder:
                    return C3.d;
                case AZa.Pyramid:
                    return C3.e;
                default:
                    return C3.a;
            }
        }

        internal static AxisTickLabelPosition ToTickLabelPosition(WYa axis, IWarningCallback warningCallback)
        {
            // When v().j() is false no labels are shown; otherwise the result is always
            // NextToAxis, with a minor formatting-loss warning.
            if (!axis.v().j())
            {
                return AxisTickLabelPosition.None;
            }
            else
            {
                axis.v().a();
                Warn(warningCallback, WarningType.MinorFormattingLoss, iEb.i(-612393880));
                return AxisTickLabelPosition.NextToAxis;
            }
        }

        /// <summary>
        /// Arrow, bow tie, hourglass, asterisk and vertical bar symbols become
        /// MarkerSymbol.Default; horizontal bar becomes Dash, and None or any unlisted symbol gives
        /// MarkerSymbol.None.
        /// </summary>
        internal static MarkerSymbol ToMarkerSymbol(BZa symbol)
        {
            switch (symbol)
            {
                case BZa.Square:
                    return MarkerSymbol.Square;
                case BZa.Diamond:
                    return MarkerSymbol.Diamond;
                case BZa.ArrowDown:
                    return MarkerSymbol.Default;
                case BZa.ArrowUp:
                    return MarkerSymbol.Default;
                case BZa.ArrowRight:
                    return MarkerSymbol.Default;
                case BZa.ArrowLeft:
                    return MarkerSymbol.Default;
                case BZa.BowTie:
                    return MarkerSymbol.Default;
                case BZa.Hourglass:
                    return MarkerSymbol.Default;
                case BZa.Circle:
                    return MarkerSymbol.Circle;
                case BZa.Star:
                    return MarkerSymbol.Star;
                case BZa.X:
                    return MarkerSymbol.X;
                case BZa.Plus:
                    return MarkerSymbol.Plus;
                case BZa.Asterisk:
                    return MarkerSymbol.Default;
                case BZa.HorizontalBar:
                    return MarkerSymbol.Dash;
                case BZa.VerticalBar:
                    return MarkerSymbol.Default;
                case BZa.None:
                default:
                    return MarkerSymbol.None;
            }
        }

        /// <summary>
        /// p() on the plot area picks the 3D variant for area, bar, circle, line and surface
        /// charts; radar, bubble, ring, scatter and stock ignore it.
        /// </summary>
        internal static ChartType ToChartType(hZa chartClass, vZa plotArea, IWarningCallback warningCallback)
        {
            switch (chartClass)
            {
                case hZa.Area:
                    if (!plotArea.p())
                    {
                        return ChartType.Area;
                    }
                    else
                    {
                        return ChartType.Area3D;
                    }
                case hZa.Bar:
                    // q() chooses horizontal Bar types over Column; for 3D columns g() then
                    // chooses Column3D over Column3DClustered.
                    if (plotArea.q())
                    {
                        if (!plotArea.p())
                        {
                            return ChartType.Bar;
                        }
                        else
                        {
                            return ChartType.Bar3D;
                        }
                    }
                    else if (!plotArea.p())
                    {
                        return ChartType.Column;
                    }
                    else if (!plotArea.g())
                    {
                        return ChartType.Column3DClustered;
                    }
                    else
                    {
                        return ChartType.Column3D;
                    }
                case hZa.Bubble:
                    return ChartType.Bubble;
                case hZa.Circle:
                    if (!plotArea.p())
                    {
                        return ChartType.Pie;
                    }
                    else
                    {
                        return ChartType.Pie3D;
                    }
                case hZa.FilledRadar:
                case hZa.Radar:
                    return ChartType.Radar;
                case hZa.Line:
                    if (!plotArea.p())
                    {
                        return ChartType.Line;
                    }
                    else
                    {
                        return ChartType.Line3D;
                    }
                case hZa.Ring:
                    return ChartType.Doughnut;
                case hZa.Scatter:
                    return ChartType.Scatter;
                case hZa.Stock:
                    return ChartType.Stock;
                case hZa.Surface:
                    if (!plotArea.p())
                    {
                        return ChartType.Surface;
                    }
                    else
                    {
                        return ChartType.Surface3D;
                    }
                // Gantt charts become plain columns and raise a major formatting-loss warning;
                // classes not listed throw ArgumentException.
                case hZa.Gantt:
                    Warn(warningCallback, WarningType.MajorFormattingLoss, iEb.i(-612394053));
                    return ChartType.Column;
                default:
                    throw new ArgumentException(iEb.i(-613151879));
            }
        }

        internal static LegendPosition ToLegendPosition(dZa position, IWarningCallback warningCallback)
        {
            switch (position)
            {
                // Right and End both give Right, and Top and TopStart both give Top; every other
                // value, Bottom included, falls back to Bottom with a minor warning.
                case dZa.TopEnd:
                    return LegendPosition.TopRight;
                case dZa.Top:
                case dZa.TopStart:
                    return LegendPosition.Top;
                case dZa.Right:
                    return LegendPosition.Right;
                case dZa.Start:
                    return LegendPosition.Left;
                case dZa.End:
                    return LegendPosition.Right;
                default:
                    Warn(warningCallback, WarningType.MinorFormattingLoss, iEb.i(-612394007));
                    return LegendPosition.Bottom;
            }
        }

        /// <summary>
        /// Several placements share one result: TopRight, Right and TopLeft give E3.i, and all
        /// three bottom placements give E3.b; Default and unlisted values give E3.a.
        /// </summary>
        internal static E3 ToDataLabelPosition(tZa placement, m3 markup, IWarningCallback warningCallback)
        {
            E3 position;
            switch (placement)
            {
                case tZa.AvoidOverlap:
                    position = E3.c;
                    break;
                case tZa.Center:
                    position = E3.d;
                    break;
                case tZa.Top:
                    position = E3.j;
                    break;
                case tZa.TopRight:
                case tZa.Right:
                case tZa.TopLeft:
                    position = E3.i;
                    break;
                case tZa.BottomRight:
                case tZa.Bottom:
                case tZa.BottomLeft:
                    position = E3.b;
                    break;
                case tZa.Left:
                    position = E3.g;
                    break;
                case tZa.Inside:
                    position = E3.f;
                    break;
                case tZa.Outside:
                    position = E3.h;
                    break;
                case tZa.NearOrigin:
                    position = E3.e;
                    break;
                case tZa.Default:
                default:
                    position = E3.a;
                    break;
            }

            return FitDataLabelPosition(position, markup, warningCallback);
        }

        /// <summary>
        /// Each markup group accepts its own set of positions, and anything outside that set
        /// becomes E3.a; for example Top maps to E3.j, which stays E3.j for markup m3.a but becomes
        /// E3.a for markup m3.k. A markup outside the three groups always returns E3.a and warns.
        /// </summary>
        internal static E3 FitDataLabelPosition(E3 position, m3 markup, IWarningCallback warningCallback)
        {
            switch (markup)
            {
                case m3.k:
                case m3.l:
                    return FitPositionForGroupA(position);
                case m3.a:
                case m3.b:
                case m3.c:
                case m3.d:
                case m3.e:
                case m3.g:
                case m3.p:
                    return FitPositionForGroupB(position);
                case m3.h:
                case m3.i:
                case m3.j:
                case m3.m:
                    return FitPositionForGroupC(position);
                default:
                    Warn(warningCallback, WarningType.MinorFormattingLoss, iEb.i(-612394211));
                    return E3.a;
            }
        }

        /// <summary>
        /// Group C (markups h, i, j, m) keeps only E3.c, E3.d, E3.f and E3.h.
        /// </summary>
        private static E3 FitPositionForGroupC(E3 position)
        {
            switch (position)
            {
                case E3.c:
                case E3.d:
                case E3.f:
                case E3.h:
                    return position;
                default:
                    return E3.a;
            }
        }

        /// <summary>
        /// Group B (markups a to e, g and p) keeps only E3.b, E3.d, E3.g, E3.i and E3.j.
        /// </summary>
        private static E3 FitPositionForGroupB(E3 position)
        {
            switch (position)
            {
                case E3.b:
                case E3.d:
                case E3.g:
                case E3.i:
                case E3.j:
                    return position;
                default:
                    return E3.a;
            }
        }

        /// <summary>
        /// Group A (markups k and l) keeps only E3.d, E3.e, E3.f and E3.h.
        /// </summary>
        private static E3 FitPositionForGroupA(E3 position)
        {
            switch (position)
            {
                case E3.d:
                case E3.e:
                case E3.f:
                case E3.h:
                    return position;
                default:
                    return E3.a;
            }
        }

        /// <summary>
        /// Returns null when the style has no attribute set or its colour under key 385 is null; an
        /// off flag under key 443 gives a Y7, the same type CreateNoLine uses.
        /// </summary>
        private static M7 CreateFill(TZa style)
        {
            if (style.f() == null)
            {
                return null;
            }
            else
            {
                // The value under key 443 is unboxed directly to bool, so this step expects that
                // key to hold a bool.
                bool filled = (bool)style.f().f(443);
                if (!filled)
                {
                    return new Y7();
                }
                else
                {
                    Uh color = (Uh)style.f().e(385);
                    if (color == (Uh)null)
                    {
                        return null;
                    }
                    else
                    {
                        return new g8(E1.d(color));
                    }
                }
            }
        }

        /// <summary>
        /// Three cases give the no-line format: no attribute set, key 508 false, or no line
        /// attributes when forceLine is false; forceLine only overrides the last case.
        /// </summary>
        private static A9 CreateLineFormat(TZa style, bool forceLine)
        {
            if (style.f() == null)
            {
                return CreateNoLine();
            }
            else if (!(bool)style.f().f(508))
            {
                return CreateNoLine();
            }
            else if (!HasLineAttrs(style) && !forceLine)
            {
                return CreateNoLine();
            }
            else
            {
                // Colour comes from key 448; key 449 is optional, and only when present is it
                // converted through Ag.Pa and applied to the colour.
                Uh lineColor = (Uh)style.f().f(448);
                E1 color = E1.d(lineColor);
                object opacityValue = style.f().e(449);
                if (opacityValue != null)
                {
                    double opacity = Ag.Pa((int)opacityValue);
                    // An opacity that Fs.C treats as equal to 1.0 leaves the colour unchanged.
                    if (!Fs.C(opacity, 1.0))
                    {
                        E1.e(color, opacity);
                    }
                }

                A9 lineFormat = new A9();
                lineFormat.S(new g8(color));
                // Width and line style are read from keys 459 and 461 and cast directly to int and
                // ShapeLineStyle.
                lineFormat.G((int)style.f().f(459));
                lineFormat.z91RIs((ShapeLineStyle)style.f().f(461));
                return lineFormat;
            }
        }

        /// <summary>
        /// Gives an A9 whose only setting is a Y7 passed to S, the same setter that takes the solid
        /// colour fill in CreateLineFormat.
        /// </summary>
        private static A9 CreateNoLine()
        {
            A9 lineFormat = new A9();
            lineFormat.S(new Y7());
            return lineFormat;
        }

        private static bool HasLineAttrs(TZa style)
        {
            rca attrs = style.f();
            // A null attribute set counts as having no line attributes; otherwise the answer comes
            // from Df1RIC on the five keys 459, 448, 449, 462 and 471.
            return attrs != null && attrs.Df1RIC(new int[] { 459, 448, 449, 462, 471 });
        }
    }
}
