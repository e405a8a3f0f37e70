using ZenbeMex;

/// <summary>
/// Holds a set of default property values.
/// </summary>
internal sealed class DefaultValueTable : dmq
{
    private DefaultValueTable()
    {
        athc(0, 0);
        athc(1, ParagraphAlignment.Left);
        athc(2, 914400);
        athc(3, true);
        athc(4, (uvr)3);
        athc(5, false);
        athc(6, 0);
        athc(7, false);
        athc(8, 0);
        athc(9, 0);
        athc(10, false);
        athc(12, new axo());
        athc(13, new ovg());
        athc(14, new ovg());
        // Key 20 is registered with null. Keys 11 and 15–19 get no entry here.
        athc(20, null);
    }

    private static readonly DefaultValueTable mDefault = new DefaultValueTable();

    /// <summary>
    /// Returns the shared instance containing the default values.
    /// </summary>
    internal static DefaultValueTable GetDefault()
    {
        return mDefault;
    }
}
