using System;
using System.Text;

/// <summary>
/// Id's generator.
/// </summary>
internal sealed class RandomNameGenerator
{
    /// <summary>
    /// Random number generator.
    /// </summary>
    private static Random random;

    /// <summary>
    /// Initializes static members of the <see cref="RandomNameGenerator" /> class.
    /// </summary>
    static RandomNameGenerator()
    {
        // The shared Random is not locked, so calls from more than one thread at a time are not
        // synchronised.
        random = new Random();
    }

    /// <summary>
    /// Gets a random name followed by the specified suffix.
    /// </summary>
    /// <returns>
    /// Random string.
    /// </returns>
    public static string GenerateNameWithSuffix(string name)
    {
        return GenerateName() + name;
    }

    /// <summary>
    /// Gets a string of six random capital letters followed by a plus sign.
    /// </summary>
    /// <returns>
    /// Random string.
    /// </returns>
    public static string GenerateName()
    {
        var builder = new StringBuilder();
        for (var i = 0; i < 6; i++)
        {
            // NextDouble is below 1, so the value is 65 up to but not including 91, which gives
            // one of the letters 'A' to 'Z'.
            builder.Append((char)(random.NextDouble() * 26.0 + 65.0));
        }

        builder.Append('+');

        return builder.ToString();
    }
}
