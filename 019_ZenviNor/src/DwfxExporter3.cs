/*
 * Renders a node tree through the RenderVisitor base into a DwfxPageExporter built over a new
 * ResourceArchive, and when rendering finishes passes the stored stream to the root node's
 * LoadFromStream. Text shapes become grouped child nodes that are positioned by a translation, and
 * each visited node first sets the exporter's scale from its bounds.
 */
using System.IO;
using ZenviNor.ImageOptions;

internal sealed class DwfxExporter3 : RenderVisitor
{
    private Stream outputStream;

    internal DwfxExporter3(Stream stream, DwfxOptions options)
        : base(new DwfxPageExporter(new ResourceArchive(), options), new AuditRecord(), new ScanState2()) 
    {
        outputStream = stream;
    }

    public override void Add5(ToleranceValue arc) 
    {
        GetContext().ApplyScaleAndOffset(arc.GetScale(), arc.GetOffset());
    }

    public override void VisitTextShape(TextShape block) 
    {
        VisitableNode2 res = new VisitableNode2();

        /// <summary>
        /// Add Coordinates
        /// </summary>
        ShapeGroup coord = ShapeGroup.FromText(block.GetText(), block.GetFont(), null, block.GetBounds(), 1f);
        res.SetNestedEntity(block.GetNestedEntity());
        // With no current transform, a new Transform2 is used, so the Translate below always has a
        // transform to act on.
        if (block.GetCurrent() == null)
        {
            res.SetCurrent(new Transform2());
        }
        else
        {
            res.SetCurrent(block.GetCurrent().Clone());
        }

        // The offset is appended after the cloned transform: origin X, and position Y lowered by
        // the font height.
        res.GetCurrent().Translate(block.GetOriginPoint().GetX(), block.GetPosition().GetY() - block.GetFont().GetHeight(), MatrixOrder.Append);

        res.SetValue(block.GetValue());
        res.SetLabel(block.GetLabel());

        for (int i = 0; i < coord.ChildCount(); ++i)
        {
            res.AddChild(coord[i]);
        }

        // The built node is sent back through this visitor, so the text is rendered as ordinary
        // child shapes.
        res.Visit(this);
    }

    internal override void VisitNode(NodeBase5 entity) 
    {
        Vector3D2 minimumPoint = new Vector3D2(double.MaxValue, double.MaxValue, double.MaxValue);
        Vector3D2 maximumPoint = new Vector3D2(double.MinValue, double.MinValue, double.MinValue);

        // Max and min values of entity
        entity.Recalculate(ref minimumPoint, ref maximumPoint, null, false);

        int power;
        // Finds the first power of ten at which any X or Y bound, once scaled, exceeds
        // int.MaxValue. For a max X of 1000, 10^6 gives 1e9, which fits, and 10^7 gives 1e10,
        // which does not, so the loop stops at 7.
        for (power = 0;
             !double.IsInfinity(System.Math.Pow(10, power)) && !(System.Math.Abs(maximumPoint.GetX() * System.Math.Pow(10, power)) > int.MaxValue) && !(System.Math.Abs(maximumPoint.GetY() * System.Math.Pow(10, power)) > int.MaxValue) && !(System.Math.Abs(minimumPoint.GetX() * System.Math.Pow(10, power)) > int.MaxValue) && !(System.Math.Abs(minimumPoint.GetY() * System.Math.Pow(10, power)) > int.MaxValue);
             power++)
        {
        }

        // Steps back to the last power that fit (6 in the example). If even power 0 fails, this
        // gives -1 and a scale of 0.1.
        power--;
        DwfxPageExporter writer = GetContext() as DwfxPageExporter;
        if (writer != null)
        {
            writer.SetScale(System.Math.Pow(10, power));
        }

        base.VisitNode(entity);
    }

    internal override void FinishRendering() 
    {
        base.FinishRendering();
        GetContext().GetRootNode().LoadFromStream(outputStream);
    }
}
