/// <summary>
/// Calls BuildViewport on the given reader and does nothing when the reader is null.
/// </summary>
internal sealed class HandleReleaser : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }

        reader.BuildViewport();
    }
}
