/// <summary>
/// Attaches a new FlaggedPathItem with flag false to the reader; a null reader is ignored.
/// </summary>
internal sealed class StackDuplicateOperation : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null) return;
        reader.AttachSource(new FlaggedPathItem(reader, false));
    }
}
