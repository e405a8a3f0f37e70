/// <summary>
/// Resets the current context's path when accepted, and does nothing when the reader is null.
/// </summary>
internal sealed class PathResetHandler : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        DocumentReader3 current = reader;
        if (current == null)
            return;
        reader.GetCurrentContext().ResetPath();
    }
}
