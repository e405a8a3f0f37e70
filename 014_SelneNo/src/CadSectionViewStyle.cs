/*
 * Section-view-style object whose constructor asks the attribute factory for codes Cad070, Cad003
 * and Cad290 under one shared name. It starts with an empty list of attribute-object pairs, and
 * visitors reach it through VisitEntity106.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class CadSectionViewStyle : CadEntity8
{
    private List<KeyValuePair<CadEntityAttribute, CadObjectBase>> pairs;

    public CadSectionViewStyle()
    {
        SetObjectType(CadConsts.CadObjectTypeName.ACDBSECTIONVIEWSTYLE);
        string attributeName = StringTable.GetString(1522675204);
        CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, attributeName);
        CadAttributeFactory.aseg(CadEntityAttribute.Cad003, this, attributeName);
        CadAttributeFactory.aseg(CadEntityAttribute.Cad290, this, attributeName);
        // GetPairs returns a list from the start; it is null only if a caller passes null to
        // SetPairs.
        SetPairs(new List<KeyValuePair<CadEntityAttribute, CadObjectBase>>());
    }

    public List<KeyValuePair<CadEntityAttribute, CadObjectBase>> GetPairs()
    {
        return pairs;
    }

    public void SetPairs(List<KeyValuePair<CadEntityAttribute, CadObjectBase>> value)
    {
        pairs = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity106(this);
    }
}
