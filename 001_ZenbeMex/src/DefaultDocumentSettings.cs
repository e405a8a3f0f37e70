/// <summary>
/// Keeps one shared settings object: the static constructor fills it through a fresh FontMapBase's
/// eekw, stores an IntPair under key 0x7931, and GetSettingsInstance returns that same object to
/// every caller.
/// </summary>
internal sealed class DefaultDocumentSettings : FontMapBase
{
    private static readonly DefaultDocumentSettings Instance = new DefaultDocumentSettings();

    static DefaultDocumentSettings()
    {
        FontMapBase map = new FontMapBase();
        map.eekw((AttributeContainer)Instance, true);
        Instance[0x7931] = new IntPair(0xfa0, 0xbb8);
    }

    public DefaultDocumentSettings()
    {
    }

    protected override AttributeContainer GetSettingsInstance()
    {
        return Instance;
    }
}
