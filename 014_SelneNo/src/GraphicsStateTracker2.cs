/*
 * Tracks rendering state for a CadGraphicsRenderer. A stack of transform matrices, seeded by
 * SetDpi, grows on BeginTransform and shrinks on EndTransform, and each new combined or restored
 * top is sent to the renderer. A path state records whether the current path was started, drawn or
 * filled, so FillIfClosed and FillIfVisible emit Fill at most once until BeginPath or
 * ResetPathState sets it back to Started. Clip, text, image and finish calls go to the renderer.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class GraphicsStateTracker2
{
    private readonly FloatPropertyWriter scaleWriter;
    private readonly GraphicsOperationWriter operationWriter;
    private readonly CadGraphicsRenderer renderer;
    private readonly Stack<TransformMatrix> transforms;
    private PathState pathState;

    public void SetDpi(SizeF dpi)
    {
        // The DPI scale becomes the bottom of the transform stack, so SetDpi must run before
        // BeginTransform, which peeks at the current top.
        var factor = ScaleCalculator.CalculateScale(dpi);
        
        this.scaleWriter.SetPrimaryValue(factor.GetSize().Width);
        this.scaleWriter.SetSecondaryValue(factor.GetSize().Height);
        transforms.Push(factor.GetSource());
    }

    public void BeginTransform(IClipState transform)
    {
        if (transform.RenderTransform != null)
        {
            // The element's matrix is prepended to a clone of the current top, so it acts before
            // the enclosing transforms.
            var rsTansform = this.CombineWithCurrent(transform.RenderTransform);
            this.transforms.Push(rsTansform);
            this.renderer.DrawShape(rsTansform);
        }
    }

    public void EndTransform(IClipState transform)
    {
        if (transform.RenderTransform != null)
        {
            bool applyPrevious = !RenderTransformHelper.HasRenderTransform(transform);
            this.RestoreTransform(applyPrevious);
        }
    }

    public void ResetTransform()
    {
        this.renderer.DrawShape(new TransformMatrix());
    }

    public void BeginClip(ShapeGroup2 group, ElementVisitor visitor)
    {
        // Clipping happens only when the clip group has children; EndClip checks the same
        // condition, so Complete pairs with the FlushFrame issued here.
        if (group.Clip != null && group.Clip.ChildCount() > 0)
        {
            group.Clip.Accept(visitor);
            this.renderer.FlushFrame();
        }
    }

    public void EndClip(ShapeGroup2 group)
    {
        if (group.Clip != null && group.Clip.ChildCount() > 0)
        {
            this.renderer.Complete();
        }
    }

    public void DrawText(TextShape2 text)
    {
        this.renderer.DrawText(text);
    }

    public void ResetPathState()
    {
        pathState = PathState.Started;
    }

    public void FillIfClosed(ClosedShape shape)
    {
        // Fill is skipped when the path is already Filled, so the same path is not filled twice.
        if (shape.GetIsClosed() &&  this.pathState != PathState.Filled)
        {
            operationWriter.Fill();
            pathState = PathState.Filled;
        }
    }

    public void BeginPath()
    {
        this.operationWriter.BeginPath();
        this.pathState = PathState.Started;
    }

    public void FillIfVisible(CompositeShape fillStyle)
    {
        if (fillStyle.IsVisible() && this.pathState != PathState.Filled)
        {
            this.operationWriter.Fill();
            this.pathState = PathState.Filled;
        }
    }

    public void FillShape(CompositeShape fillStyle)
    {
        if (fillStyle.GetBrush() != null)
        {
            this.renderer.FillPath(fillStyle.GetBrush(), fillStyle.GetFillMode());
        }
    }

    public void ClipShape(CompositeShape fillStyle)
    {
        if (fillStyle.GetPen() != null)
        {
            this.renderer.ClipPath(fillStyle.GetPen());
        }
    }

    public void DrawPolyline(List<PointF> points)
    {
        this.renderer.DrawPolyline(points, this.pathState);
        // After drawing, the state is Drawn rather than Filled, so a following FillIfClosed or
        // FillIfVisible will emit a Fill.
        this.pathState = PathState.Drawn;
    }

    public void DrawPath(BezierCurve3 curve)
    {
        this.renderer.DrawPath(curve, this.pathState);
        this.pathState = PathState.Drawn;
    }

    public void DrawImage(PointF rectPoint, SizeF dims, byte[] pixels)
    {
        this.renderer.DrawImage(rectPoint, dims, pixels);
    }
    public void DrawImage(PointF rectPoint, SizeF dims, Stream pixels)
    {
        this.renderer.DrawImage(rectPoint, dims, pixels);
    }
    public void Finish()
    {
        this.renderer.Finish();
    }

    private TransformMatrix CombineWithCurrent(TransformMatrix matrix)
    {
        var renderingTranform = this.transforms.Peek().Clone();

        renderingTranform.Multiply(matrix, MatrixOrder.Prepend);
        return renderingTranform;
    }

    private void RestoreTransform(bool applyPrevious)
    {
        // The popped matrix is discarded; when applyPrevious is set, the new top, which is the
        // enclosing transform, is sent back to the renderer.
        var previous = this.transforms.Pop();
        if (applyPrevious) this.renderer.DrawShape(this.transforms.Peek());
    }
}
