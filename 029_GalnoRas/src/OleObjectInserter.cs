/*
 * Checks that the frame, element and property collection are present, then passes all four
 * arguments, including the drawing mode, to InkHelper.dxx.
 */
using System;
using Aspose.Slides;

/// <summary>
/// Inserts an embedded object frame into the layout.
/// </summary>
internal static class OleObjectInserter
{
    internal static void Insert(IOleObjectFrame frame, ElementNode2 element, PropertyCollection properties, DrawingMode mode)
    {
        if (frame == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678707679), StringTable.Lookup(678708128));
        }

        if (element == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678707668), StringTable.Lookup(678710728));
        }

        if (properties == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678707489), StringTable.Lookup(678710541));
        }

        // dxx is reached only after all three checks pass; mode itself is not checked.
        InkHelper.dxx(frame, element, properties, mode);
    }
}
