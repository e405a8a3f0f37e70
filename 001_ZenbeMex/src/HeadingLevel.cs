/// <summary>
/// Names and checks for heading levels.
/// </summary>
internal abstract class HeadingLevel
{
    protected HeadingLevel()
    {
    }

    /// <summary>
    /// Retrieves the name for the given heading level.
    /// </summary>
    /// <param name="level">Specifies the given heading level.</param>
    public static string GetName(short level)
    {
        // Levels other than 1 and 2, including zero and negatives, get the default name. Use
        // IsValidLevel to tell those apart.
        switch (level)
        {
            case 1:
                return StringTable.cgza(1246214465);
            case 2:
                return StringTable.cgza(1246214441);
            default:
                return StringTable.cgza(1247414067);
        }
    }

    /// <summary>
    /// Returns the name for a given heading level together with the level.
    /// </summary>
    /// <param name="level">Specifies the given heading level.</param>
    public static string GetNameWithValue(short level)
    {
        // The appended number is the raw level, even when GetName fell back to the default name.
        return GetName(level) + StringTable.cgza(1247083904) + level + StringTable.cgza(1247083896);
    }

    /// <summary>
    /// Checks that the specified heading level is 1 or 2.
    /// </summary>
    /// <param name="level">Specifies the given heading level.</param>
    public static bool IsValidLevel(short level)
    {
        return 1 <= level && level <= 2;
    }
}
