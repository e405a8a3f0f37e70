/*
 * Holds a LIGHTLIST CAD object: two Int32 attributes and two lists of string entries, all exposed
 * through get and set pairs. AcceptPrimary dispatches the object to the visitor's VisitEntity41.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class LightListEntity : CadEntity8
{
    public LightListEntity()
    {
        SetObjectType(CadObjectTypeName.LIGHTLIST);
        // Both attributes use code Cad090, so the code alone does not tell them apart.
        primaryAttribute = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
        secondaryAttribute = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
        // The lists start empty. Setters replace the list reference, and getters return the live
        // list.
        primaryItems = new List<CadStringEntry>();
        secondaryItems = new List<CadStringEntry>();
    }

    public CadInt32EntityProperty GetPrimaryAttribute()
    {
        return primaryAttribute;
    }

    public void SetPrimaryAttribute(CadInt32EntityProperty value)
    {
        primaryAttribute = value;
    }

    public CadInt32EntityProperty GetSecondaryAttribute()
    {
        return secondaryAttribute;
    }

    public void SetSecondaryAttribute(CadInt32EntityProperty value)
    {
        secondaryAttribute = value;
    }

    public List<CadStringEntry> GetPrimaryItems()
    {
        return primaryItems;
    }

    public void SetPrimaryItems(List<CadStringEntry> value)
    {
        primaryItems = value;
    }

    public List<CadStringEntry> GetSecondaryItems()
    {
        return secondaryItems;
    }

    public void SetSecondaryItems(List<CadStringEntry> value)
    {
        secondaryItems = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity41(this);
    }
}
