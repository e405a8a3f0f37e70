/*
 * Handles only CharacterSpacing commands in the attribute-element class, applying their spacing to
 * the renderer state; it never returns shapes.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;

internal sealed class CommandConverter : CgmCommandBase
{
    public override Dictionary<ClassCode, int> ClassCodeCounts
    {
        get
        {
            // A new dictionary is built on every read, declaring 13 for AttributeElements.
            return new Dictionary<ClassCode, int>
            {
                { ClassCode.AttributeElements, 13 },
            };
        }
    }

    public override ShapeGroup ConvertCommand(Command command, CgmRenderer renderer, bool isBinary)
    {
        // Any other command type is left unhandled with null.
        if (!(command is CharacterSpacing))
        {
            return null;
        }

        return this.ConvertCommand((CharacterSpacing)command, renderer);
    }

    private ShapeGroup ConvertCommand(CharacterSpacing command, CgmRenderer renderer)
    {
        renderer.GetState().Angle(command.Space);
        return null;
    }
}
