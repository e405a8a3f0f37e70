/// <summary>
/// Abstract base whose subclasses report a count, with a static helper that maps true to 1 and
/// false to 0.
/// </summary>
internal abstract class BooleanCache
{
    public abstract int Count();

    /// <summary>
    /// Converts a Boolean value to an integer.
    /// </summary>
    /// <param name="value">The Boolean value.</param>
    /// <returns>The equivalent integer value.</returns>
    public static int ToInt(bool value)
    {
        return value ? 1 : 0;
    }
}
