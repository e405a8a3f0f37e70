/*
 * Record carrying a list of ColorIndexTable items, with message and reply ids handed to the base.
 */
using System.Collections.Generic;

internal sealed class ElementCollection2 : RecordBase
{
    private int receiverId;
    private List<ColorIndexTable> commandSpool = new List<ColorIndexTable>();

    internal ElementCollection2(long messageId, long replyId)
        : base(messageId, replyId)
    {
    }

    public int GetItemCount()
    {
        return receiverId;
    }

    /// <summary>
    /// List.ToArray returns a new array, so changing it leaves the internal list alone.
    /// </summary>
    public ColorIndexTable[] ToItemArray()
    {
        return commandSpool.ToArray();
    }
}
