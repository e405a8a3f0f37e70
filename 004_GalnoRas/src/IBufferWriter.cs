/// <summary>
/// Writes a block from a char array with three integer arguments, the same shape as IBufferReader's
/// read.
/// </summary>
internal interface IBufferWriter
{
    void WriteBlock(char[] p0, int p1, int p2, int p3);
}
