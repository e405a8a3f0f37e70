/*
 * Walks a shape tree as a visitor and feeds what it finds into a RenderStage that subclasses
 * supply. Group transforms accumulate into Transform as groups are entered. Each drawing shape
 * contributes its stroke, fill and clip, followed by its path curves, scaled by the source's
 * scale. Images contribute a clamped texture brush, the clip and their transform. The results
 * collect under Result.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal abstract class PatternRendererBase : NodeVisitor2, IAccessChecker
{
    protected AffineMatrix Transform;
    protected LayoutDecoration Source;
    protected ConfigurationSource Options;
    protected RenderStage Pipeline;
    protected GroupShape4 Result;
    private GroupShape4 currentGroup;
    /// <summary>
    /// Identity scaled by the source's X and Y scale; every curve passes through it before reaching
    /// the stage.
    /// </summary>
    private readonly AffineMatrix unitScale;
    protected bool IsDirty;
    private bool figureClosed;
    protected bool Isolated;

    protected abstract RenderStage CreateStage();

    protected PatternRendererBase(LayoutDecoration source, ConfigurationSource options)
    {
        Transform = new AffineMatrix();
        Source = source;
        Options = options;
        unitScale = new AffineMatrix();
        unitScale.Scale(Source.GetScaleX(), Source.GetScaleY(), MatrixOrder.Prepend);
    }

    internal GroupShape4 Render(GroupShape4 root)
    {
        return Render(root, false);
    }

    internal GroupShape4 Render(GroupShape4 root, bool isolated)
    {
        Isolated = isolated;
        // Each Render starts a fresh stage, transform and result, so one renderer can be reused.
        Pipeline = CreateStage();
        Transform = new AffineMatrix();
        Result = new GroupShape4(null);
        root.Accept(this);
        return Result;
    }

    public override void VisitPathTarget(GroupShape4 group)
    {
        if (group.GetFirst() != null)
        {
            // The group matrix is appended, so nested groups compose in the order they are
            // entered.
            Transform.Multiply(group.GetFirst(), MatrixOrder.Append);
        }
        currentGroup = group;
        base.VisitPathTarget(group);
    }

    public override void FinishTarget(GroupShape4 group)
    {
        // Shapes and images clear IsDirty, so when a group finishes, the virtual MarkDirty hook
        // runs if the last leaf left the flag cleared.
        if (!IsDirty)
        {
            MarkDirty();
        }
        base.FinishTarget(group);
    }

    public override void VisitGlyphTarget(DrawingShape shape)
    {
        IsDirty = false;
        // Stroke, fill and clip are appended before the path is walked, so the stage receives
        // style setup ahead of the curves.
        Pipeline.Append(shape.GetStroke());
        Pipeline.Append(shape.GetFill());
        Pipeline.Append(Source.GetClip(), shape.GetFill(), shape.GetStroke());
        shape.GetPath().Walk(this);
        base.VisitGlyphTarget(shape);
    }

    public override void VisitImageTarget(ImageNode2 image)
    {
        IsDirty = false;
        Pipeline.Append(BrushFactory.CreateBrush(
            (AnchorResult)new TextureBrush(image.GetImage(), WrapMode.Clamp), image.GetTransform(), Options));
        Pipeline.Append(Source.GetClip());
        Pipeline.Append(image.GetTransform());
        base.VisitImageTarget(image);
    }

    bool IAccessChecker.CanEdit(PathFigure figure)
    {
        return true;
    }

    bool IAccessChecker.AddCurve(CurveEvent curve)
    {
        curve.ApplyTransform(unitScale);
        // figureClosed comes from the most recent BeginPath, so each figure's BeginPath must come
        // before its curves.
        Pipeline.Append(curve.GetPoints(), figureClosed);
        return true;
    }

    bool IAccessChecker.MarkBreak(QuadPointShape shape)
    {
        return true;
    }

    bool IAccessChecker.BeginPath(PathFigure figure)
    {
        figureClosed = figure.IsClosed();
        return true;
    }

    protected virtual void MarkDirty()
    {
        IsDirty = true;
    }
}
