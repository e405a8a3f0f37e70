/// <summary>
/// Dictionary object
/// </summary>
[Tag]
internal sealed class DictionaryObject : NamedValueTable
{
    public DictionaryObject()
    {
        // Every new instance is marked with the dictionary object type.
        this.SetStyleRef(ObjectType.DICTIONARY);
    }

    internal override void Accept(RecordVisitor visitor)
    {
        // Double dispatch to the visitor's method for this record type.
        visitor.VisitRecord61(this);
    }
}
