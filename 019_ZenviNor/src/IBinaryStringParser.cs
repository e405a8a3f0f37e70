/// <summary>
/// Turns a byte array into a string in Try style: the returned bool reports success and the string
/// comes back through the out parameter.
/// </summary>
internal interface IBinaryStringParser
{
    bool TryDecode(byte[] p0, out string p1);
}
