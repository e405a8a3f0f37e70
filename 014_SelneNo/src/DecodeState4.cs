/// <summary>
/// Field-only container with no behavior; whoever holds it reads and writes its decoding state
/// directly.
/// </summary>
internal sealed class DecodeState4
{
    public ByteSink2[] Sinks;
    public CompressionState2 Header;
    public PredictorState Predictor;
    public short[] Values;
    public byte TypeByte;
    public byte ModeByte;
    public byte LevelByte;
    public byte CountByte;
    public uint Checksum;
}
