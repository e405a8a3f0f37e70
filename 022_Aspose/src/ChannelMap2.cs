/*
 * Dictionary from integer keys to brush painters, adding no members.
 */
using System;
using System.Collections.Generic;

internal sealed class ChannelMap2 : Dictionary<Int32, IBrushPainter>
{
    
    public ChannelMap2()
    {
    }
}
