/// <summary>
/// Turns ILineWriter callbacks into calls on a NodeTreeBuilder. Each string overload of cdyx and
/// cdyy opens an element on the builder, and the parameterless overload of the same name calls
/// PopElement. cdyx(string) also tags its element NodeKind2.BeforeRow and passes two looked-up
/// strings to doey. cdza(string) opens a TransformImage element and closes it by name at once.
/// cdyz() always returns true and cdza() always returns false.
/// </summary>
internal sealed class ReportWriterAdapter : ILineWriter
{
    private readonly NodeTreeBuilder builder;

    internal ReportWriterAdapter(NodeTreeBuilder builder)
    {
        this.builder = builder;
    }

    void ILineWriter.cdyx(string groupName)
    {
        builder.PushTypedElement(groupName, NodeKind2.BeforeRow);
        builder.doey(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076243819));
    }

    void ILineWriter.cdyx()
    {
        builder.PopElement();
    }

    void ILineWriter.cdyy(string groupName)
    {
        builder.PushElement(groupName);
    }

    void ILineWriter.cdyy()
    {
        builder.PopElement();
    }

    void ILineWriter.cdyz(string mergeField)
    {
        builder.PopNamedElement(mergeField);
    }

    void ILineWriter.cdza(string mergeImageField)
    {
        builder.PushTypedElement(mergeImageField, NodeKind2.TransformImage);
        builder.PopNamedElement(mergeImageField);
    }

    void ILineWriter.cdzb(string tableName)
    {
        builder.AddTextNode(tableName);
    }

    void ILineWriter.cdzc(string tableName)
    {
        builder.PushPlainElement(tableName);
    }

    void ILineWriter.cdyx(string groupName, string viewName)
    {
        builder.doey(groupName, viewName);
    }

    void ILineWriter.cdyx(PropertyBag5 ied)
    {
        builder.doex(ied);
    }

    bool ILineWriter.cdyz()
    {
        return true;
    }

    bool ILineWriter.cdza()
    {
        return false;
    }
}
