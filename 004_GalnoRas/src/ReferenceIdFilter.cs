/*
 * UpdateState flags whether the current level-1 element opens one of two sections. Inside such a
 * section, CollectIds records track numbers, and ReadFiltered reads two element kinds only for
 * recorded numbers. Recorded ids are never cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class ReferenceIdFilter
{
    private readonly List<ulong> trackIds = new List<ulong>();

    private bool inTargetSection;

    public void UpdateState(ChildContainer element, int level)
    {
        if (level == 1)
        {
            // Only level-1 elements change the flag, which then holds for every deeper element
            // until the next level-1 element.
            inTargetSection = element.StartOffset() == 374648427 || element.StartOffset() == 524531317;
        }
    }

    public void CollectIds(ChildContainer element)
    {
        if (inTargetSection && element.StartOffset() == 174)
        {
            // A missing child 131, or one that is not an UnsignedLongField, makes this comparison
            // false, so nothing is added.
            if ((element.FindChild(131L) as UnsignedLongField)?.Compute() == 17)
            {
                if (element.FindChild(215L) is UnsignedLongField trackNumber)
                {
                    trackIds.Add(trackNumber.Compute());
                }
            }
        }
    }

    public bool ReadFiltered(ElementReader root, long pos, IBinaryPayload element)
    {
        if (!inTargetSection || (element.StartOffset() != 163 && element.StartOffset() != 161))
        {
            return root.ReadElement(element);
        }
        long num = root.GetPosition();
        ulong num2 = BlockData.ReadTrackNumber(root);
        if (!trackIds.Contains(num2))
        {
            // The track-number bytes have already been consumed when this rejection returns, and
            // no payload is set.
            return false;
        }
        // pos minus the bytes ReadTrackNumber consumed: pos 100 with a 1-byte track number gives
        // 99.
        long num3 = pos - (root.GetPosition() - num);
        BlockData block = BlockData.Read(root, (int)num3, num2);
        element.SetPayloadObject(block);
        return true;
    }
}
