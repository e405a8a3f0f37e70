internal sealed partial class PltPlotObjectReader2 : EntityTemplate
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetFormatName()
	{
		return ResourceStrings2.GetString(-923456464);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override CommandKind2 GetPrimaryKey()
	{
		// All three keys report Frame.
		return CommandKind2.Frame;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override LineCap2 GetSecondaryKey()
	{
		return LineCap2.Frame;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override FamilyKind GetTertiaryKey()
	{
		return FamilyKind.Frame;
	}

	internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
	{
		// Null properties throw. Properties that are not PltPlotSettings return at once, and
		// plotObject is left null on every path.
		if (properties == null)
		{
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923456501));
		}
		plotObject = null;
		PltPlotSettings settings = properties as PltPlotSettings;
		if (settings == null)
		{
			return;
		}
		// A NaN scale means mode 0; otherwise the scale is truncated. A scale of 2.7 gives mode 2,
		// which removes only the entry for the settings' frame index. Any other mode clears the
		// whole FrameCodec cache.
		int mode = 0;
		if (!double.IsNaN(GetScale()))
		{
			mode = (int)GetScale();
		}
		if (mode == 2)
		{
			FrameCodec.RemoveFromCache(settings.GetFrameIndex());
		}
		else
		{
			FrameCodec.ClearCache();
		}
		// After the cache step, a settings mode of 4 is reset to 0.
		if (settings.GetMode() == 4)
		{
			settings.SetMode(0);
		}
	}

	protected override EntityTemplate CreateInstance(double scale, bool relative)
	{
		PltPlotObjectReader2 result = new PltPlotObjectReader2(scale, relative);
		return result;
	}
}
