/*
 * Pairs the CGM attribute-element class with 17. A command is converted by casting it to TextPath
 * and passing it to the private overload, and a null command gives null.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;

internal sealed class CgmTextPathHandler : CgmCommandBase
{
    public override Dictionary<ClassCode, int> ClassCodeCounts()
    {
        return new Dictionary<ClassCode, int>
        {
            { ClassCode.AttributeElements, 17 }
        };
    }

    public override ShapeGroup ConvertCommand(Command command, CgmRenderer renderer, bool isNested)
    {
        if ((TextPath)command == null)
        {
            return null;
        }

        return ConvertCommand((TextPath)command, renderer);
    }

    private ShapeGroup ConvertCommand(TextPath textPath, CgmRenderer renderer)
    {
        return null;
    }
}
