/*
 * Pen-width plot entry: its overrides report a fixed format name and fixed key values. Parsing
 * writes a scaled width into PltPlotSettings and does not build a plot object.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed partial class PlotPenItem : EntityTemplate
{
	[SpecialName]
	internal override string GetFormatName()
	{
		return ResourceStrings2.GetString(-923456518);
	}

	[SpecialName]
	internal override CommandKind2 GetPrimaryKey()
	{
		return CommandKind2.PenControl;
	}

	[SpecialName]
	internal override LineCap2 GetSecondaryKey()
	{
		return LineCap2.Width;
	}

	[SpecialName]
	internal override FamilyKind GetTertiaryKey()
	{
		return FamilyKind.PenWidth;
	}

	/// <summary>
	/// Requires non-null properties; other property types, and settings whose eqaj returns true,
	/// are left untouched.
	/// </summary>
	internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
	{
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923456557));
		}
		// Assigned before the early returns, so every normal exit leaves plotObject null.
		plotObject = null;
		PltPlotSettings settings = properties as PltPlotSettings;
		if (settings == null)
		{
			return;
		}
		if (settings.eqaj())
		{
			return;
		}
		float num = 1.4111111f;
		float param = 0f;
		// A NaN scale passes 0 instead of NaN; otherwise the width is scale × 1.4111111, so a
		// scale of 2 passes about 2.822.
		if (!double.IsNaN(GetScale()))
		{
			param = (float)(GetScale() * (double)num);
		}
		settings.epzq(param);
	}

	protected override EntityTemplate CreateInstance(double scale, bool flag)
	{
		return new PlotPenItem(scale, flag);
	}
}
