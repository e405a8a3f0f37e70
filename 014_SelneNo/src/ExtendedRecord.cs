/*
 * An XRECORD DXF object. It holds a short count registered as a column under group code 280, two
 * optional binary attributes under 310 and 311, and a list of sub-record attributes. Visitors
 * reach it through VisitRecord84.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class ExtendedRecord : EntityWithChildren
{
    private List<CadAttribute> subRecords;

    public ExtendedRecord()
    {
        SetStyleRef(ObjectType.XRECORD);
        // The column is created and registered against this object. GetCount and SetCount then
        // work through it, so the count stays tied to that column.
        countProperty = (ShortProperty)(object)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, (DxfObject)this, StringDecoder.DecodeString(312961074));
        // Both binary attributes start with an empty array rather than null Data.
        firstData = new BinaryAttribute(CadGroupCode.Cad310, AttributeFlag.Optional)
        {
            Data = new byte[0]
        };
        secondData = new BinaryAttribute(CadGroupCode.Cad311, AttributeFlag.Optional)
        {
            Data = new byte[0]
        };
        subRecords = new List<CadAttribute>();
    }

    public List<CadAttribute> GetSubRecords()
    {
        return subRecords;
    }

    /// <summary>
    /// The list is stored by reference as given; null is accepted.
    /// </summary>
    public void SetSubRecords(List<CadAttribute> value)
    {
        subRecords = value;
    }

    public short GetCount()
    {
        return countProperty.Value;
    }

    public void SetCount(short value)
    {
        countProperty.Value = value;
    }

    public BinaryAttribute GetFirstData()
    {
        return firstData;
    }

    /// <summary>
    /// Replaces the whole attribute, including its group code and flag, not just its bytes.
    /// </summary>
    public void SetFirstData(BinaryAttribute value)
    {
        firstData = value;
    }

    public BinaryAttribute GetSecondData()
    {
        return secondData;
    }

    public void SetSecondData(BinaryAttribute value)
    {
        secondData = value;
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord84(this);
    }
}
