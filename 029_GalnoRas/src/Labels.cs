/// <summary>
/// Two strings built once from the same format and first argument, differing only in the last two
/// arguments passed to it.
/// </summary>
internal static class Labels
{
    public static readonly string PrimaryText =
        string.Format(
            StringTable.Lookup(678458418),
            StringTable.Lookup(678448002),
            StringTable.Lookup(678447918),
            StringTable.Lookup(678447922));

    public static readonly string SecondaryText =
        string.Format(
            StringTable.Lookup(678458418),
            StringTable.Lookup(678448002),
            StringTable.Lookup(678447876),
            StringTable.Lookup(678447888));
}
