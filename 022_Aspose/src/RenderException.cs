/// <summary>
/// Event data for a render failure, built only through Create, which sets owner kind RenderError,
/// the message, the stage and the cause. GetDescription returns the stage's aqkx result.
/// </summary>
internal sealed class RenderException : ProgressEventArgs
{
    private System.Exception cause;

    private RenderException()
    {
    }

    internal static RenderException Create(string a, CipherOptions b, System.Exception c)
    {
        RenderException g = new RenderException();
        g.SetOwner(ObjectKind.RenderError);
        g.SetMessage(a);
        g.SetStage(b);
        g.cause = c;
        return g;
    }

    public System.Exception GetCause()
    {
        return cause;
    }

    public string GetDescription()
    {
        return GetStage().aqkx();
    }
}
