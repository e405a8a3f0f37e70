/*
 * Walks a ToleranceValue tree as a visitor and forwards each visited node to a SceneTreeBuilder,
 * which writes into a ReportBuilder2 created here. GetResult starts the walk and returns the
 * report's built token. Each Add/Remove pair maps to opening and closing builder calls, and
 * VisitKlr renders with the transform the builder's PeekNode returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class PathRecorder : VisualNode
{
    #region Fields
    private readonly ToleranceValue source;
    private readonly ReportBuilder2 report;
    private readonly SceneTreeBuilder treeBuilder;
    #endregion

    #region Constructors
    public PathRecorder(ToleranceValue output, String tab)
    {
        if (output == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678575));
        // A null tab throws ArgumentException, while a null output above throws
        // ArgumentNullException.
        if (tab == null)
            throw new ArgumentException(ResourceStrings2.GetString(-923678618));

        source = output;
        report = new ReportBuilder2();
        treeBuilder = new SceneTreeBuilder(report, tab);
    }
    #endregion

    #region Public Methods
    public String GetResult()
    {
        // The walk calls back into the overrides below, which fill the report before BuildToken
        // reads it.
        source.Visit(this);
        return report.BuildToken();
    }

    public override void Add5(ToleranceValue ins)
    {
        treeBuilder.ApplyTransform(ins.GetUnit());
    }

    public override void Add4(VisitableNode2 ins)
    {
        treeBuilder.ProcessNodeAndChildren(ins, this);
    }

    public override void Remove4(VisitableNode2 ins)
    {
        treeBuilder.EndNode(ins);
    }

    /// <summary>
    /// Text is handled in one call: open the node, write its record, then close it.
    /// </summary>
    public override void VisitText(TextShape ins)
    {
        treeBuilder.ProcessNodeAndChildren(ins, this);
        treeBuilder.WriteRecord(ins);
        treeBuilder.EndNode(ins);
    }

    public override void Add2(ShapeGroup ins)
    {
        treeBuilder.ProcessNodeAndChildren(ins, this);
        treeBuilder.LeaveState();
    }

    /// <summary>
    /// Applies state from the line and both styles before the node is closed.
    /// </summary>
    public override void Remove2(ShapeGroup ins)
    {
        treeBuilder.EnterStateFromLine(ins);
        treeBuilder.ProcessStyleA(ins);
        treeBuilder.ProcessStyleB(ins);
        treeBuilder.EndNode(ins);
    }

    public override void Add3(PathGeometry3 ins)
    {
        treeBuilder.ResetState();
    }

    public override void Remove3(PathGeometry3 ins)
    {
        treeBuilder.EnterState(ins);
    }

    public override void SetTarget(PointSequence3 points)
    {
        // Points are copied to an array, converted to a point array and wrapped in a new list for
        // WriteList.
        treeBuilder.WriteList(new List<Offset2D>(Vector3D2.ToPointFArray(points.GetPoints().ToArray())));
    }

    public override void SetSource(BezierSegment ins)
    {
        treeBuilder.WriteRange(ins.GetCurve());
    }

    public override void SetParent(BitmapTexture newValue)
    {
        FloatPoint size = newValue.GetSize();
        treeBuilder.WriteBlock(newValue.GetOrigin().ToPointF(), size, newValue.GetPixelData());
    }

    public override void VisitKlr(DrawingGroup newValue)
    {
        // The group is rendered to an image with the transform the builder currently holds, and
        // that image is then written as a bitmap through SetParent.
        Transform2 transform = treeBuilder.PeekNode();
        SetParent(newValue.RenderToImage(transform, null));
    }

    public override void Remove5(ToleranceValue ins)
    {
        treeBuilder.AddEmptyNode();
    }
    #endregion
}
