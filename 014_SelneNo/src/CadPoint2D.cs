/*
 * Holds a 2D point that either stores X and Y in plain fields or reads them through
 * attribute-backed CadDoubleProperty sources. Getters prefer a non-null source. Setters update the
 * field and also the source when there is one. SaveTo and LoadFrom register the sources with a
 * document under a key, or remove them again.
 */
using System;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal partial class CadPoint2D
{
    private double x;
    private double y;

    public CadPoint2D()
    {
    }

    public CadPoint2D(double x, double y)
    {
        this.x = x;
        this.y = y;
        this.xSource = null;
        this.ySource = null;
    }

    public CadPoint2D(CadEntityAttribute xAttribute, CadEntityAttribute yAttribute)
    {
        this.xSource = new CadDoubleProperty(xAttribute);
        this.ySource = new CadDoubleProperty(yAttribute);
    }

    public double GetX()
    {
        if (this.xSource == null)
            return this.x;
        return (double)this.xSource.GetValue52();
    }

    public void SetX(double value)
    {
        this.x = value;
        if (this.xSource != null)
            this.xSource.SetValue(value);
    }

    public double GetY()
    {
        if (this.ySource == null)
            return this.y;
        return (double)this.ySource.GetValue52();
    }

    public void SetY(double value)
    {
        this.y = value;
        if (this.ySource != null)
            this.ySource.SetValue(value);
    }

    internal CadDoubleProperty GetXSource() => this.xSource;

    /// <summary>
    /// The source's current value is cached in x, so a null argument throws NullReferenceException.
    /// </summary>
    internal void SetXSource(CadDoubleProperty value)
    {
        this.xSource = value;
        this.x = (double)this.xSource.GetValue52();
    }

    internal CadDoubleProperty GetYSource() => this.ySource;

    internal void SetYSource(CadDoubleProperty value)
    {
        this.ySource = value;
        this.y = (double)this.ySource.GetValue52();
    }

    /// <summary>
    /// Euclidean distance over the effective coordinates. For (0,0) and (3,4): 3*3 + 4*4 = 25, and
    /// the root is 5.
    /// </summary>
    public double DistanceTo(CadPoint2D point)
    {
        var d1 = this.GetX() - point.GetX();
        var d2 = this.GetY() - point.GetY();
        return Math.Sqrt(d1 * d1 + d2 * d2);
    }

    public Point3D ToVector() => new Point3D(this.GetX(), this.GetY());

    /// <summary>
    /// Type patterns never match null, so a null node falls to the default arm and yields null, as
    /// does any node that is not one of the two handled types.
    /// </summary>
    internal static CadPoint2D FromEntity(INodeBase node) =>
        node switch
        {
            CadLorriVanntity4 vertex => vertex.GetFill(),
            CadSplineFitPoint fitPoint => fitPoint.GetFill(),
            _ => null
        };

    internal virtual void SaveTo(string key, CadDocumentBase document)
    {
        document.AddEntity(key, this.xSource);
        document.AddEntity(key, this.ySource);
        // The plain fields are zeroed after the sources are handed to the document. GetX and GetY
        // still return the source values while the sources are set.
        this.x = 0.0;
        this.y = 0.0;
    }

    /// <summary>
    /// Only unregisters the sources; the fields and the source references stay as they are.
    /// </summary>
    internal virtual void LoadFrom(string key, CadDocumentBase document)
    {
        document.RemoveEntity(key, this.xSource);
        document.RemoveEntity(key, this.ySource);
    }
}
