/// <summary>
/// Handles CGM TextColour commands and reports AttributeElements with the count 14. It sets the
/// renderer state's colour from the command's red, green and blue values only. Other command types
/// are ignored, and every path returns null.
/// </summary>
internal sealed class TextColourCommandMapper:CgmCommandBase
{
[System.Runtime.CompilerServices.SpecialName]
public override System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cgm.Enums.ClassCode, int> ClassCodeCounts()
=>new System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cgm.Enums.ClassCode, int> {{ ZenviNor.FileFormats.Cgm.Enums.ClassCode.AttributeElements,14 }};
public override ShapeGroup MapCommand(ZenviNor.FileFormats.Cgm.Commands.Command command,CgmRenderer renderer,bool update)
{
if(command is ZenviNor.FileFormats.Cgm.Commands.TextColour)
return this.MapCommand(command as ZenviNor.FileFormats.Cgm.Commands.TextColour,renderer);
return null;
}
private ShapeGroup MapCommand(ZenviNor.FileFormats.Cgm.Commands.TextColour command,CgmRenderer renderer)
{
renderer.GetState().Color(ArgbColor3.FromRgb((int)command.Color.Color.R,(int)command.Color.Color.G,(int)command.Color.Color.B));
return null;
}
}
