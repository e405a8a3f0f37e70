/// <summary>
/// Represents a singleton with a predefined conversion mode.
/// </summary>
internal sealed class ConstantSingleton : SingletonBase
{
    /// <summary>
    /// A singleton instance.
    /// </summary>
    private static readonly ConstantSingleton Instance = new ConstantSingleton();

    /// <summary>
    /// Initializes the object.
    /// </summary>
    private ConstantSingleton()
    {
        /* Pre-defined value */
        Mode = ConversionMode.Default;
    }

    /// <summary>
    /// Gets a singleton instance of this class.
    /// </summary>
    public static ConstantSingleton GetInstance()
    {
        return Instance;
    }
}
