/// <summary>
/// Builds a string with one char per Data element, using each element's low eight bits as the
/// character code.
/// </summary>
internal sealed class Latin1Codec : BinaryRecordBase
{
    public string DecodeLatin1()
    {
        var res = new char[Data.Length];
        for (var i = 0; i != res.Length; ++i)
            res[i] = (char)(Data[i] & 255);

        return new string(res);
    }
}
