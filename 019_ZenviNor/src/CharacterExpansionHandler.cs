/// <summary>
/// Applies a CGM character expansion factor by storing it as spacing in the renderer's state; it
/// draws nothing, so every path through Handle returns null.
/// </summary>
internal sealed class CharacterExpansionHandler : CgmCommandBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public override System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cgm.Enums.ClassCode, int> ClassCodeCounts()
	{
		return new System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cgm.Enums.ClassCode, int>
		{
			{
				ZenviNor.FileFormats.Cgm.Enums.ClassCode.AttributeElements,
				12
			}
		};
	}

	public override ShapeGroup Handle(ZenviNor.FileFormats.Cgm.Commands.Command command, CgmRenderer renderer, bool flag)
	{
		ZenviNor.FileFormats.Cgm.Commands.CharacterExpansionFactor factor = command as ZenviNor.FileFormats.Cgm.Commands.CharacterExpansionFactor;
		// Commands of any other type are ignored.
		if (factor != null)
		{
			return Handle(factor, renderer);
		}
		return null;
	}

	private ShapeGroup Handle(ZenviNor.FileFormats.Cgm.Commands.CharacterExpansionFactor command, CgmRenderer renderer)
	{
		renderer.GetState().Spacing(command.Factor);
		return null;
	}
}
