/// <summary>
/// Reads fixed-width integers, floats and doubles; ReadIntWithDefault takes an extra integer
/// argument for its read.
/// </summary>
internal interface INumericReader {
    int ReadInt32();
    byte ReadUInt8();
    byte ReadByte();
    short ReadInt16();
    int ReadUInt16();
    int ReadUInt32();
    long ReadInt64();
    long ReadUInt64();
    float ReadSingle();
    double ReadDouble();
    int ReadIntWithDefault(int defaultValue);
}
