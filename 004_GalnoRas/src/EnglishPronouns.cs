/// <summary>
/// Holds lowercase English pronoun forms, with each inner array grouping the related forms of one
/// pronoun.
/// </summary>
internal static class EnglishPronouns
{
    /// <summary>
    /// There are nine groups, and the last two are this/these and that/those. Every entry is
    /// lowercase, so lookups need lowercase or case-insensitive matching.
    /// </summary>
    public static string[][] PronounGroups = new[]
    {
        new[] { "i", "me", "my", "mine", "myself" },
        new[] { "you", "your", "yours", "yourself", "yourselves", "thou", "ye" },
        new[] { "he", "him", "his", "himself" }, new[] { "she", "her", "hers", "herself" },
        new[] { "it", "its", "itself" }, new[] { "we", "us", "our", "ours", "ourselves" },
        new[] { "they", "them", "their", "theirs", "themselves" }, new[] { "this", "these" },
        new[] { "that", "those" }
    };
}
