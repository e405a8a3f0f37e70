/*
 * Layout node that wraps one content property. WriteTo sends the visitor three values read from
 * that property in a fixed order, and Visit dispatches to the visitor's overload for this type.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

internal sealed class ContentSwitchNode : LayoutNode
{
    public ContentSwitchNode(swx pContentProp) : base(null)
    {
        this.contentProperty = pContentProp;
    }

    public override void WriteTo(WriterVisitor pVisitor)
    {
        pVisitor.bndm(this.contentProperty.ecej(), null);
        pVisitor.bndn(this.contentProperty.ecei());
        pVisitor.bndm(this.contentProperty.ecek(), null);
    }

    public override void Visit(NodeVisitor4 pVisitor)
    {
        pVisitor.Visit(this);
    }

    private readonly swx contentProperty;
}
