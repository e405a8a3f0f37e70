/*
 * Translates a drawing shape's formatting into integer-keyed entries of its attribute set: text
 * box defaults, shadow, line, fill and transform. Apply acts only for the Shape, Image and
 * SignatureLine kinds. It builds a writer that caches the shape's adapter, a style overlay and a
 * bounds source built from that overlay, and Write then fills the attributes from shape.fevz().
 * Image shapes get a primary fill from their cached target, shape-like kinds add text box and
 * shadow entries, and all of them share the line, transform and secondary fill steps. The overlay
 * is the fallback source for the line and for fills of kind Inherit.
 */
using System;

using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapeOptionsWriter
{
    private readonly ZenbeMex.Drawing.ShapeBase shape;

    private readonly ShapeAdapter adapter;

    /// <summary>
    /// May be null; WriteLine and the Inherit fill case then skip it.
    /// </summary>
    private readonly OverlayOptions overlay;

    private readonly IBoundsSource boundsSource;

    private ShapeOptionsWriter(ZenbeMex.Drawing.ShapeBase shape)
    {
        this.shape = shape;
        adapter = shape.fexa();
        overlay = ((IDocumentStyles)shape.fexa()).Color();
        // Must run after overlay is assigned, because CreateBoundsSource reads that field.
        boundsSource = CreateBoundsSource();
    }

    internal static void Apply(ZenbeMex.Drawing.ShapeBase shape)
    {
        // Any other kind leaves the attributes untouched.
        switch (shape.fexa().ResolveKind())
        {
            case CellState2.Shape:
            case CellState2.Image:
            case CellState2.SignatureLine:
                ShapeOptionsWriter writer = new ShapeOptionsWriter(shape);
                writer.Write(shape.fevz());
                break;
        }
    }

    private void Write(ShapeAttributes attributes)
    {
        // A zero dkpm() sets key 4099 to true before any other entry is written.
        if (attributes.dkpm() == 0)
        {
            attributes.eekw(4099, true);
        }

        // The adapter is cast to ChildSink for every kind, and also to CachedFlagNode or
        // GroupShape2 depending on the kind; an adapter of another type throws
        // InvalidCastException.
        ChildSink sink = (ChildSink)adapter;
        switch (shape.fexa().ResolveKind())
        {
            case CellState2.Image:
            {
                attributes.eekw(4155, ZenbeMex.Drawing.ShapeType.Image);
                CachedFlagNode cached = (CachedFlagNode)adapter;
                // Only a present target is written, as the primary fill, which selects the primary
                // key set in WritePicture and WriteSolid.
                if (cached.GetTarget() != null)
                {
                    WriteFill(attributes, (FillFormat2)cached.GetTarget(), true);
                }

                break;
            }
            case CellState2.Shape:
            case CellState2.SignatureLine:
            {
                GroupShape2 group = (GroupShape2)sink;
                ShapeFormat3 format = group.agyk();
                if (format != null)
                {
                    ChartDefaults defaults = format.GetOutline().dhka();
                    // Key 133 is set with eekz when key 138 is absent and with eekw when it is
                    // present.
                    if (attributes[138] == null)
                    {
                        attributes.eekz(133, defaults.bxmm());
                    }
                    else
                    {
                        attributes.eekw(133, (object)defaults.bxmm());
                    }

                    attributes.eekw(135, (object)TextLayoutConverter.ToTextBoxAnchor(defaults.bxlx()));
                    attributes.eekz(136, TextLayoutConverter.ToLayoutFlow(defaults.bxmk(), group.IsLocked()));
                    attributes.eekw(189, defaults.bxmj());
                    // A locked sink overrides the layout flow that was just written for key 136.
                    if (sink.IsLocked())
                    {
                        attributes.eekw(136, LayoutFlow.HorizontalIdeographic);
                    }

                    attributes.eekz(129, defaults.bxlw());
                    attributes.eekz(130, defaults.bxlu());
                    attributes.eekz(131, defaults.bxlv());
                    attributes.eekz(132, defaults.bxlt());
                    // Key 190 is set only when bxlp() is a DefaultHandler; otherwise nothing is
                    // written for it.
                    if (defaults.bxlp() is DefaultHandler)
                    {
                        attributes.eekw(190, true);
                    }
                }

                // Shadows are written even when the group has no format.
                WriteShadows(attributes, sink);
                break;
            }
        }

        if (sink.Font() != WeightKind2.Unset)
        {
            attributes.eekz(772, sink.Font());
        }

        // For every handled kind, the line, the transform and the non-primary fill from
        // sink.Style() follow, so they can overwrite keys set above, such as 442.
        WriteLine(attributes, sink);
        WriteTransform(attributes, sink.Geometry);
        WriteFill(attributes, sink.Style(), isPrimary: false);
    }

    private void WriteShadows(ShapeAttributes attributes, ChildSink sink)
    {
        // Only OuterShadow effects are written; when there are several, each writes the same keys
        // and the last one wins.
        if (sink.HasShadow())
        {
            foreach (ItemBase2 item in sink.Table())
            {
                switch (item.Kind())
                {
                    case EffectKindEnum.OuterShadow:
                        WriteShadow(attributes, item);
                        break;
                }
            }
        }
    }

    private void WriteShadow(ShapeAttributes attributes, ItemBase2 effect)
    {
        ShadowEffect shadow = (ShadowEffect)effect;
        attributes.eekz(574, true);
        attributes.eekz(512, WorkStage.Rich);
        ColorValue color = shadow.ColorFormat().cajk((ColorContext)shape.fewt(), (IPathHolder)null);
        // Shadow opacity is the color's alpha as a fraction: alpha 128 gives 128/255 ≈ 0.502
        // before dotf. The color itself is then stored fully opaque.
        attributes.eekz(516, UnitConverter4.dotf((double)color.azgy() / 255.0));
        color = new ColorValue(255, color);
        attributes.eekz(513, color);
        // The offsets use Blur() as a length at the angle bpab() returns, treated as radians and
        // truncated toward zero: Blur 10 at a quarter turn gives X 0 and Y 10.
        int offsetX = (int)((double)shadow.Blur() * Math.Cos(shadow.Angle().bpab()));
        attributes.eekz(517, offsetX);
        int offsetY = (int)((double)shadow.Blur() * Math.Sin(shadow.Angle().bpab()));
        attributes.eekz(518, offsetY);
        int scaleX = UnitConverter4.dotf(shadow.ScaleX());
        attributes.eekz(521, scaleX);
        int scaleY = UnitConverter4.dotf(shadow.ScaleY());
        attributes.eekz(524, scaleY);
        // Each skew stores the tangent of an angle; key 523 takes the vertical one and key 522 the
        // horizontal one.
        int skewY = UnitConverter4.dotf(Math.Tan(shadow.VerticalOffset().bpab()));
        attributes.eekz(523, skewY);
        int skewX = UnitConverter4.dotf(Math.Tan(shadow.HorizontalOffset().bpab()));
        attributes.eekz(522, skewX);
        // The anchor offset for the alignment becomes the origin, and keys 525 and 526 are always
        // zeroed.
        System.Drawing.PointF origin = TextLayoutConverter.GetAnchorOffset(shadow.Alignment());
        attributes.eekz(528, UnitConverter4.dotf(origin.X));
        attributes.eekz(529, UnitConverter4.dotf(origin.Y));
        attributes.eekz(525, 0);
        attributes.eekz(526, 0);
    }

    private void WriteLine(ShapeAttributes attributes, ChildSink sink)
    {
        // The overlay line is written first, or key 508 is set false through eeky when it has no
        // properties. The shape's own line from Theme() is written afterwards and so takes
        // precedence.
        if (overlay != null)
        {
            ShapeLineFormat line = overlay.eqgp(boundsSource);
            if (line.PropertyCount() > 0)
            {
                WriteLineFormat(attributes, line);
            }
            else
            {
                attributes.eeky(508, false);
            }
        }

        if (sink.Theme().PropertyCount() > 0)
        {
            WriteLineFormat(attributes, sink.Theme());
        }
    }

    private void WriteLineFormat(ShapeAttributes attributes, ShapeLineFormat line)
    {
        // Key 508 is set true whenever a line format is written.
        attributes.eekw(508, true);
        if (line.HasWidth())
        {
            attributes.eekw(459, MathUtil.adym(line.RawWidth()));
        }

        // A dash style is written only when the dash format is of the Pen kind.
        switch (line.DashFormat().GetKind())
        {
            case FillType.Pen:
                attributes.eekz(462, ((DashStyleStroke)line.DashFormat()).GetDashStyle());
                break;
        }

        attributes.eekz(461, line.RawLineStyle());
        attributes.eekz(505, line.CenterAligned());
        attributes.eekz(471, line.CapStyle());
        // Join style is skipped only for Miter with a miter limit equal to 8 by adye, so Round is
        // written, and so is Miter with a limit of 4.
        if (line.HasJoinStyle() && (line.RawJoinStyle() != ZenbeMex.Drawing.JoinStyle.Miter || !MathUtil.adye(line.MiterLimit(), 8.0)))
        {
            attributes.eekw(470, line.RawJoinStyle());
        }

        ArrowHead startArrow = line.StartArrow();
        ArrowTail endArrow = line.EndArrow();
        // Callout shapes swap the arrow ends: the end arrow fills keys 464, 467 and 466, and the
        // start arrow fills 465, 469 and 468.
        if (IsCallout(adapter.GetShapeType()))
        {
            attributes.eekz(464, endArrow.aqoi());
            attributes.eekz(467, endArrow.aqog());
            attributes.eekz(466, endArrow.aqoh());
            attributes.eekz(465, startArrow.aqoi());
            attributes.eekz(469, startArrow.aqog());
            attributes.eekz(468, startArrow.aqoh());
        }
        else
        {
            attributes.eekz(464, startArrow.aqoi());
            attributes.eekz(467, startArrow.aqog());
            attributes.eekz(466, startArrow.aqoh());
            attributes.eekz(465, endArrow.aqoi());
            attributes.eekz(469, endArrow.aqog());
            attributes.eekz(468, endArrow.aqoh());
        }

        int miterLimit = UnitConverter4.dotf(line.MiterLimit());
        // A limit of zero or below after dotf is not written.
        if (miterLimit > 0)
        {
            attributes.eekw(460, miterLimit);
        }

        // The line's fill property must be a FillFormat2, or the cast throws.
        WriteLineFill(attributes, (FillFormat2)line.GetProperty(ShapeKind4.Fill));
    }

    /// <summary>
    /// True for 23 callout shape types, which are the only ones whose arrow ends are swapped.
    /// </summary>
    private static bool IsCallout(ZenbeMex.Drawing.ShapeType shapeType)
    {
        switch (shapeType)
        {
            case ZenbeMex.Drawing.ShapeType.Callout1:
            case ZenbeMex.Drawing.ShapeType.Callout2:
            case ZenbeMex.Drawing.ShapeType.Callout3:
            case ZenbeMex.Drawing.ShapeType.AccentCallout1:
            case ZenbeMex.Drawing.ShapeType.AccentCallout2:
            case ZenbeMex.Drawing.ShapeType.AccentCallout3:
            case ZenbeMex.Drawing.ShapeType.BorderCallout1:
            case ZenbeMex.Drawing.ShapeType.BorderCallout2:
            case ZenbeMex.Drawing.ShapeType.BorderCallout3:
            case ZenbeMex.Drawing.ShapeType.AccentBorderCallout1:
            case ZenbeMex.Drawing.ShapeType.AccentBorderCallout2:
            case ZenbeMex.Drawing.ShapeType.AccentBorderCallout3:
            case ZenbeMex.Drawing.ShapeType.WedgeRectCallout:
            case ZenbeMex.Drawing.ShapeType.WedgeRRectCallout:
            case ZenbeMex.Drawing.ShapeType.WedgeEllipseCallout:
            case ZenbeMex.Drawing.ShapeType.LeftArrowCallout:
            case ZenbeMex.Drawing.ShapeType.RightArrowCallout:
            case ZenbeMex.Drawing.ShapeType.UpArrowCallout:
            case ZenbeMex.Drawing.ShapeType.DownArrowCallout:
            case ZenbeMex.Drawing.ShapeType.LeftRightArrowCallout:
            case ZenbeMex.Drawing.ShapeType.UpDownArrowCallout:
            case ZenbeMex.Drawing.ShapeType.QuadArrowCallout:
            case ZenbeMex.Drawing.ShapeType.CloudCallout:
                return true;
            default:
                return false;
        }
    }

    private void WriteLineFill(ShapeAttributes attributes, FillFormat2 fill)
    {
        FormulaNode solid = fill as FormulaNode;
        if (solid != null)
        {
            WriteSolid(attributes, solid, isPrimary: true);
            ColorValue color = solid.eryl().cajk((ColorContext)shape.fewt(), (IPathHolder)null);
            // A solid line color becomes the primary fill. For an Image adapter, a color other
            // than opaque white also becomes a 6.0-wide single border on keys 4106 to 4109,
            // followed by bedi(508).
            if (adapter.ResolveKind() != CellState2.Image || color == ColorValue.azgv(255, 255, 255, 255))
            {
                return;
            }

            Border border = new Border(LineStyle.Single, 6.0, color);
            attributes.eekw(4107, border);
            attributes.eekw(4109, border);
            attributes.eekw(4106, border);
            attributes.eekw(4108, border);
            attributes.bedi(508);
        }

        // A DefaultListLevel line fill sets key 508 false.
        if (fill is DefaultListLevel)
        {
            attributes.eeky(508, false);
        }
    }

    private void WriteFill(ShapeAttributes attributes, FillFormat2 fill, bool isPrimary)
    {
        // Fill kinds without a case here write nothing.
        switch (fill.FillKind())
        {
            case TextRunKind.None:
                attributes.eekz(443, false);
                break;
            case TextRunKind.Picture:
                WritePicture(attributes, (ChildNode4)fill, isPrimary);
                break;
            case TextRunKind.Gradient:
                WriteGradient(attributes, (TableNode2)fill);
                break;
            case TextRunKind.Pattern:
                WritePattern(attributes, (PatternShading)fill);
                break;
            case TextRunKind.Solid:
                WriteSolid(attributes, (FormulaNode)fill, isPrimary: false);
                break;
            case TextRunKind.Inherit:
            {
                // An inherited fill comes from the overlay and is written as non-primary; it is
                // skipped when it is None or when there is no overlay.
                if (overlay != null)
                {
                    FillFormat2 inherited = overlay.eqgq(boundsSource);
                    if (inherited.FillKind() != TextRunKind.None)
                    {
                        WriteFill(attributes, inherited, isPrimary: false);
                    }
                }

                break;
            }
        }
    }

    private void WriteSolid(ShapeAttributes attributes, FormulaNode solid, bool isPrimary)
    {
        ColorValue value = solid.eryl().cajk((ColorContext)shape.fewt(), (IPathHolder)null);
        // The primary flag only picks the key set: 452, 448 and 449 for primary, and 384, 385 and
        // 386 otherwise.
        if (isPrimary)
        {
            attributes.eekz(452, CommentKind.Solid);
            attributes.eekz(448, value);
            WriteOpacity(449, value.azgy(), attributes);
        }
        else
        {
            attributes.eekz(384, ToneKind.Solid);
            attributes.eekz(385, value);
            WriteOpacity(386, value.azgy(), attributes);
        }
    }

    private static void WriteOpacity(int key, int alpha, ShapeAttributes attributes)
    {
        // Opaque colors write no opacity entry; alpha 51 writes 51/255 = 0.2 through dotf.
        if (alpha < 255)
        {
            attributes.eekz(key, UnitConverter4.dotf((double)alpha / 255.0));
        }
    }

    private static void WritePicture(ShapeAttributes attributes, ChildNode4 picture, bool isPrimary)
    {
        ObjectNode blip = picture.fajm();
        if (blip.cejw() != null)
        {
            // Picture data goes to key 4102 for a primary fill and to 4110 otherwise; only the
            // non-primary path records 441 and the fill type in 384.
            attributes.eekz(isPrimary ? 4102 : 4110, blip.cejw());
        }

        if (!isPrimary)
        {
            attributes.eekw(441, true);
            attributes.eekw(384, picture.fajp().aqfu());
        }

        if (StringHelper.dwlf(blip.cejx()))
        {
            attributes.eekz(4104, blip.cejx());
        }

        // Tiling is forced false for a primary picture.
        attributes.eekz(442, !isPrimary && picture.Tile());
        eio crop = picture.fajo();
        // The four crop edges are converted with dotf into keys 256 to 259.
        attributes.eekz(258, UnitConverter4.dotf(crop.aykw()));
        attributes.eekz(256, UnitConverter4.dotf(crop.aykv()));
        attributes.eekz(259, UnitConverter4.dotf(crop.aykx()));
        attributes.eekz(257, UnitConverter4.dotf(crop.ayku()));
        if (blip.cejz().Count > 0)
        {
            foreach (LayoutElement effect in blip.cejz())
            {
                switch (effect.zwq())
                {
                    case NodeKind6.ShaderEffect:
                        attributes.eekz(317, true);
                        break;
                    case NodeKind6.GlowEffect:
                        attributes.eekz(318, true);
                        break;
                    case NodeKind6.Custom:
                    {
                        // Custom effects pass brightness and contrast through the ImageData
                        // conversions before dotf.
                        cdh custom = (cdh)effect;
                        double brightness = custom.aosb();
                        double contrast = custom.aosc();
                        brightness = ZenbeMex.Drawing.ImageData.fehu(brightness);
                        contrast = ZenbeMex.Drawing.ImageData.fehs(contrast);
                        attributes.eekz(265, UnitConverter4.dotf(brightness));
                        attributes.eekz(264, UnitConverter4.dotf(contrast));
                        break;
                    }
                }
            }
        }

        // A CustomPattern fill mode sets key 446 and writes its four bounds through adym.
        if (picture.fajp() is CustomPattern stretch)
        {
            attributes.eekz(446, true);
            eio bounds = stretch.dqio();
            attributes.eekz(401, MathUtil.adym(bounds.aykw()));
            attributes.eekz(402, MathUtil.adym(bounds.aykv()));
            attributes.eekz(403, MathUtil.adym(bounds.aykx()));
            attributes.eekz(404, MathUtil.adym(bounds.ayku()));
        }
    }

    private void WriteGradient(ShapeAttributes attributes, TableNode2 gradient)
    {
        // Key 396 is always 100, and the default color from the bounds source supplies key 385
        // together with its opacity.
        attributes.eekz(396, 100);
        attributes.eekz(407, TextLayoutConverter.ToGradientStops(gradient.cxgk(), (ColorContext)shape.fewt()));
        attributes.eekz(442, gradient.Tile());
        ColorValue color = gradient.GetColorOrDefault(boundsSource);
        attributes.eekz(385, color);
        WriteOpacity(386, color.azgy(), attributes);
        // Path gradients store their type and focus rectangle; the same gradient is then also
        // tested for the linear kind.
        if (gradient.cxgl() is htp path)
        {
            attributes.eekz(384, path.buzr());
            eio focus = path.buzz();
            attributes.eekz(397, MathUtil.adym(focus.aykw()));
            attributes.eekz(398, MathUtil.adym(focus.aykv()));
            attributes.eekz(400, MathUtil.adym(focus.ayku()));
            attributes.eekz(399, MathUtil.adym(focus.aykx()));
        }

        if (gradient.cxgl() is auf linear)
        {
            // The angle is reversed and offset by 90 before adyh: a source angle of 90 gives 360 -
            // 90 + 90 = 360 ahead of adyh, and a result of exactly 360 is not written.
            int angle = (int)MathUtil.adyh(360.0 - linear.afqv().bpac() + 90.0);
            if (angle != 360)
            {
                attributes.eekz(395, UnitConverter4.dotf(angle));
            }

            // afqw() chooses ShadeScale over Shade.
            attributes.eekz(384, (!linear.afqw()) ? ToneKind.Shade : ToneKind.ShadeScale);
        }
    }

    private void WritePattern(ShapeAttributes attributes, PatternShading pattern)
    {
        // Patterns store the background color in key 385 and the foreground color in 387.
        attributes.eekz(384, ToneKind.Pattern);
        attributes.eekz(385, pattern.GetBackgroundColor().cajk((ColorContext)shape.fewt(), (IPathHolder)null));
        attributes.eekz(387, pattern.GetForegroundColor().cajk((ColorContext)shape.fewt(), (IPathHolder)null));
    }

    private static void WriteTransform(ShapeAttributes attributes, ShapeTransform2 transform)
    {
        attributes.eekz(4096, transform.GetFlip());
        int rotation = cbd.aodx(transform.GetTransform());
        // A horizontal flip replaces the rotation: adyh is applied to 360 minus the angle, and the
        // int result times 65536 is passed to adym.
        if (transform.GetFlip() == ZenbeMex.Drawing.FlipOrientation.Horizontal)
        {
            rotation = MathUtil.adym((int)MathUtil.adyh(360.0 - transform.GetTransform().bpac()) * 65536);
        }

        attributes.eekz(4, rotation);
        attributes.eekz(260, transform.GetWidth());
        attributes.eekz(261, transform.GetHeight());
    }

    private IBoundsSource CreateBoundsSource()
    {
        // The resolver is an empty NullSink, and the document context comes from the shape's
        // document with a null second argument. The overlay is passed as it is, including when it
        // is null.
        return new IBoundsSource(new NullSink(), new DocumentContext7(shape.Document, null), overlay);
    }

    /// <summary>
    /// Adds no members; it is used only as the empty resolver passed to the bounds source.
    /// </summary>
    private sealed class NullSink : IResolver3
    {
    }
}
