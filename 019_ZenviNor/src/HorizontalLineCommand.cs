/*
 * Handles a path command that draws a horizontal segment. It reads one number from the scanner as
 * the new X, keeps the cursor's Y, and appends the resulting point to the last point sequence of
 * the last path geometry in the shape group. When they are missing, it defaults the cursor
 * position to the origin and creates the geometry. Afterwards it switches the cursor's current
 * tool to a new EntityFactory7.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttributeDefinition;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.DataTypes;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Entities;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.FileStructure;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Objects;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Xrecord;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.XrecordOrFileStructure;
using ZenviNor.FileFormats.Cad.CadObjects.Enums;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.Insert;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectReactor;
using ZenviNor.FileFormats.Cad.CadObjects.OldDimension;
using ZenviNor.FileFormats.Cad.CadObjects.Tolerance;
using ZenviNor.FileFormats.Cad.CadObjects.UniformResource;
using ZenviNor.FileFormats.Cad.CadObjects.XRefs;
using ZenviNor.FileFormats.Cad.ExplodingStrategies;
using ZenviNor.Internal.Ms;
using ZenviNor.Loading;
using System.Text;

internal sealed class HorizontalLineCommand : IPathResolver
{
    /// <summary>
    /// Always false for this command.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsResolved()
    {
        return false;
    }

    /// <summary>
    /// Example: cursor at (2, 3), value 7, empty group. A geometry is added, the sequence starts at
    /// (2, 3), gains (7, 3), and the cursor ends at (7, 3). A second call with value 1 finds that
    /// sequence, copies its two points and adds (1, 3).
    /// </summary>
    public void Resolve(IToolCursor cursor, ref TextScanner scanner, ref ShapeGroup group)
    {
        if (cursor == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923394175));
        }
        if (group == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923394154));
        }
        int i = 1;
        double[] input = cursor.GetValues(ref scanner, i);
        // GetValues must return exactly one number; any other count is rejected.
        if (input.Length != i)
        {
            throw new Exception(ResourceStrings2.GetString(-923394529));
        }
        if (cursor.GetPosition() == null)
        {
            cursor.SetPosition(new Cad2DPoint(0.0, 0.0));
        }
        // Guarantees the group has a last child for the lookup below.
        if (group.ChildCount() <= 0)
        {
            group.AddChild(new PathGeometry3());
        }
        // If the last child is not a PathGeometry3, a fresh geometry is used and added to the
        // group.
        PathGeometry3 item = group[group.ChildCount() - 1] as PathGeometry3;
        if (item == null)
        {
            item = new PathGeometry3();
            group.AddChild(item);
        }
        // When the last child is a PointSequence3, it is taken out and later replaced by a longer
        // copy. The geometry then keeps the same number of sequences, and the new point extends
        // the existing run instead of starting a separate one.
        PointSequence3 item2 = null;
        if (item.ChildCount() > 0)
        {
            item2 = item[item.ChildCount() - 1] as PointSequence3;
            item.RemoveChild(item2);
        }
        List<Vector3D2> list = new List<Vector3D2>();
        if (item2 != null)
        {
            list.AddRange(item2.GetPoints());
        }
        else
        {
            // With no previous sequence, the segment starts at the current cursor position.
            list.Add(new Vector3D2(cursor.GetPosition().X, cursor.GetPosition().Y));
        }
        cursor.SetPosition(new Cad2DPoint(input[0], cursor.GetPosition().Y));
        list.Add(new Vector3D2(cursor.GetPosition().X, cursor.GetPosition().Y));
        item.AddChild(new PointSequence3(list.ToArray()));
        cursor.SetCurrentTool(new EntityFactory7());
    }
}
