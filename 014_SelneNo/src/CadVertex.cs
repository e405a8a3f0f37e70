/*
 * Stores a CAD vertex as a position point plus ten attribute wrapper objects and writes them out
 * through a DXF writer. The constructor creates every wrapper from its attribute code through
 * CadAttributeFactory, so the typed accessors below can read and set values straight away. Most
 * getters unwrap the value with GetValue52 and most setters forward to SetValue, but GetBulge and
 * SetBulge hand over the wrapper itself. WriteProperties emits the three point coordinates and
 * then each attribute, all with the same entity table, stream and encoding.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// CAD vertex entity.
/// </summary>
internal partial class CadVertex : CadEntity5, IShapeStyle, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    internal CadPoint Position;

    public CadVertex()
    {
        SetEntityType(CadConsts.CadEntityTypeName.VERTEX);
        // Each cast expects the factory to return the matching wrapper type for that code; any
        // other type throws InvalidCastException here, during construction.
        _bottom = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad040);
        _width = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad041);
        _bulge = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad042);
        _start = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad070);
        _opacity = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad050);
        _end = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad071);
        _top = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad072);
        _left = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad073);
        _right = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad074);
        _layer = (CadInt32EntityProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad091);
        // The point gets one attribute code per axis, and WriteProperties later reads those axes
        // back through GetX, GetY and GetZ.
        Position = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
    }

    /// <summary>
    /// GetFill and SetFill read and replace Position directly, so the coordinates that
    /// WriteProperties writes come from the point that was set last.
    /// </summary>
    public CadPoint GetFill()
    {
        return Position;
    }

    public void SetFill(CadPoint value)
    {
        Position = value;
    }

    public CadDoubleProperty GetBulge()
    {
        return _bulge;
    }

    public void SetBulge(CadDoubleProperty value)
    {
        _bulge = value;
    }

    /// <summary>
    /// The double getters cast the GetValue52 result to double, while the short and int getters
    /// return it without a cast.
    /// </summary>
    public double GetOpacity()
    {
        return (double)_opacity.GetValue52();
    }

    public void SetOpacity(double value)
    {
        _opacity.SetValue(value);
    }

    public double GetWidth()
    {
        return (double)_width.GetValue52();
    }

    public void SetWidth(double value)
    {
        _width.SetValue(value);
    }

    public short GetStart()
    {
        return _start.GetValue52();
    }

    public void SetStart(short value)
    {
        _start.SetValue(value);
    }

    public short GetEnd()
    {
        return _end.GetValue52();
    }

    public void SetEnd(short value)
    {
        _end.SetValue(value);
    }

    public short GetTop()
    {
        return _top.GetValue52();
    }

    public void SetTop(short value)
    {
        _top.SetValue(value);
    }

    public short GetLeft()
    {
        return _left.GetValue52();
    }

    public void SetLeft(short value)
    {
        _left.SetValue(value);
    }

    public short GetRight()
    {
        return _right.GetValue52();
    }

    public void SetRight(short value)
    {
        _right.SetValue(value);
    }

    public double GetBottom()
    {
        return (double)_bottom.GetValue52();
    }

    public void SetBottom(double value)
    {
        _bottom.SetValue(value);
    }

    public int GetLayer()
    {
        return _layer.GetValue52();
    }

    public void SetLayer(int value)
    {
        _layer.SetValue(value);
    }

    internal void WriteProperties(CadDxfWriter writer, StreamContainer stream, string encoding)
    {
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad010, GetFill().GetX(), encoding);
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad020, GetFill().GetY(), encoding);
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad030, GetFill().GetZ(), encoding);

        // The attributes are written in the order in which the constructor creates them, so Cad050
        // comes between Cad070 and Cad071 rather than in numeric order.
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad040, GetBottom(), encoding);
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad041, GetWidth(), encoding);
        // The bulge is passed as the wrapper object cast to CadObjectBase, not as an unwrapped
        // double, so a different WriteAttribute overload is chosen for it.
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad042, (CadObjectBase)GetBulge(), encoding);
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad070, GetStart(), encoding);
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad050, GetOpacity(), encoding);
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad071, GetEnd(), encoding);
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad072, GetTop(), encoding);
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad073, GetLeft(), encoding);
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad074, GetRight(), encoding);
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad091, GetLayer(), encoding);
    }

    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
    {
        // WriteEntity runs first with an empty string and false. The extra short value is then
        // appended for every vertex except CadVertex3 instances, and the is test also excludes any
        // subclass of CadVertex3.
        WriteEntity(writer, stream, string.Empty, false);
        if (!(this is CadVertex3))
        {
            writer.WriteShort(stream, StringTable.GetString(1522881431), StringTable.GetString(1522677150), CadConsts.CadAcadVersion.AC1012, 3, 1);
        }
    }
}
