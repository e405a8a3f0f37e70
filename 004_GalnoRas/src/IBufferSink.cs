/// <summary>
/// Accepts a char array with two integers through Append.
/// </summary>
internal interface IBufferSink
{
    void Append(char[] p0, int p1, int p2);
}
