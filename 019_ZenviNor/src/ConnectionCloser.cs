/// <summary>
/// Reference that, when accepted, marks a non-null reader ready and ignores null.
/// </summary>
internal sealed class ConnectionCloser : NamedReference
{
    internal override void Accept(DocumentReader3 background)
    {
        if (background != null)
            background.SetReady(true);

        return;
    }
}
