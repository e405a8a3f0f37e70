/// <summary>
/// Releases the reader's root, and does nothing when the reader is null.
/// </summary>
internal sealed class PathCloseOperator : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }

        reader.ReleaseRoot();
    }
}
