/// <summary>
/// Holds one binary-serialized entry (decoder source state, index, label, a 64-bit start and end
/// offset, and a hash array) behind plain get/set pairs with no checks. The hash array starts as
/// four zeros, but SetHashes accepts an array of any length or null. GetHashes returns the stored
/// array itself, so changes through it alter the entry.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class MetadataEntry
{
    [Serialized]
    private DecoderStateBase m_oSourceInfo;

    [Serialized]
    private int m_dwIndex;

    [Serialized]
    private string m_sLabel;

    [Serialized]
    private long m_lStartOffset;

    [Serialized]
    private long m_lEndOffset;

    [Serialized]
    private ulong[] m_aHashes = new ulong[4];

    [DefaultConstructor]
    public MetadataEntry()
    {
    }

    public DecoderStateBase GetSourceInfo()
    {
        return m_oSourceInfo;
    }

    public void SetSourceInfo(DecoderStateBase value)
    {
        m_oSourceInfo = value;
    }

    public int GetIndex()
    {
        return m_dwIndex;
    }

    public void SetIndex(int value)
    {
        m_dwIndex = value;
    }

    public string GetLabel()
    {
        return m_sLabel;
    }

    public void SetLabel(string value)
    {
        m_sLabel = value;
    }

    public long GetStartOffset()
    {
        return m_lStartOffset;
    }

    public void SetStartOffset(long value)
    {
        m_lStartOffset = value;
    }

    public long GetEndOffset()
    {
        return m_lEndOffset;
    }

    public void SetEndOffset(long value)
    {
        m_lEndOffset = value;
    }

    public ulong[] GetHashes()
    {
        return m_aHashes;
    }

    public void SetHashes(ulong[] value)
    {
        m_aHashes = value;
    }
}
