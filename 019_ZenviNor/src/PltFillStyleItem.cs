/*
 * Handles the PW plot command and never produces a plot object of its own. Null properties throw
 * ArgumentNullException. For plot settings whose eqah() is -1, it sets the resolution from this
 * item's scale, truncated to an int. CreateInstance builds a copy with a given scale and flag.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using System;

internal sealed partial class PltFillStyleItem : EntityTemplate
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetFormatName()
	{
		return ResourceStrings2.GetString(-923456195);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override CommandKind2 GetPrimaryKey()
	{
		return CommandKind2.PW;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override LineCap2 GetSecondaryKey()
	{
		return LineCap2.FloatArray;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override FamilyKind GetTertiaryKey()
	{
		return FamilyKind.PW;
	}

	internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
	{
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923456244));
		}
		plotObject = null;
		if (properties is PltPlotSettings settings && settings.eqah() == -1)
		{
			int resolution = 0;
			// A NaN scale leaves the resolution at 0; a scale of 2.7 gives 2.
			if (!double.IsNaN(GetScale()))
			{
				resolution = (int)GetScale();
			}
			settings.SetResolution(resolution);
		}
	}

	protected override EntityTemplate CreateInstance(double scale, bool flag)
	{
		return new PltFillStyleItem(scale, flag);
	}
}
