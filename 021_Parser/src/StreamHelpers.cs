using System.IO;

/// <summary>
/// Stream helpers
/// </summary>
internal static class StreamHelpers
{
    /// <summary>
    /// Returns the input stream unchanged
    /// </summary>
    /// <param name="a">Input steam</param>
    /// <returns>Output stream</returns>
    public static Stream NormalizeStream(Stream a)
    {
        return a;
    }

    /// <summary>
    /// Returns stream as is
    /// </summary>
    /// <param name="a">Input stream</param>
    /// <returns>Output stream</returns>
    public static Stream PassThroughStream(Stream a)
    {
        return a;
    }
}
