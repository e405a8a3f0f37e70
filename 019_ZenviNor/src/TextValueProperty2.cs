/// <summary>
/// Holds a factory and optional document settings, and its path property reads and writes the
/// settings title. GetPath and SetPath need the two-argument constructor, because the one-argument
/// constructor leaves settings null.
/// </summary>
internal sealed class TextValueProperty2 : IResourceHolder
{
    private IFactory2 _factory;
    private DocumentSettings2 _settings;

    public TextValueProperty2(IFactory2 factory, DocumentSettings2 settings):this(factory)
    {
        _settings = settings;
    }

    public TextValueProperty2(IFactory2 factory)
    {
        _factory = factory;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public IFactory2 GetStore()
    {
        return _factory;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public string GetPath()
    {
        return _settings.GetTitle();
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetPath(string value)
    {
        _settings.SetTitle(value);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public DocumentSettings2 GetSettings()
    {
        return _settings;
    }
}
