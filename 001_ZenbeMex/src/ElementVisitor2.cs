/// <summary>
/// Base for visitors that apply a property bag to a document builder, with or without a flag, or to
/// a token reader.
/// </summary>
internal abstract class ElementVisitor2
{
    internal abstract void Apply(DocumentBuilder3 builder, PropertyBag4 properties);

    internal abstract void ApplyWithFlag(DocumentBuilder3 builder, PropertyBag4 properties, bool flag);

    internal abstract void ApplyToNode(TokenReader3 reader, PropertyBag4 properties);

    protected ElementVisitor2()
    {
    }
}
