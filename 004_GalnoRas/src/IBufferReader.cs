/// <summary>
/// Block read into a char array with three integer arguments, returning an int.
/// </summary>
internal interface IBufferReader
{
    int ReadBlock(char[] p0, int p1, int p2, int p3);
}
