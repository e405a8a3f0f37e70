/// <summary>
/// Named-value table styled as the ACM data dictionary type, which visitors handle through
/// VisitRecord62.
/// </summary>
[TagAttribute]
internal sealed class AcmDictionaryBinder : NamedValueTable
{
    public AcmDictionaryBinder()
    {
        SetStyleRef(ObjectType.ACMDATADICTIONARY);
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord62(this);
    }
}
