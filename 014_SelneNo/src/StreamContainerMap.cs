/*
 * Dictionary from string keys to StreamContainer values, adding no members.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class StreamContainerMap : Dictionary<string, StreamContainer>
{
    public StreamContainerMap()
    {
    }
}
