/*
 * Walks the drawing records of a document through an OpcodeParser and feeds each record to a
 * NodeEmitter. Record positions, bounds and page state go to the inherited ccmg overloads, and
 * after parsing the result of ccmg() goes to the writer's cache. When operations are built, two
 * patterns are rewritten before the base behaviour applies. A SourceAnd image opening the node
 * list has its near-white pixels replaced. A solid, bitmap, solid triple whose outer fills share
 * one color collapses into a single shape with a recolored two-tone icon.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;

/// <summary>
/// Processes the drawing records of a document and builds operations for them.
/// </summary>
internal sealed class ClipHelper : iuk, IEnabled
{
    private readonly OpcodeParser parser;

    private readonly LayoutResult2 result;
    private readonly NodeEmitter emitter;

    private ClipHelper(LayoutContext4 d, LayoutResult2 e, IDocumentWriter x)
    : base(x)
    {
        parser = new OpcodeParser(d.Document(), this);
        result = e;
        emitter = new NodeEmitter(d, true, false, true, true);
    }

    /// <summary>
    /// Processes the document.
    /// </summary>
    public static void Process(LayoutContext4 d, LayoutResult2 e, IDocumentWriter x)
    {
        // The helper lives for one call only, and SetCache receives ccmg() only after aebt has
        // finished running the parser over the document.
        ClipHelper helper = new ClipHelper(d, e, x);
        helper.parser.aebt();
        x.SetCache(helper.ccmg());
    }

    /// <summary>
    /// Handles the current record and checks whether further records remain.
    /// </summary>
    public bool ProcessNext()
    {
        // Bitmap-transfer records pass a tku built from the record and the emitter's current page
        // state, and shape records go through ProcessShape. Region, line, pixel and text records
        // pass only bqpd(). Other record kinds reach EmitNode without a ccmg call.
        switch (parser.edos().ewfo())
        {
            case LanguageCode.DibBitBlt:
            case LanguageCode.DibStretchBlt:
            case LanguageCode.StretchDib:
                ccmg(parser.edos().bqpd(), new tku((RecordReader3)parser.edos().ewfs(), emitter.GetPageFooter().bmkz(), emitter.GetPageFooter().bmkx()), emitter.GetPageFooter().bmkq().aoff());
                break;
            case LanguageCode.Polygon:
            case LanguageCode.Polyline:
            case LanguageCode.Ellipse:
            case LanguageCode.Rectangle:
            case LanguageCode.PolyPolygon:
            case LanguageCode.RoundRect:
            case LanguageCode.Arc:
            case LanguageCode.Pie:
            case LanguageCode.Chord:
                ProcessShape((ResolvableBase)parser.edos().ewfs());
                break;
            case LanguageCode.InvertRegion:
            case LanguageCode.PaintRegion:
            case LanguageCode.LineTo:
            case LanguageCode.FillRegion:
            case LanguageCode.FrameRegion:
                ccmg(parser.edos().bqpd());
                break;
            case LanguageCode.SetPixel:
            case LanguageCode.TextOut:
            case LanguageCode.PatBlt:
            case LanguageCode.ExtTextOut:
                ccmg(parser.edos().bqpd());
                break;
        }

        // EmitNode runs after the switch, so the emitter state read above is the state before this
        // record is applied. The result is true while the record's bqpd() is below result.dqev().
        emitter.EmitNode(parser.edos());
        return parser.edos().bqpd() < result.dqev();
    }

    private void ProcessShape(ResolvableBase d)
    {
        // Shapes are skipped when IsSet() is true or the current geometry kind is Empty. They are
        // also skipped when neither a NodeWriter2 nor a FillSource2 is present.
        if (!d.IsSet() && emitter.GetPageFooter().bmld() != GeometryKind.Empty)
        {
            NodeWriter2 writer = emitter.GetPageFooter().bmkt();
            RectangleF bounds;
            GeometryKind kind;
            FillSource2 fill = emitter.GetPageFooter().bmku();
            if (writer is null && fill is null)
            {
                return;
            }

            PathData path = d.GetFlags();
            // Half of the writer's ceea() widens the measured bounds. With a ceea() of 3 the
            // padding is 1.5, and with no writer it is 0.
            float num = (writer is null) ? 0f : (writer.ceea() / 2f);
            bounds = BoundsMeasurer.Measure(path, num);
            kind = emitter.GetPageFooter().bmld();
            // Kinds accepted by IsSpecialKind pass only the bounds and the aoff() value. Other
            // kinds also carry the kind, the shape and the page state.
            if (DrawCommandDispatcher.IsSpecialKind(kind))
            {
                ccmg(parser.edos().bqpd(), bounds, emitter.GetPageFooter().bmkq().aoff());
            }
            else
            {
                ccmg(parser.edos().bqpd(), kind, bounds, d, emitter.GetPageFooter());
            }
        }
    }

    /// <summary>
    /// The background rewrite is tried before the icon rewrite, and the base operations are used
    /// only when neither applies.
    /// </summary>
    protected override List<hcs> BuildOperations(iuk.iup node)
    {
        hcs backgroundOperation = TryBuildBackgroundOperation(node);
        if (backgroundOperation != null)
        {
            return new List<hcs>
            {
                backgroundOperation
            };
        }

        List<hcs> iconOperations = TryBuildIconOperations(node);
        if (iconOperations != null)
        {
            return iconOperations;
        }

        return base.BuildOperations(node);
    }

    private List<hcs> TryBuildIconOperations(iuk.iup d)
    {
        if (!(d is iuk.iun first))
        {
            return null;
        }

        // The node needs two successors in ccme, so a node at index 5 needs at least 8 entries in
        // the list.
        int num = ccme.IndexOf((iuk.iul)d);
        if (num + 2 >= ccme.Count)
        {
            return null;
        }

        if (!(ccme[num + 1] is iuk.iun middle) || !(ccme[num + 2] is iuk.iun last))
        {
            return null;
        }

        // The three nodes must be Solid, Bitmap and Solid in that order, and all must be usable.
        // The first and last ccmo() must match per efpg, with the first containing the middle.
        // Both outer fills must be SolidFill with colors equal per dicc.
        if (first.ccnb() != GeometryKind.Solid || middle.ccnb() != GeometryKind.Bitmap || last.ccnb() != GeometryKind.Solid)
        {
            return null;
        }

        if (!IsUsable(first) || !IsUsable(last) || !IsUsable(middle))
        {
            return null;
        }

        if (!MathUtil.efpg(first.ccmo(), last.ccmo()) || !first.ccmo().Contains(middle.ccmo()))
        {
            return null;
        }

        if (!(first.ccnd() is SolidFill firstFill))
        {
            return null;
        }

        ColorValue2 color = firstFill.ezvh();
        if (!(last.ccnd() is SolidFill lastFill) || !ColorValue2.dicc(color, lastFill.ezvh()))
        {
            return null;
        }

        if (!(middle.ccnd() is BrushTarget icon))
        {
            return null;
        }

        // A null from RecolorIcon means the bitmap held a pixel that was neither all 0 nor all
        // 255, and the whole triple is left to the base builder.
        BrushTarget recolored = RecolorIcon(icon, color);
        if (recolored is null)
        {
            return null;
        }

        DrawingShape shape = new DrawingShape(middle.ccnc().GetFlags());
        shape.dbyc(recolored);
        // The two leading nodes are skipped. The last is replaced by a shape that uses the middle
        // node's path and the recolored brush.
        hcs firstOperation = new hcs();
        firstOperation.bodj(first.ccmm());
        firstOperation.bodj(kcn.Skip);
        hcs middleOperation = new hcs();
        middleOperation.bodj(middle.ccmm());
        middleOperation.bodj(kcn.Skip);
        hcs lastOperation = new hcs();
        lastOperation.bodj(last.ccmm());
        lastOperation.bodj(kcn.Replace);
        lastOperation.bodj(shape);
        return new List<hcs>
        {
            firstOperation,
            middleOperation,
            lastOperation
        };
    }

    private static BrushTarget RecolorIcon(BrushTarget d, ColorValue2 e)
    {
        using Bitmap2 source = new Bitmap2(d.armm());
        using Bitmap2 bitmap = source.cvgk();
        PixelBuffer pixels = bitmap.cvgm();
        // Each pixel must be all 0 or all 255 in the three channels read. Zeros take the target
        // color with a leading 255, and 255s become 0 followed by 255, 255, 255. Any other value
        // aborts with null.
        for (int i = 0; i < pixels.dmjg(); i++)
        {
            byte b = pixels.dmjg(i);
            byte b2 = pixels.dmji(i);
            byte b3 = pixels.dmjh(i);
            if (b == 0 && b2 == 0 && b3 == 0)
            {
                pixels.dmjf(i, byte.MaxValue, (byte)e.GetRed(), (byte)e.GetGreen(), (byte)e.GetBlue());
                continue;
            }

            if (b != byte.MaxValue || b2 != byte.MaxValue || b3 != byte.MaxValue)
            {
                return null;
            }

            pixels.dmjf(i, 0, byte.MaxValue, byte.MaxValue, byte.MaxValue);
        }

        // dmjf() is called before cvge writes the bitmap into the stream, and the copy from byjv
        // then receives those bytes through armm.
        pixels.dmjf();
        using MemoryStream memoryStream = new MemoryStream();
        bitmap.cvge(memoryStream);
        BrushTarget copy = (BrushTarget)d.byjv();
        copy.armm(memoryStream.ToArray());
        return copy;
    }

    private static bool IsUsable(iuk.iun d)
    {
        // A node is usable when IsDirty() is true and ccnd() is non-null. When IsCleared() is also
        // true, ccne() must be null.
        if (d.ccnc().IsDirty() && d.ccnd() != null)
        {
            if (d.ccnc().IsCleared())
            {
                return d.ccne() == null;
            }

            return true;
        }

        return false;
    }

    private hcs TryBuildBackgroundOperation(iuk.iup d)
    {
        if (!(d is iuk.iuo image))
        {
            return null;
        }

        if (image.ccnh() != ColorCode.SourceAnd)
        {
            return null;
        }

        // Only a SourceAnd image that is the first entry in ccme qualifies. It is rejected when a
        // second entry's ccmp() matches its own per efpg.
        if ((object)ccme[0] != image)
        {
            return null;
        }

        if (ccme.Count > 1 && MathUtil.efpg(ccme[1].ccmp(), image.ccmp()))
        {
            return null;
        }

        using Bitmap2 source = new Bitmap2(image.ccng().GetImageData());
        Rectangle rectangle = image.ccng().GetPrimaryBounds();
        using MemoryStream memoryStream = new MemoryStream();
        using (Bitmap2 target = new Bitmap2(rectangle.Width, rectangle.Height))
        {
            // Pixels are read from the primary bounds offset by its X and Y. Any pixel with all
            // three channels at 200 or more becomes dibz, so (210, 205, 250) is replaced while
            // (210, 199, 250) is kept.
            for (int i = 0; i < rectangle.Width; i++)
            {
                for (int j = 0; j < rectangle.Height; j++)
                {
                    ColorValue2 color = new ColorValue2(source.cvfz(i + rectangle.X, j + rectangle.Y));
                    if (color.GetRed() >= 200 && color.GetGreen() >= 200 && color.GetBlue() >= 200)
                    {
                        target.cvfz(i, j, ColorValue2.dibz);
                    }
                    else
                    {
                        target.cvfz(i, j, color);
                    }
                }
            }

            // The replacement covers ccmp() and carries a Border3 at its location and size. The
            // Border3 holds the cleaned bitmap's bytes, which are written only after the pixel
            // loop finishes.
            hcs operation = new hcs();
            operation.bodj(d.ccmm());
            operation.bodj(kcn.Replace);
            operation.bodj(d.ccmp());
            operation.bodj(true);
            target.cvge(memoryStream);
            PointF location = d.ccmp().Location;
            SizeF size = d.ccmp().Size;
            operation.bodj(new Border3(location, size, memoryStream.ToArray()));
            return operation;
        }
    }
}
