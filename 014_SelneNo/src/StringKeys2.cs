/// <summary>
/// Holds string keys.
/// </summary>
internal sealed class StringKeys2
{
    /// <summary>
    /// Only the static keys are used; instances hold no state.
    /// </summary>
    public StringKeys2()
    {
    }

    /// <summary>
    /// The first key.
    /// </summary>
    public static readonly string FirstKey = StringTable.GetString(1522929858);

    /// <summary>
    /// The second key.
    /// </summary>
    public static readonly string SecondKey = StringTable.GetString(1522929846);

    /// <summary>
    /// The third key.
    /// </summary>
    public static readonly string ThirdKey = StringTable.GetString(1522929854);
}
