/// <summary>
/// Holds a TIFF field's tag, type, value count and offset, with a text form and a margin choice.
/// </summary>
internal sealed class PlacementInfo
{
    public TiffTag Tag;
    public TiffFieldType FieldType;
    public int Count;
    public ulong Offset;

    public PlacementInfo()
    {
    }

    public string Describe()
    {
        // Count is left out of the text. The offset uses the invariant culture, so its digits
        // don't depend on the current locale.
        return Tag.ToString() + StringTable.Get(1247083913) + FieldType.ToString() + StringTable.Get(1247032340) + Offset.ToString((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
    }

    public static int GetMargin(bool isLarge)
    {
        // Returns 20 when isLarge is true and 12 otherwise.
        if (isLarge) return 20;
        return 12;
    }
}
