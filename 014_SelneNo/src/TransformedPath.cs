/*
 * Abstract node that carries its own transform, an inner path and a filter-graph state, and moves
 * whole subtrees by a transform. Translate, Scale and Rotate each build a one-step transform and
 * hand it to AppendTransform, whose overloads without an order use Prepend. AppendTransform visits
 * the node with a TransformCommand. For each canvas and path it reaches, the command changes the
 * transform on that node's inner path rather than the node's own field.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Rendering;

internal abstract class TransformedPath : GarmenixCompositeNode, IPathProvider
{
    protected Transform2D transform;
    protected GarmenixPath path;
    private FilterGraph shapeState;

    public TransformedPath()
    {
    }

    public Transform2D GetStyle()
    {
      return this.transform;
    }

    public void SetTransform(Transform2D value)
    {
      this.transform = value;
    }

    public virtual GarmenixPath GetPath()
    {
      return this.path;
    }

    public virtual void SetPath(GarmenixPath value)
    {
      this.path = value;
    }

    public virtual FilterGraph GetShapeState()
    {
      return this.shapeState;
    }

    public virtual void SetShapeState(FilterGraph value)
    {
      this.shapeState = value;
    }

    public override void GetBounds(ref PointF m, ref PointF ext, Transform2D t)
    {
      // When both a caller transform and an own transform exist, a clone of t is multiplied, so t
      // itself is left unchanged. Otherwise whichever one is non-null, or null, is passed on.
      Transform2D combined;
      if (t != null && this.GetStyle() != null)
      {
        combined = t.Clone();
        combined.Multiply(this.GetStyle());
      }
      else
        combined = t ?? this.GetStyle();
      base.GetBounds(ref m, ref ext, combined);
    }

    public void Translate(float dx, float dy)
    {
      this.Translate(dx, dy, MatrixOrder.Prepend);
    }

    public void Translate(float dx, float dy, MatrixOrder order)
    {
      Transform2D tr = new Transform2D();
      tr.Translate(dx, dy);
      this.AppendTransform(tr, order);
    }

    public void Scale(float sx, float sy)
    {
      this.Scale(sx, sy, MatrixOrder.Prepend);
    }

    public void Scale(float sx, float sy, MatrixOrder order)
    {
      Transform2D tr = new Transform2D();
      tr.Scale(sx, sy);
      this.AppendTransform(tr, order);
    }

    public void Rotate(float angle)
    {
      this.Rotate(angle, MatrixOrder.Prepend);
    }

    public void Rotate(float angle, MatrixOrder order)
    {
      Transform2D tr = new Transform2D();
      tr.Rotate(angle);
      this.AppendTransform(tr, order);
    }

    public void AppendTransform(Transform2D tr)
    {
      this.AppendTransform(tr, MatrixOrder.Prepend);
    }

    public void AppendTransform(Transform2D tr, MatrixOrder order)
    {
      this.Visit(new TransformedPath.TransformCommand(tr, order));
    }

    private sealed class TransformCommand : RenderVisitor
    {
      private Transform2D transform;
      private MatrixOrder order;

      private TransformCommand()
      {
      }

      public TransformCommand(Transform2D tr, MatrixOrder order)
      {
        this.transform = tr;
        this.order = order;
      }

      private Transform2D GetTransform()
      {
        return this.transform;
      }

      private MatrixOrder GetOrder()
      {
        return this.order;
      }

      public override void BeginCanvas(GarmenixCanvas c)
      {
        this.Apply(c);
      }

      public override void BeginPath(GarmenixPath p)
      {
        this.Apply(p);
      }

      private void Apply(TransformedPath a)
      {
        // Nodes without an inner path are skipped. An inner path with no transform receives a
        // clone of the command's transform, where the order does not matter. Otherwise the
        // command's transform is multiplied in using the requested order.
        if (a.GetPath() == null)
          return;
        if (a.GetPath().GetStyle() == null)
          a.GetPath().SetTransform(this.GetTransform().Clone());
        else
          a.GetPath().GetStyle().Multiply(this.GetTransform(), this.GetOrder());
      }
    }
}
