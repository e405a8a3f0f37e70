/// <summary>
/// MailMergeReader subclass that adds only a parameterless constructor.
/// </summary>
internal sealed class EmptyRecord : MailMergeReader
{
    public EmptyRecord()
    {
    }
}
