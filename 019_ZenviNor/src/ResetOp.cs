/// <summary>
/// Asks the reader to pop its excess scopes; a null reader is ignored.
/// </summary>
internal sealed class ResetOp : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }
        reader.PopExcessScopes();
    }
}
