using System;
using System.Collections.Generic;

/// <summary>
/// Cloneable list of shape lists.
/// </summary>
internal sealed class SegmentList : List<ShapeList>, ICloneable
{
    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>A new list holding the same items.</returns>
    public object Clone()
    {
        // Shallow clone: the new list holds the same ShapeList instances, so changes to an item
        // show in both lists.
        ShapeList item;
        var segmentList = new SegmentList();
        foreach (ShapeList oldItem in this)
        {
            item = oldItem;
            segmentList.Add(item);
        }

        return segmentList;
    }
}
