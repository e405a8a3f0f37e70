/// <summary>
/// <para>&#1060;&#1086;&#1088;&#1084;&#1072;&#1090; &#1080;&#1085;&#1092;&#1086;&#1088;&#1084;&#1072;&#1094;&#1080;&#1080; &#1086; &#1092;&#1072;&#1081;&#1083;&#1077;.</para>
/// </summary>
internal sealed class MetadataRecord
{
    /// <summary>
    /// Holds a sequence number, a byte offset and a count as plain get/set pairs with no checks. A
    /// new instance holds zeros.
    /// </summary>
    private short sequence;
    /// <summary>
    /// Kept as a long so offsets beyond the Int32 range fit, while the count stays an int.
    /// </summary>
    private long offset;
    private int count;
    public MetadataRecord()
    {
    }

    public short GetSequence()
    {
        return sequence;
    }

    public void SetSequence(short value)
    {
        sequence = value;
    }

    /// <summary>
    /// <para>&#1048;&#1085;&#1076;&#1077;&#1082;&#1089; &#1085;&#1072;&#1095;&#1072;&#1083;&#1072; &#1076;&#1072;&#1085;&#1085;&#1099;&#1093; &#1092;&#1072;&#1081;&#1083;&#1072; (&#1073;&#1072;&#1081;&#1090;).</para>

  ///</summary>

    public long GetOffset()
    {
        return offset;
    }

    public void SetOffset(long value)
    {
        offset = value;
    }

    /// <summary>
    /// <para>&#1054;&#1073;&#1098;&#1077;&#1084; &#1086;&#1073;&#1098;&#1077;&#1082;&#1090;&#1072; (&#1073;&#1072;&#1081;&#1090;).</para>

    ///  </summary>
    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }
}
