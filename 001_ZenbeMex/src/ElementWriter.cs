/// <summary>
/// Template for writing one element: WriteElement opens it, writes two attributes (the second is
/// the subclass's GetElementName), lets WriteContent add the rest, then closes it.
/// </summary>
internal abstract class ElementWriter
{
    protected ElementWriter()
    {
    }

    internal void WriteElement(AttributeWriter2 writer)
    {
        writer.StartElement();
        writer.WriteAttribute(StringTable.GetString(1247094334), StringTable.GetString(1247094314));
        writer.WriteAttribute(StringTable.GetString(1247094308), GetElementName());
        WriteContent(writer);
        writer.EndElement();
    }

    internal abstract string GetElementName();

    internal abstract void WriteContent(AttributeWriter2 writer);
}
