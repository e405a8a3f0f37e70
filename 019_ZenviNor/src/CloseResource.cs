/// <summary>
/// Closes the reader's current context when visited; a null reader does nothing.
/// </summary>
internal sealed class CloseResource : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }

        reader.GetCurrentContext().Close();
    }
}
