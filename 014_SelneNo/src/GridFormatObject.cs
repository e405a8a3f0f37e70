/*
 * Builds a CAD object whose type is set to the GRIDFORMAT name. Its constructor registers seven
 * attributes, each seeded with an empty string, and starts an empty entity list. GetEntities hands
 * out that same list instance, so callers' changes show up in the object, and SetEntities replaces
 * it. AcceptPrimary sends a visitor to the Visit overload for this type.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class GridFormatObject : CadEntity8
{
    private List<CadEntityValue> entities;

    public GridFormatObject()
    {
        SetObjectType(CadConsts.CadObjectTypeName.GRIDFORMAT);

        string strNULL = string.Empty;
        CadAttributeFactory.AddAttribute(CadEntityAttribute.Cad090, this, strNULL);
        CadAttributeFactory.AddAttribute(CadEntityAttribute.Cad091, this, strNULL);
        CadAttributeFactory.AddAttribute(CadEntityAttribute.Cad062, this, strNULL);
        CadAttributeFactory.AddAttribute(CadEntityAttribute.Cad092, this, strNULL);
        CadAttributeFactory.AddAttribute(CadEntityAttribute.Cad340, this, strNULL);
        CadAttributeFactory.AddAttribute(CadEntityAttribute.Cad093, this, strNULL);
        CadAttributeFactory.AddAttribute(CadEntityAttribute.Cad040, this, strNULL);
        entities = new List<CadEntityValue>();
    }

    public List<CadEntityValue> GetEntities()
    {
        return entities;
    }

    public void SetEntities(List<CadEntityValue> value)
    {
        // The list is stored as given, so a null value is kept and later returned by GetEntities.
        entities = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.Visit(this);
    }
}
