/*
 * CAD object holding a list of attribute/object pairs; its constructor gives it an empty list,
 * sets the object type to ACDBDETAILVIEWSTYLE and registers three attributes for it with
 * CadAttributeFactory, and visitors reach it through VisitEntity82.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class EntityAttributeTable : CadEntity8
{
    private List<KeyValuePair<CadEntityAttribute, CadObjectBase>> entries;

    public EntityAttributeTable()
    {
        this.SetEntries(new List<KeyValuePair<CadEntityAttribute, CadObjectBase>>());

        // The same table string is passed to all three Register calls.
        var num = StringTable.GetString(1522675204);
        this.SetObjectType(CadConsts.CadObjectTypeName.ACDBDETAILVIEWSTYLE);
        CadAttributeFactory.Register(CadEntityAttribute.Cad003, this, num);
        CadAttributeFactory.Register(CadEntityAttribute.Cad070, this, num);
        CadAttributeFactory.Register(CadEntityAttribute.Cad290, this, num);
    }

    /// <summary>
    /// Returns the live list, so changes through it change this object's entries; SetEntries swaps
    /// in a different list reference.
    /// </summary>
    public List<KeyValuePair<CadEntityAttribute, CadObjectBase>> GetEntries()
    {
        return this.entries;
    }

    public void SetEntries(List<KeyValuePair<CadEntityAttribute, CadObjectBase>> a)
    {
        this.entries = a;
    }

    internal override void AcceptPrimary(CadEntityVisitor a)
    {
        a.VisitEntity82(this);
    }
}
