/*
 * Handles a relative move in a path. It reads two numbers, adds them to the cursor position (the
 * origin when none is set), switches the cursor's tool to a new EntityFactory7 and appends an
 * empty PathGeometry3 to the group. No points are drawn. Because of the new geometry, commands
 * that work on the group's last child, such as the horizontal line command, start a fresh figure
 * at the moved position.
 */
using System;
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
using ZenviNor.ObjectFilter;
using System.Text;

internal sealed class RelativeMoveCommand : IPathResolver
{
    /// <summary>
    /// Always false for this command.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsResolved()
    {
        return false;
    }

    public void Resolve(IToolCursor cursor, ref TextScanner scanner, ref ShapeGroup group)
    {
        if (cursor == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923394253));
        }
        if (group == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923394248));
        }
        int count = 2;
        double[] values = cursor.GetValues(ref scanner, count);
        // Exactly two values are required.
        if (values.Length != count)
        {
            throw new Exception(ResourceStrings2.GetString(-923394529));
        }
        if (cursor.GetPosition() == null)
        {
            cursor.SetPosition(new Cad2DPoint(0.0, 0.0));
        }
        // The offsets add to the current position: from (1, 1), values (2, -3) move the cursor to
        // (3, -2).
        cursor.SetPosition(new Cad2DPoint(cursor.GetPosition().X + values[0], cursor.GetPosition().Y + values[1]));
        cursor.SetCurrentTool(new EntityFactory7());
        group.AddChild(new PathGeometry3());
    }
}
