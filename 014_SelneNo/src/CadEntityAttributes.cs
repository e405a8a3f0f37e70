/// <summary>
/// Extends the base entity with a point, a scale and a line weight read from the same data after
/// the base fields. The constructor marks the owner as an insert record and builds the point from
/// three attribute codes, and Initialize fills them in.
/// </summary>
[Label]
internal sealed class CadEntityAttributes : LinearDimension
{
    private CadPoint attributes;
    private double scale;
    private int lineWeight;
    public CadEntityAttributes(byte[] data) : base(data)
    {
        SetOwner(BinaryRecordType.Insert);
        attributes = new CadPoint(global::SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, global::SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020, global::SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad030);
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
        return ;
    }

    public int GetLineWeight()
    {
        return lineWeight;
    }

    public void SetLineWeight(int value)
    {
        lineWeight = value;
        return ;
    }

    public CadPoint GetAttributes()
    {
        return attributes;
    }

    public void SetAttributes(CadPoint value)
    {
        attributes = value;
        return ;
    }

    public override void Initialize()
    {
        // The base fields come first in the data; after them come three doubles for the point's X,
        // Y and Z, a double scale and a 32-bit line weight, and this order must match the data.
        base.Initialize();
        GetAttributes().GetXSource().diqg(ReadDouble());
        GetAttributes().GetYSource().diqg(ReadDouble());
        GetAttributes().GetZAttribute().diqg(ReadDouble());
        SetScale(ReadDouble());
        SetLineWeight(ReadInt32());
    }
}
