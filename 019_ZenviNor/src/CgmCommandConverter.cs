/*
 * Handles the CGM character orientation command by turning its up vector into a character angle on
 * the renderer state. No shape is produced.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;

internal sealed class CgmCommandConverter : CgmCommandBase
{
    //----------------------properties----------------------

    public override System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cgm.Enums.ClassCode, int> ClassCodeCounts()
    {
        // Registers 16 for the AttributeElements class code. A new dictionary is built on every
        // call.
        return new System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cgm.Enums.ClassCode, int>() { { ClassCode.AttributeElements, 16 } };
    }

    //----------------------methods-------------------------

    public override ShapeGroup ConvertCommand(ZenviNor.FileFormats.Cgm.Commands.Command command, CgmRenderer renderer, bool flag)
    {
        var current = command;
        // Commands of any other type are ignored and yield null.
        if (current as ZenviNor.FileFormats.Cgm.Commands.CharacterOrientation == null)
            return null;
        else
            return this.ConvertCommand(current as ZenviNor.FileFormats.Cgm.Commands.CharacterOrientation, renderer);
    }

    private ShapeGroup ConvertCommand(ZenviNor.FileFormats.Cgm.Commands.CharacterOrientation orientation, CgmRenderer renderer)
    {
        var angle = 0.0;
        // Measures the up vector (Xup, yup) against the +X axis and stores that angle minus 90. An
        // up vector measured at 90 therefore stores a character angle of 0.
        CurveGeometry.AngleBetween(new double[] { 1.0, 0.0, 0.0 }, new double[] { orientation.Xup, orientation.yup, 0.0 }, out angle);
        renderer.GetState().SetCharacterAngle(angle - 90.0);
        return null;
    }
}
