using System;
using System.Drawing;
using System.Globalization;

using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// The 2d double vector.
/// </summary>
internal sealed class Point2D2
{
    /// <summary>
    /// The format is applied with the current culture, so decimal separators in ToString follow the
    /// thread locale.
    /// </summary>
    internal static readonly string VectorFormatString = StringTable.GetString(1522674357);

    private double x;
    private double y;
    private CadDoubleProperty xAttribute;
    private CadDoubleProperty yAttribute;

    /// <summary>
    /// Initializes a new instance of the <see cref="Point2D2"/> class.
    /// </summary>
    /// <param name="x">
    /// The x.
    /// </param>
    /// <param name="y">
    /// The y.
    /// </param>
    public Point2D2(double x, double y)
    {
        this.x = x;
        this.y = y;
        // No attributes are bound, so the getters return the plain fields.
        this.xAttribute = null;
        this.yAttribute = null;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Point2D2"/> class.
    /// </summary>
    /// <param name="xAttribute">
    /// The x group.
    /// </param>
    /// <param name="yAttribute">
    /// The y group.
    /// </param>
    public Point2D2(CadEntityAttribute xAttribute, CadEntityAttribute yAttribute)
    {
        // In this mode the fields x and y are never read by the getters while the attribute is
        // set.
        this.xAttribute = new CadDoubleProperty(xAttribute);
        this.yAttribute = new CadDoubleProperty(yAttribute);
    }

    /// <summary>
    /// Gets X.
    /// </summary>
    public double GetX()
    {
        if (this.xAttribute == null)
        {
            return this.x;
        }

        return this.xAttribute.GetValue52();
    }

    /// <summary>
    /// Sets X.
    /// </summary>
    public void SetX(double value)
    {
        // The field is updated as well, so the value survives if the binding is later replaced.
        this.x = value;
        if (this.xAttribute != null)
        {
            this.xAttribute.SetValue(value);
        }
    }

    /// <summary>
    /// Gets Y.
    /// </summary>
    public double GetY()
    {
        if (this.yAttribute == null)
        {
            return this.y;
        }

        return this.yAttribute.GetValue52();
    }

    /// <summary>
    /// Sets Y.
    /// </summary>
    public void SetY(double value)
    {
        this.y = value;
        if (this.yAttribute != null)
        {
            this.yAttribute.SetValue(value);
        }
    }

    internal CadDoubleProperty GetXBinding()
    {
        return this.xAttribute;
    }

    internal void SetXBinding(CadDoubleProperty value)
    {
        this.xAttribute = value;
        // Binding pulls the attribute's current value into the field; a null value throws
        // NullReferenceException.
        this.x = this.xAttribute.GetValue52();
    }

    internal CadDoubleProperty GetYBinding()
    {
        return this.yAttribute;
    }

    internal void SetYBinding(CadDoubleProperty value)
    {
        this.yAttribute = value;
        this.y = this.yAttribute.GetValue52();
    }

    /// <summary>
    /// Gets a size represented by the current 2d double vector.
    /// </summary>
    /// <returns>
    /// The <see cref="Size"/> value.
    /// </returns>
    public Size ToSize()
    {
        // Truncation goes toward zero, so -1.7 becomes -1 and 2.9 becomes 2; values outside the
        // int range cannot be represented.
        return new Size((int)Math.Truncate(this.GetX()), (int)Math.Truncate(this.GetY()));
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        return string.Format(CultureInfo.CurrentCulture, VectorFormatString, this.GetX(), this.GetY());
    }

    /// <summary>
    /// Both attributes are registered under the same name, so the entity holds two entries for that
    /// key.
    /// </summary>
    internal void BindEntity(string attribName, CadDocumentBase entity)
    {
        entity.AddEntity(attribName, this.xAttribute);
        entity.AddEntity(attribName, this.yAttribute);

        // After binding, the getters read from the attributes; the fields are reset to zero and no
        // longer mirror the bound values.
        this.x = 0;
        this.y = 0;
    }

    internal void UnbindEntity(string attribName, CadDocumentBase entity)
    {
        // Removing uses the same name and objects that BindEntity added, so it should be called
        // with the name used when binding.
        entity.RemoveEntity(attribName, this.xAttribute);
        entity.RemoveEntity(attribName, this.yAttribute);
    }
}
