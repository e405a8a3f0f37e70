/*
 * Turns a CGM element's class and id into a command object tied to the file being read. Each known
 * class code passes the id on to the element factory for that class. Escape is the exception: it
 * always builds an Escape without looking at the id. Every other class value goes to the default
 * branch.
 */
using ZenviNor.FileFormats.Cgm;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Elements;
using ZenviNor.FileFormats.Cgm.Enums;
using ZenviNor.FileFormats.Cgm.Import;

internal sealed class CommandFactory : ICommandFactory
{
    public Command CreateCommand(int commandId, int commandClass, CgmFile result)
    {
        // The integer class is cast to ClassCode, so any value with no matching case, including a
        // negative one, ends up in the default branch.
        switch ((ClassCode)commandClass)
        {
            case ClassCode.DelimiterElement: 
                return DelimiterElements.CreateCommand(commandId, commandClass, result);

            case ClassCode.MetafileDescriptorElements:
                return MetaFileDescriptorElements.CreateCommand(commandId, commandClass, result);

            case ClassCode.PictureDescriptorElements:
                return PictureDescriptorElements.CreateCommand(commandId, commandClass, result);

            case ClassCode.ControlElements:
                return ControlElements.CreateCommand(commandId, commandClass, result);

            case ClassCode.GraphicalPrimitiveElements:
                return GraphicalPrimitiveElements.CreateCommand(commandId, commandClass, result);

            case ClassCode.AttributeElements:
                return AttributeElements.CreateCommand(commandId, commandClass, result);

            case ClassCode.EscapeElement:
                return new Escape(result);

            case ClassCode.ExternalElements:
                return ExternalElements.CreateCommand(commandId, commandClass, result);

            case ClassCode.SegmentControlandSegmentAttributeElements:
                return SegmentControlElements.CreateCommand(commandId, commandClass, result);

            case ClassCode.ApplicationStructureDescriptorElements:
                return ApplicationStructureDescriptorElements.CreateCommand(commandId, commandClass, result);

            default:
                // Only classes 10 to 15 pass the assertion. An UnknownCommand is then created that
                // keeps the original id and class, so the element is still represented.
                Command.Assert(commandClass >= 10 && commandClass <= 15, "CgmCommandFactory. CreateCommand(int, int). Unknown commandClass " + commandClass);
                return new UnknownCommand(commandId, commandClass, result);
        }
    }
}
