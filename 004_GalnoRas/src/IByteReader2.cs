/// <summary>
/// Reads into a byte array with two int arguments and returns an int.
/// </summary>
internal interface IByteReader2
{
    int ReadBytes(byte[] p0, int p1, int p2);
}
