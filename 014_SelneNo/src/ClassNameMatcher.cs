using SelneNo.FileFormats.Wmf;

/// <summary>
/// Matches an entry by its name and the type on top of the stack.
/// </summary>
internal sealed class ClassNameMatcher : EntryFilter2
{
    /// <summary>
    /// Determines whether the entry matches.
    /// </summary>
    /// <param name="key">The entry name.</param>
    /// <param name="context">The object stack.</param>
    /// <returns>
    /// Returns <see langword="true"/> if the entry matches, otherwise returns <see langword="false"/>.
    /// </returns>
    public override bool MatchesEntry(string key, ObjectStack context)
    {
        // Matches only the EMPTYFILE key, and only when the stack top is a ColorProfileEntry.
        // Every other key is rejected.
        if (key == WmfReaderSettingKeys.EMPTYFILE)
        {
            var matches = context.TopIsType<ColorProfileEntry>();
            return matches;
        }

        return false;
    }
}
