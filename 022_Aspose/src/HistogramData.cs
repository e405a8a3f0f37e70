/// <summary>
/// Value type pairing a byte flag with a ushort array; copies of the struct share that array.
/// </summary>
internal struct HistogramData
{
    public byte Flag;
    public ushort[] Values;
}
