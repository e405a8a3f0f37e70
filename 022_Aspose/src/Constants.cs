/// <summary>
/// Static strings looked up through StringTable.szd by numeric id, plus two fixed integer sizes.
/// </summary>
[ConstantsMarker]
internal sealed class Constants
{
    #region Consts

    public static readonly string PrimaryKey = StringTable.szd(1625565656);

    public static readonly string SecondaryKey = StringTable.szd(1625565656);

    public static readonly string TertiaryKey = StringTable.szd(1625565652);

    public static readonly int ExpectedLength = 26;

    public static readonly int HeaderSize = 11;

    #endregion
}
