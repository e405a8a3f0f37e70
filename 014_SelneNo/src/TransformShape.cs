using System;
using SelneNo;
using SelneNo.Extensions;
using Aspose.Rendering;
using Matrix = SelneNo.Matrix;

internal sealed class TransformShape : TransformBase, IUnitProvider, IGraphicsRenderer
{
    #region Fields
    
    private SelneNo.Matrix matrix;
    private SelneNo.Effects.TransformType type;
    private SelneNo.MatrixOrder order;
    private SelneNo.GraphicsUnit _pageUnit = SelneNo.GraphicsUnit.Display;
    
    #endregion

    #region Constructors
    
    public TransformShape()
    {
    }

    public TransformShape(TransformShape source)
    {
        this.SetTransformMatrix(new Matrix(source.GetTransformMatrix()));
        this.SetTransformType(source.GetTransformType());
        this.SetMatrixOrder(source.GetMatrixOrder());
    }

    #endregion

    #region Accessors

    public SelneNo.Matrix GetTransformMatrix()
    {
        return this.matrix;
    }

    public void SetTransformMatrix(SelneNo.Matrix value)
    {
        this.matrix = value;
    }

    public SelneNo.Effects.TransformType GetTransformType()
    {
        return this.type;
    }

    public void SetTransformType(SelneNo.Effects.TransformType value)
    {
        this.type = value;
    }

    public SelneNo.MatrixOrder GetMatrixOrder()
    {
        return this.order;
    }

    public void SetMatrixOrder(SelneNo.MatrixOrder value)
    {
        this.order = value;
    }

    public SelneNo.GraphicsUnit GetUnit()
    {
        return this._pageUnit;
    }

    public void SetUnit(SelneNo.GraphicsUnit value)
    {
        this._pageUnit = value;
    }

    #endregion

    #region Methods
    
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return this.IsEqual((TransformShape)obj);
    }

    public override int GetHashCode()
    {
        return ((((((base.GetHashCode() * 397) ^ (this.GetTransformMatrix() != null ? this.GetTransformMatrix().GetHashCode() : 0)) * 397) ^ ((int)this.GetTransformType())) * 397) ^ ((int)this.GetMatrixOrder()));
    }

    public void Render(SelneNo.Graphics graphics)
    {
        Transform2D transform = this.GetTransformMatrix() == null ? null : DrawingTypeConverter.FromImagingMatrix(this.GetTransformMatrix());
        GarmenixCanvas canvas = new GarmenixCanvas();
        canvas.Transform = transform;
        if (graphics.GetCurrentCanvas().Geometry != null)
        {
            // Copy the geometry of the current canvas.
            canvas.Geometry = graphics.GetCurrentCanvas().Geometry.Clone();
            if (transform != null)
            {
                // Bring the copied geometry into the new canvas space.
                canvas.Geometry.Transform(transform.Inverse());
            }
        }
        if (this.GetTransformType() == SelneNo.Effects.TransformType.ResetTransform)
        {
            // Add the new canvas directly to the root canvas.
            graphics.GetRootCanvas().AddChild(canvas);
        }
        else
        {
            // Nest the new canvas inside the current canvas.
            graphics.GetCurrentCanvas().AddChild(canvas);
        }
        // Make the new canvas current.
        graphics.SetCurrentCanvas(canvas);
    }

    public void ApplyToGdiGraphics(System.Drawing.Graphics graphics)
    {
        System.Drawing.Drawing2D.Matrix gmatrix = this.GetTransformMatrix().ToGdiMatrix();
        graphics.PageUnit = (System.Drawing.GraphicsUnit)this.GetUnit();
        if (this.GetTransformType() == SelneNo.Effects.TransformType.ResetTransform)
        {
            graphics.Transform.Dispose();
            graphics.Transform = gmatrix;
        }
        else
        {
            try
            {
                if (gmatrix != null)
                {
                    graphics.MultiplyTransform(gmatrix, (System.Drawing.Drawing2D.MatrixOrder)(this.GetMatrixOrder()));
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        gmatrix?.Dispose();
    }

    public IUnitProvider Clone()
    {
        return new TransformShape(this);
    }
    
    private bool IsEqual(TransformShape other)
    {
        return Equals(this.GetTransformMatrix(), other.GetTransformMatrix()) && this.GetTransformType() == other.GetTransformType() && this.GetMatrixOrder() == other.GetMatrixOrder();
    }
    #endregion
    
}
