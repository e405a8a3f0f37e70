/// <summary>
/// Internal helper class.
/// </summary>
internal static class ValueNames
{
    #region Internal Methods

    /// <summary>
    /// Three DrawingMode members have their own lookup string; every other member falls through to
    /// the same string as instream_foreign_object.
    /// </summary>
    internal static string GetDisplayName(DrawingMode type)
    {
        switch (type)
        {
            case DrawingMode.instream_foreign_object:
                return StringTable.Lookup(678708803);
            case DrawingMode.external_graphic:
                return StringTable.Lookup(678708651);
            case DrawingMode.leader:
                return StringTable.Lookup(678708668);
        }

        return StringTable.Lookup(678708803);
    }
    #endregion
}
