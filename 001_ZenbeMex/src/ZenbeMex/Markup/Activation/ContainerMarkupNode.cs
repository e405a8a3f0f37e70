/*
 * A markup node that writes itself as one element wrapping its children's output in order, and
 * hands a visitor to itself first, then to each child recursively, so a visit runs depth first.
 */
namespace ZenbeMex.Markup.Activation;

internal sealed class ContainerMarkupNode : MarkupNode
{
    public ContainerMarkupNode(IMarkupNodeOwner owner) : base(owner)
    {
    }

    public override void Write(MarkupWriter writer)
    {
        // The element is opened before any child writes, so nested elements land inside it.
        writer.WriteStartElement(this.GetName());
        foreach (MarkupNode current in this.GetChildren())
        {
            current.Write(writer);
        }
        writer.WriteEndElement();
    }

    public override void Accept(MarkupNodeVisitor visitor)
    {
        visitor.VisitContainer(this);
        foreach (MarkupNode current in this.GetChildren())
        {
            current.Accept(visitor);
        }
    }
}
