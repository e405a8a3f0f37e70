/// <summary>
/// Has the same TryDecode shape as IBinaryStringParser: bytes go in, a string comes out, and the
/// returned bool reports success.
/// </summary>
internal interface IBinaryTextParser
{
    bool TryDecode(byte[] p0, out string p1);
}
