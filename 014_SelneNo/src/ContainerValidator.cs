/*
 * Guards that throw on bad input: a group must belong to the parent image, a layer must not
 * already be listed in it, an index must be in range.
 */
using System;
using SelneNo.CoreExceptions.ImageFormats;

internal static class ContainerValidator
{
    internal static void ValidateContainer(PsdLayerGroup layer, PsdImage2 parent)
    {
        if (layer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522742730));
        }

        // The object cast makes this a reference comparison, bypassing any overloaded equality
        // operator.
        if ((object)layer.Container != parent)
        {
            throw new PsdImageException(StringTable.GetString(1522742719));
        }
    }

    internal static void ValidateNotAttached(PsdLayer layer, PsdImage2 parent)
    {
        if (layer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522742399));
        }

        if ((object)layer.Container == parent)
        {
            // Throws only when the layer is also found in the parent's list, reporting its index
            // in the message.
            int num = new GroupedElementList(parent).IndexOf(layer);
            if (num >= 0)
            {
                throw new PsdFormatException2(StringTable.GetString(1522742368) + num + StringTable.GetString(1522932884));
            }
        }
    }

    internal static void ValidateIndexRange(int aIndex, int aCount)
    {
        // The upper bound is inclusive: with aCount 3, index 3 passes and 4 throws.
        if (aIndex < 0 || aIndex > aCount)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522742306), aIndex, StringTable.GetString(1522742295) + aCount);
        }
    }
}
