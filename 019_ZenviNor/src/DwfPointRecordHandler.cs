/*
 * Reads exactly two numbers from the scanner through the cursor, moves the cursor to that 2D
 * point, switches the cursor to a new EntityFactory7 tool and appends a new PathGeometry3 to the
 * group.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using System;
using System.Runtime.CompilerServices;

internal sealed class DwfPointRecordHandler : IPathResolver
{
    [SpecialName]
    public bool IsResolved()
    {
        return false;
    }

    public void Resolve(IToolCursor cursor, ref TextScanner scanner, ref ShapeGroup group)
    {
        if (cursor == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923394215));
        }
        if (group == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923394258));
        }
        double[] array = cursor.GetValues(ref scanner, 2);
        // Fewer or more values abort with an exception before the cursor or group is changed.
        if (array.Length != 2)
        {
            throw new Exception(ResourceStrings2.GetString(-923394529));
        }
        cursor.SetPosition(new Cad2DPoint(array[0], array[1]));
        cursor.SetCurrentTool(new EntityFactory7());
        group.AddChild(new PathGeometry3());
    }
}
