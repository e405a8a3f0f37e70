/*
 * Defines a detail-view-style record. Construction sets its style reference and starts an empty
 * entry list. It then registers columns for group codes Cad003, Cad070 and Cad290, all with the
 * same decoded name. Visitors are dispatched to VisitRecord87.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed class DetailViewStyleSubscriber : EntityWithChildren
{
    private List<KeyValuePair<CadGroupCode, ValueDescriptorBase>> entries;

    public DetailViewStyleSubscriber()
    {
        this.SetEntries(new List<KeyValuePair<CadGroupCode, ValueDescriptorBase>>());
        string p = StringDecoder.DecodeString(312963510);
        this.SetStyleRef(ObjectType.ACDBDETAILVIEWSTYLE);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, this, p);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, p);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, this, p);
    }

    /// <summary>
    /// Returns the stored list itself, so a caller's changes show up in this object.
    /// </summary>
    public List<KeyValuePair<CadGroupCode, ValueDescriptorBase>> GetEntries()
    {
        return this.entries;
    }

    public void SetEntries(List<KeyValuePair<CadGroupCode, ValueDescriptorBase>> entries)
    {
        this.entries = entries;
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord87(this);
    }
}
