/// <summary>
/// Base class for elements that carry a name and an enabled flag. This class is abstract.
/// </summary>
internal abstract class NamedSetting : ElementBase5
{
    private readonly string _name;
    private readonly bool _isEnabled;
    /// <summary>
    /// Name and enabled flag are set once here and have no setters.
    /// </summary>
    protected NamedSetting(SubString source, ElementBase5 parent, string name, bool isEnabled) : base(source, parent)
    {
        _name = name;
        _isEnabled = isEnabled;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns>The name.</returns>
    public string GetName()
    {
        return this._name;
    }

    /// <summary>
    /// Gets a value indicating whether the setting is enabled.
    /// </summary>
    /// <returns>The enabled flag.</returns>
    public bool IsEnabled()
    {
        return this._isEnabled;
    }
}
