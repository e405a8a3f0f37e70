/// <summary>
/// Pushes a true boolean value onto the given document reader, and does nothing when the reader is
/// null.
/// </summary>
internal sealed class DefaultFlagApplier : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        var documentReader = reader;
        if (documentReader == null)
        {
            return;
        }

        documentReader.PushItem(new BooleanValue(true));
    }
}
