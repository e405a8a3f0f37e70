/// <summary>
/// Writes every byte of an array slice to a stream, one WriteByte call per byte.
/// </summary>
internal static class StreamExtensions2
{
    public static void WriteBytes(this System.IO.Stream stream, ArraySlice<byte> bytes)
    {
        for (int i = 0; i < bytes.GetLength(); i++)
        {
            stream.WriteByte(bytes[i]);
        }
    }
}
