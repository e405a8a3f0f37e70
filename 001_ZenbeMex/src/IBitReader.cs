/// <summary>
/// Disposable bit-level access with single and counted bit reads and writes, alignment, cloning.
/// </summary>
internal interface IBitReader : System.IDisposable {
    int ReadBit();
    void ReadBits(int count, out byte value);
    void WriteBits(int count, ref byte value);
    void Align();
    IBitReader Clone();
}
