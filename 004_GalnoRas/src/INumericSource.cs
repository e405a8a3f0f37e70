/// <summary>
/// Supplies a current uint value, a ushort and a TiffTagReader.
/// </summary>
internal interface INumericSource
{
    uint CurrentValue();

    TiffTagReader GetValue();

    ushort GetUShort();
}
