/*
 * Holds a page transform (matrix, combine mode, multiply order, page unit) and applies it either
 * to the SelneNo graphics tree or to a GDI+ Graphics. In the tree, each application adds a new
 * group that carries the matrix and becomes the current container; with GDI+, the matrix replaces
 * or is multiplied into the current transform.
 */
using System;
using SelneNo;

internal sealed class MatrixTransform : IGdiPageSettings, IPageSettings, IGraphicsPainter
{
    private Matrix _matrix;
    private BlendMode _combineMode;
    private MatrixOrder _transformOrder;
    private GraphicsUnit _pageUnit = GraphicsUnit.Display;

    public MatrixTransform()
    {
    }

    /// <summary>
    /// Copies the matrix into a new instance and keeps the combine mode, but sets the order to
    /// Prepend and leaves PageUnit at Display, so Clone does not keep those two.
    /// </summary>
    public MatrixTransform(MatrixTransform pageGraphicsState)
    {
        SetMatrix(new Matrix(pageGraphicsState.GetMatrix()));
        SetCombineMode(pageGraphicsState.GetCombineMode());
        SetOrder(MatrixOrder.Prepend);
    }

    public Matrix GetMatrix()
    {
        return _matrix;
    }

    public void SetMatrix(Matrix matrix)
    {
        _matrix = matrix;
    }

    public BlendMode GetCombineMode()
    {
        return _combineMode;
    }

    public void SetCombineMode(BlendMode combineMode)
    {
        _combineMode = combineMode;
    }

    public MatrixOrder GetOrder()
    {
        return _transformOrder;
    }

    public void SetOrder(MatrixOrder order)
    {
        _transformOrder = order;
    }

    public GraphicsUnit PageUnit
    {
        get => _pageUnit;
        set => _pageUnit = value;
    }

    /// <summary>
    /// Matrix, combine mode and order decide equality; PageUnit is ignored, as it is in
    /// GetHashCode.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
            return false;

        if (ReferenceEquals(this, obj))
            return true;

        if (obj.GetType() != GetType())
            return false;

        return Equals((MatrixTransform)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int matrixHash = GetMatrix() != null ? GetMatrix().GetHashCode() : 0;
            // Mixes the three fields with the multiplier 397; a null matrix counts as 0.
            return (matrixHash * 397 ^ (int)GetCombineMode()) * 397 ^ (int)GetOrder();
        }
    }

    public void ApplyTo(SelneNo.Graphics graphics)
    {
        TransformMatrix evaluatedMatrix = GetMatrix() == null ? null : ImagingConverter.ToSystemMatrix(GetMatrix());
        var graphicsState = new ShapeGroup2();
        graphicsState.SetRenderTransform(evaluatedMatrix);
        // The inherited clip is cloned and mapped through the inverse matrix so it keeps its place
        // once the group's own transform applies to it.
        if (graphics.GetCurrentContainer().Clip != null)
        {
            graphicsState.SetClip(graphics.GetCurrentContainer().Clip.Clone());
            if (evaluatedMatrix != null)
            {
                graphicsState.Clip.Transform(evaluatedMatrix.GetInverse());
            }
        }

        // Replace hangs the group on the root container, outside any enclosing groups; other modes
        // nest it in the current one. The push then makes the group the target for later drawing.
        if (GetCombineMode() == BlendMode.Replace)
        {
            graphics.GetRootContainer().AddChild(graphicsState);
        }
        else
        {
            graphics.GetCurrentContainer().AddChild(graphicsState);
        }

        graphics.PushContainer(graphicsState);
    }

    public void ApplyTo(System.Drawing.Graphics graphics) 
    {
        System.Drawing.Drawing2D.Matrix gdiMatrix = SelneNo.Extensions.MatrixExtensions.ToGdiMatrix(GetMatrix());
        graphics.PageUnit = PageUnit;

        if (GetCombineMode() == BlendMode.Replace)
        {
            // The Transform getter returns a copy, so disposing it frees only that copy; the
            // setter copies gdiMatrix, which is then disposed here.
            graphics.Transform.Dispose();
            graphics.Transform = gdiMatrix;
            gdiMatrix?.Dispose();
            return;
        }

        try
        {
            if (gdiMatrix != null)
            {
                // GetOrder decides whether the new matrix goes before or after the current
                // transform.
                graphics.MultiplyTransform(gdiMatrix, GetOrder());
            }
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            // gdiMatrix is disposed whether or not the multiply throws.
            gdiMatrix?.Dispose();
        }
    }

    public IPageSettings Clone()
    {
        return new MatrixTransform(this);
    }

    private bool Equals(MatrixTransform other)
    {
        if (!Equals(GetMatrix(), other.GetMatrix()))
            return false;

        if (GetCombineMode() != other.GetCombineMode())
            return false;

        return GetOrder() == other.GetOrder();
    }
}
