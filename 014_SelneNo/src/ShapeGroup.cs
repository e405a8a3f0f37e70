/*
 * A DXF element holding a string shape reference, a list of double items and a double header.
 * WriteContent writes them after the shared fields.
 */
using System.Collections.Generic;
using SelneNo;

[TagAttribute]
internal sealed partial class ShapeGroup : StyledElement
{
    public ShapeGroup()
    {
        SetMode(DxfEntityType.COORDINATIONMODEL);
        // The shape column is created and registered on this element under group code 340. Items
        // start empty, and the header uses group code 40.
        shape = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, this, StringDecoder.DecodeString(312963456));
        items = new List<DoubleProperty>();
        header = new DoubleProperty(CadGroupCode.Cad040);
    }

    public StringProperty GetShape()
    {
        return shape;
    }

    public void SetShape(StringProperty value)
    {
        shape = value;
    }

    public List<DoubleProperty> GetItems()
    {
        return items;
    }

    public void SetItems(List<DoubleProperty> value)
    {
        items = value;
    }

    public DoubleProperty GetHeader()
    {
        return header;
    }

    public void SetHeader(DoubleProperty value)
    {
        header = value;
    }

    internal override void Accept(RecordVisitor visitor)
    {
        // Double dispatch: the visitor receives this element through its dedicated visit method.
        visitor.VisitRecord28(this);
    }

    internal override void WriteContent(DocumentWriter writer, StreamContainer container)
    {
        // Write order: common fields, a type marker field, then shape, each item in list order and
        // finally the header.
        SaveFields(writer, container, StringDecoder.DecodeString(312961368), false);
        writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963456), AutoCadVersion.NONE, 3, 1);
        writer.WriteOptional(container, GetShape());
        foreach (DoubleProperty item in GetItems())
        {
            writer.WriteOptional(container, item);
        }
        writer.WriteOptional(container, GetHeader());
    }
}
