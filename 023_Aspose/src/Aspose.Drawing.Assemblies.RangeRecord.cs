/*
 * Data holder extending ColorParams with two int offsets, two byte flags, a channel id and a
 * priority. Every value is read and written through an unchecked get/set pair.
 */
using System.Security.Cryptography;
using System.Resources;

internal sealed class RangeRecord : ColorParams
{
    /// <summary>
    /// Offsets are stored as given: nothing here requires startOffset to be at most endOffset, or
    /// either offset to be non-negative.
    /// </summary>
    private int startOffset;
    private int endOffset;
    private byte startFlag;
    private byte endFlag;
    private byte channelId;
    private byte priority;

    /// <summary>
    /// All six fields stay zero until their setters are called.
    /// </summary>
    public RangeRecord()
    {
    }

    public int GetStartOffset()
    {
        return startOffset;
    }

    public void SetStartOffset(int value)
    {
        startOffset = value;
    }

    public int GetEndOffset()
    {
        return endOffset;
    }

    public void SetEndOffset(int value)
    {
        endOffset = value;
    }

    public byte GetStartFlag()
    {
        return startFlag;
    }

    public void SetStartFlag(byte value)
    {
        startFlag = value;
    }

    public byte GetEndFlag()
    {
        return endFlag;
    }

    public void SetEndFlag(byte value)
    {
        endFlag = value;
    }

    public byte GetChannelId()
    {
        return channelId;
    }

    public void SetChannelId(byte value)
    {
        channelId = value;
    }

    public byte GetPriority()
    {
        return priority;
    }

    public void SetPriority(byte value)
    {
        priority = value;
    }
}
