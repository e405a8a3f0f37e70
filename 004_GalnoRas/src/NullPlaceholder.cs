/// <summary>
/// Abstract PDF object whose text form is always the literal NULL.
/// </summary>
internal abstract class NullPlaceholder : PdfObject
{
    public override string ToString()
    {
        return "NULL";
    }
}
