/// <summary>
/// Resolves a font by handing the config and name to the document session given at construction.
/// </summary>
internal sealed class HostProvider : IFontResolver2 {
    private IDocumentSession session;

    public HostProvider(IDocumentSession session) {
        this.session = session;
    }

    public IStringList2 ResolveFont(IScopedConfig config, string name) {
        return session.ResolveFont(config, name);
    }
}
