/// <summary>
/// Handler whose payload and name are set once, at construction.
/// </summary>
internal sealed class NamedHub : HandlerBase
{
    public NamedHub(DocumentFormat payload, string name)
    {
        SetPayload(payload);
        SetName(name);
    }
}
