/// <summary>
/// Holds two 32-bit words and a 256-entry uint table created by the constructor.
/// </summary>
internal sealed class ChecksumState2 {
    public uint LowWord;
    public uint HighWord;
    public uint[] Table;

    public ChecksumState2() {
        this.Table = new uint[0x100];
    }
}
