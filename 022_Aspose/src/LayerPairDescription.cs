/// <summary>
/// Holds two RGB colors and builds a text name from them. The green, blue and red values, in that
/// order, are each formatted as a pair (first color, then second) with one shared format string.
/// The three pairs are then joined and wrapped with fixed table strings.
/// </summary>
internal sealed class LayerPairDescription : INameProvider
{
    private RgbColor first;
    private RgbColor second;

    public LayerPairDescription()
    {
    }

    public LayerPairDescription(RgbColor first, RgbColor second)
    {
        this.first = first;
        this.second = second;
    }

    public string GetName()
    {
        string format = StringTable.DecodeString(2109710398);
        string ex = StringTable.DecodeString(2109710401);
        ex += string.Format(format, (object) first.GetGreen(), (object) second.GetGreen());
        ex += StringTable.DecodeString(2109710448);
        ex += string.Format(format, (object) first.GetBlue(), (object) second.GetBlue());
        ex += StringTable.DecodeString(2109710432);
        ex += string.Format(format, (object) first.GetRed(), (object) second.GetRed());
        string fx = (StringTable.DecodeString(2109710444) + ex) + StringTable.DecodeString(2109712298);
        string str = ((StringTable.DecodeString(2109712346) + fx) + StringTable.DecodeString(2109712144));

        return str;
    }
}
