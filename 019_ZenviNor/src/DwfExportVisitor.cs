/// <summary>
/// Walks a node tree and hands each visited element to a DWF writer chosen once from the options: a
/// DwfExporter when the target interface is HPGL2, and a DwfWriter otherwise. ExportWithScale
/// measures the tree's bounds and chooses a power-of-ten scale. It passes that scale, and a
/// resource string with the exponent appended, to the writer, then visits the tree with this
/// object. Most overrides forward the element to the object returned by the writer's GetColor, and
/// FinishWriter delegates to the writer's Reset.
/// </summary>
internal sealed class DwfExportVisitor : VisualNode
{
    private IRenderOptions3 writer;

    internal DwfExportVisitor(System.IO.Stream stream, ZenviNor.ImageOptions.DwfOptions options)
    {
        if (options.TargetDwfInterface == ZenviNor.FileFormats.Dwf.Writer.DwfInterface.HPGL2)
        {
            SetWriter(new DwfExporter(stream, options));
        }
        else
        {
            SetWriter(new DwfWriter(stream, options));
        }
    }
    internal IRenderOptions3 GetWriter()
    {
        return writer;
    }

    internal void SetWriter(IRenderOptions3 value)
    {
        writer = value;
    }
    public void ExportWithScale(NodeBase5 node)
    {
        Vector3D2 min = new Vector3D2(System.Double.MaxValue, System.Double.MaxValue, System.Double.MaxValue);
        Vector3D2 max = new Vector3D2(System.Double.MinValue, System.Double.MinValue, System.Double.MinValue);

        node.Recalculate(ref min, ref max, null, false);
			
        // exponent climbs until some bound times 10^exponent exceeds Int32.MaxValue, then steps
        // back one. For example, a max X of 1234.5 passes at 10^6 (1,234,500,000) and fails at
        // 10^7, so the scale is 10^6. Z bounds are skipped when the writer is a DwfWriter.
        int exponent = 0;
        while (
            System.Math.Abs(max.GetX() * System.Math.Pow(10, (double)exponent)) <= System.Int32.MaxValue &&
            System.Math.Abs(max.GetY() * System.Math.Pow(10, (double)exponent)) <= System.Int32.MaxValue &&
            (GetWriter() is DwfWriter || System.Math.Abs(max.GetZ() * System.Math.Pow(10, (double)exponent)) <= System.Int32.MaxValue) &&
            System.Math.Abs(min.GetX() * System.Math.Pow(10, (double)exponent)) <= System.Int32.MaxValue &&
            System.Math.Abs(min.GetY() * System.Math.Pow(10, (double)exponent)) <= System.Int32.MaxValue &&
            (GetWriter() is DwfWriter || System.Math.Abs(min.GetZ() * System.Math.Pow(10, (double)exponent)) <= System.Int32.MaxValue))
        {
            exponent++;
        }

        // If even exponent 0 fails, this yields -1 and a scale of 0.1.
        exponent--;
        GetWriter().SetScale(System.Math.Pow(10, exponent));
        // The exponent is appended only when it is positive, so an exponent of 0 or -1 adds
        // nothing.
        GetWriter().__n549ab6aade1dc9e896f49bb5(ResourceStrings2.GetString(-923399063) + (exponent > 0 ? exponent.ToString() : System.String.Empty));
        node.Visit(this);
    }

    public void FinishWriter()
    {
        GetWriter().Reset();
    }
    public override void Add5(ToleranceValue tolerance)
    {
        GetWriter().__ne82eeff505f4d39a7d06fbbb(tolerance);
    }
    public override void Remove5(ToleranceValue tolerance)
    {
        GetWriter().ApplyBrush(tolerance);
    }
    public override void Add4(VisitableNode2 node)
    {
        GetWriter().GetColor().Visit(node);
    }

    public override void Remove4(VisitableNode2 node)
    {
        GetWriter().GetColor().Visit2(node);
    }

    public override void __ndef89a04178b3c0a136d8a93(TextShape text)
    {
        // Text is passed straight to the writer only when its location is null or has ancr() of 0,
        // and its bounds, or their eqyl() value, are likewise null or have ancr() of 0. Otherwise
        // the text is expanded into a shape group.
        if (text.GetLocation() == null || text.GetLocation().ancr() == 0)
        {
            if (text.GetBounds() == null || text.GetBounds().eqyl() == null || text.GetBounds().eqyl().ancr() == 0)
            {
                GetWriter().GetColor().Visit(text);

                return;
            }
        }

        // The group takes the text's nested entity, transform and label, and is then visited with
        // this object.
        ShapeGroup group = ShapeGroup.FromText(text.GetText(), text.GetFont(), text.GetLocation(), text.GetBounds(), 1f);
        group.SetNestedEntity(text.__n85d7affde94dbc39d11de3a6());
        group.SetCurrent(text.GetCurrent());
        // A missing transform is replaced so that the origin offset applied below has something to
        // act on.
        if (group.GetCurrent() == null)
        {
            group.SetCurrent(new Transform2());
        }
        group.GetCurrent().ayog(text.GetOriginPoint().GetX(), text.GetOriginPoint().GetY(), MatrixOrder.Append);
        group.__n1a9b0bd862eb76e6276ccbde(text.GetValue());
        group.SetLabel(text.GetLabel());
        group.Visit(this);
    }
    public override void Add2(ShapeGroup group)
    {
        GetWriter().GetColor().Visit2(group);
    }

    public override void Remove2(ShapeGroup group)
    {
        GetWriter().GetColor().Visit(group);
    }

    public override void Add3(PathGeometry3 path)
    {
        GetWriter().GetColor().Visit(path);
    }

    public override void Remove3(PathGeometry3 path)
    {
        GetWriter().GetColor().Visit2(path);
    }

    public override void SetTarget(PointSequence3 points)
    {
        GetWriter().GetColor().Visit(points);
    }

    public override void SetSource(BezierSegment segment)
    {
        GetWriter().GetColor().Visit(segment);
    }

    public override void SetParent(BitmapTexture texture)
    {
        // A null texture is skipped rather than forwarded.
        if (texture != null)
        {
            GetWriter().GetColor().Visit(texture);
        }
    }

    public override void VisitKlr(DrawingGroup drawing)
    {
        GetWriter().GetColor().Visit(drawing);
    }

    public override void VisitIxs(LayerReference layer)
    {
        GetWriter().GetColor().Visit(layer);
    }

    public override void VisitBab(ModedLabel label)
    {
        GetWriter().GetColor().__n28cefff86130eb5603e57e06(label);
    }
}
