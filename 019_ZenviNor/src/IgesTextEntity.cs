/// <summary>
/// Holds a text label with its point, width, height and slant, and turns it into exactly one IGES
/// text drawable. When the parent cell's GetRoot result is not null, CreateDrawables takes the
/// point from that root's __n730c4e03ce8a27decb33cf60 and the width from its GetThickness, in place
/// of the stored values; height and slant always come from this object. GetZ, GetX and GetY return
/// slant, width and height, in that order.
/// </summary>
internal sealed class IgesTextEntity : IPointSource, IIgesDrawableSource, DrawableBase
{
	#region Fields

    private double slant;
    private ZenviNor.Primitives.Point3D point;
    private double width;
    private string text;
    private double height;
    private TableCell parent;
    #endregion

	#region Constructors

    public IgesTextEntity(TableCell parentDrawable, string text, ZenviNor.Primitives.Point3D pt, double dim_wd, double dim_ht, double dim_sl)
    {
        this.text = text;
        this.point = pt;
        this.width = dim_wd;
        this.height = dim_ht;
        this.slant = dim_sl;
        this.parent = parentDrawable;
    }
	#endregion

	#region Methods

    public double GetZ()
    {
        return this.slant;
    }

    public ZenviNor.Primitives.Point3D GetPoint()
    {
        return this.point;
    }

    public double GetX()
    {
        return this.width;
    }

    public string GetLabel()
    {
        return this.text;
    }

    public double GetY()
    {
        return this.height;
    }

    public ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] CreateDrawables(ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties dProperties)
    {
        IExtrudable mObj = this.parent.GetRoot();
        ZenviNor.Primitives.Point3D point_A = this.point;
        double lstSeg = this.width;
        if (mObj != null)
        {
            point_A = mObj.__n730c4e03ce8a27decb33cf60();
            lstSeg = mObj.GetThickness();
        }
        ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] ret = new ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[1];
        ret[0] = new ZenviNor.FileFormats.Iges.Drawables.TextDrawable(this.text, point_A, lstSeg, this.height, this.slant, dProperties);
        return ret;
    }
	#endregion
}
