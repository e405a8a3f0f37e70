/// <summary>
/// Captures an author provider and a flag. Resolve calls provider.GetAuthor().agau(flag) every time
/// it runs, so nothing is fetched earlier and no result is kept.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal readonly struct LazyResolver
{
    internal LazyResolver(IAuthorProvider provider, bool flag)
    {
        this.provider = provider;
        this.flag = flag;
    }

    public pxa Resolve()
    {
        return provider.GetAuthor().agau(flag);
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IAuthorProvider provider;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool flag;
}
