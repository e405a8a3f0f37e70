/*
 * Layer-index record whose thickness lives in a double property that the attribute factory creates
 * for code Cad040. It keeps three lists that start empty and can be replaced through the setters,
 * and visitors reach it through VisitEntity49.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class CadLayerRecord : CadEntity8
{
    public CadLayerRecord()
    {
        // The factory result is cast, so a non-null result of any type other than
        // CadDoubleProperty makes construction throw InvalidCastException.
        header = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad040, this, StringTable.GetString(1522674158));
        SetObjectType(CadConsts.CadObjectTypeName.LAYER_INDEX);
        cqys = new List<CadStringEntry>();
        cqyt = new List<CadStringEntry>();
        cqyu = new List<CadInt32EntityProperty>();
    }

    public double GetThickness()
    {
        return header.GetValue52();
    }

    public void SetThickness(double value)
    {
        header.SetValue(value);
    }

    public List<CadStringEntry> GetEntries()
    {
        return cqys;
    }

    public void SetEntries(List<CadStringEntry> value)
    {
        cqys = value;
    }

    public List<CadStringEntry> GetSubEntries()
    {
        return cqyt;
    }

    public void SetSubEntries(List<CadStringEntry> value)
    {
        cqyt = value;
    }

    public List<CadInt32EntityProperty> GetExtras()
    {
        return cqyu;
    }

    public void SetExtras(List<CadInt32EntityProperty> value)
    {
        cqyu = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity49(this);
    }
}
