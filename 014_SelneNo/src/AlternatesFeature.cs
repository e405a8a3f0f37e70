/// <summary>
/// A value node holding a mode and a name.
/// </summary>
internal sealed partial class AlternatesFeature : ValueNodeBase
{
    /// <summary>
    /// The mode.
    /// </summary>
    private ModeKind3 mode;

    /// <summary>
    /// The name.
    /// </summary>
    private string name;

    /// <summary>
    /// Factory method for the AlternatesFeature class.
    /// </summary>
    /// <param name="value">Current value</param>
    /// <returns>The new node.</returns>
    internal static AlternatesFeature Create(ValueBase value)
    {
        // Every call builds a new node. Nothing is cached or shared.
        return new AlternatesFeature(value);
    }

    /// <summary>
    /// Gets the mode.
    /// </summary>
    /// <value>The mode.</value>
    public ModeKind3 GetValue()
    {
        return mode;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    public string GetName()
    {
        return name;
    }
}
