/*
 * Pen-width plot template, keyed as Pen, Width and PenWidth, which applies its scale to
 * PltPlotSettings.
 */
using System;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Plt.PltParsers;

internal sealed partial class PltPenWidthItem : EntityTemplate
{
	[SpecialName]
	internal override string GetFormatName()
	{
		return ResourceStrings2.GetString(-923456998);
	}

	[SpecialName]
	internal override CommandKind2 GetPrimaryKey()
	{
		return CommandKind2.Pen;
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
	/// Null properties throw, and result is always left null. When eqah returns -1, the scale is
	/// truncated and passed to epzw; for example, 2.7 gives 2, and NaN gives 0. Properties that are
	/// not PltPlotSettings are skipped.
	/// </summary>
	internal override void ParseObject(ref PltParser.PltPlotProperties properties, out PltParser.PltPlotItems.PltPlotObject result)
	{
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923456523));
		}
		result = null;
		PltPlotSettings settings = properties as PltPlotSettings;
		if (settings == null)
		{
			return;
		}
		if (settings.eqah() == -1)
		{
			int width = 0;
			if (!double.IsNaN(GetScale()))
			{
				width = (int)GetScale();
			}
			settings.epzw(width);
		}
	}

	protected override EntityTemplate CreateInstance(double scale, bool flag)
	{
		return new PltPenWidthItem(scale, flag);
	}
}
