/*
 * Keeps Nodes keyed by integer offsets, so callers can shift a run of offsets or move one entry to
 * a new offset without breaking the strict order of its neighbours.
 */
using ZenbeMex;  
  
using System;  
  
internal sealed  class NodeOffsetList : IndexedList2<Node>  
{  
    public NodeOffsetList() : base()  
    {  
    }  
    internal void ShiftOffsets(int startOffset, int delta)  
    {  
        int startIndex = IndexOf(startOffset);  
        // If IndexOf reports -1 for startOffset, no key is changed.
        if (startIndex != -1)  
        {  
            for (int index = startIndex; index < GetCount(); index++)  
            {  
                // Each key from startIndex onward moves by the same delta: keys 10, 20, 30 shifted
                // from 20 by 5 become 10, 25, 35.
                GetKeys()[index] += delta;  
            }  
        }  
    }  
    public void SetOffsetAndNode(int oldOffset, int newOffset, Node node)  
    {  
        int index = IndexOf(oldOffset);  
        if (index == -1)  
        {  
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076993714));  
        }  
        // The new offset must lie strictly between the neighbouring keys. With neighbours 10 and
        // 30, only 11 to 29 pass.
        if (index > 0 && GetKeys()[index - 1] >= newOffset)  
        {  
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076993669));  
        }  
        if (index < GetCount() - 1 && GetKeys()[index + 1] <= newOffset)  
        {  
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076993680));  
        }  
        GetKeys()[index] = newOffset;  
        GetValues()[index] = node;  
    }  
}  
