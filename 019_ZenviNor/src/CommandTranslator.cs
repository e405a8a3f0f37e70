/*
 * Handles CGM character height commands by passing the command's height to the renderer's current
 * text attributes. Every other command type is ignored, and Translate returns null in every case.
 * The class code table reports a count of 15 under AttributeElements.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
internal sealed class CommandTranslator : CgmCommandBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public override System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cgm.Enums.ClassCode, int> ClassCodeCounts()
	{
		return new System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cgm.Enums.ClassCode, int>
		{
			{
				ZenviNor.FileFormats.Cgm.Enums.ClassCode.AttributeElements,
				15
			}
		};
	}

	public override ShapeGroup Translate(ZenviNor.FileFormats.Cgm.Commands.Command command, CgmRenderer renderer, bool flag)
	{
		if (command is ZenviNor.FileFormats.Cgm.Commands.CharacterHeight)
		{
			return this.ApplyCharacterHeight((ZenviNor.FileFormats.Cgm.Commands.CharacterHeight)command, renderer);
		}
		return null;
	}

	private ShapeGroup ApplyCharacterHeight(ZenviNor.FileFormats.Cgm.Commands.CharacterHeight characterHeight, CgmRenderer renderer)
	{
		TextAttributes textAttributes = renderer.GetState();
		// The height value is passed to Height.
		textAttributes.Height(characterHeight.Height);
		return null;
	}
}
