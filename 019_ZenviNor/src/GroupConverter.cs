using System;
using System.Collections.Generic;
using ZenviNor;

/// <summary>
/// Utility converter - creates a composite shape from a record and a record from a composite shape.
/// </summary>
internal static class GroupConverter
{
    /// <summary>
    /// Creates a composite shape from the record.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <returns>The composite shape.</returns>
    public static CompositeShape ConvertToGroup(NamedRecord4 record)
    {
        // The parameter name reported in the exception is "image", not "record".
        if (record == null)
            throw new ArgumentNullException("image");
        CompositeShape result = new CompositeShape();
        FillItems(result, record);
        return result;
    }

    /// <summary>
    /// Creates a record from the composite shape.
    /// </summary>
    /// <param name="group">The composite shape.</param>
    /// <param name="canvasSize">Size of the canvas.</param>
    /// <returns>The record.</returns>
    public static NamedRecord4 ConvertFromGroup(CompositeShape group, Size canvasSize)
    {
        // The parameter name reported in the exception is "cad", not "group".
        if (group == null)
        {
            throw new ArgumentNullException("cad");
        }
        NamedRecord4 record = new NamedRecord4();
        record.SetEntries(CreateEntries(group, canvasSize));
        return record;
    }

    /// <summary>
    /// Adds a path for each group of connected entries.
    /// </summary>
    /// <param name="shape">The composite shape.</param>
    /// <param name="record">The record.</param>
    private static void FillItems(CompositeShape shape, NamedRecord4 record)
    {
        // Each run of connected entries becomes one path, so the shape gets one item per connected
        // group rather than one per entry.
        foreach (List<TriangleRecord> segments in PathUtilities.GroupConnectedPaths(record.GetEntries()))
        {
            shape.AddItem(PathBuilder.BuildPathFromSegments(segments));
        }
    }

    /// <summary>
    /// Creates the entries from the shape items.
    /// </summary>
    /// <param name="shape">The composite shape.</param>
    /// <param name="canvasSize">Size of the canvas</param>
    /// <returns>The entries.</returns>
    private static List<SerializableBlock> CreateEntries(CompositeShape shape, Size canvasSize)
    {
        var list = new List<SerializableBlock>();
        foreach (PathSegment2 item in shape.GetItems())
        {
            if (item is BezierPathShape)
            {
                list.AddRange(PathBuilder.BuildPathRecords((BezierPathShape)item, canvasSize));
            }
            else
            {
                throw new ApplicationException(ResourceStrings2.GetString(-923763436));
            }
        }
        return list;
    }
}
