/*
 * Template for one kind of plot item: it reports a fixed format name and fixed key values and,
 * when parsing, copies its scale into the plot settings.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed partial class LabelPlotItem : EntityTemplate
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetFormatName()
	{
		return ResourceStrings2.GetString(-923455773);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override CommandKind2 GetPrimaryKey()
	{
		return CommandKind2.XtX;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override LineCap2 GetSecondaryKey()
	{
		return LineCap2.Back;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override FamilyKind GetTertiaryKey()
	{
		return FamilyKind.Label;
	}

	/// <summary>
	/// Acts only on PltPlotSettings whose eqah() returns -1, passing eqbe the scale truncated to
	/// int, or 0 when the scale is NaN; a scale of 2.7 gives 2. A_2 stays null.
	/// </summary>
	internal override void ParseObject(ref PltPlotProperties A_1, out PltPlotObject A_2)
	{
		if (A_1 == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923455759));
		}
		A_2 = null;
		PltPlotSettings settings = A_1 as PltPlotSettings;
		if (settings == null)
		{
			return;
		}
		if (settings.eqah() != -1)
		{
			return;
		}
		int num = 0;
		if (!double.IsNaN(GetScale()))
		{
			num = (int)GetScale();
		}
		settings.eqbe(num);
	}

	protected override EntityTemplate CreateInstance(double A_0, bool A_1)
	{
		return new LabelPlotItem(A_0, A_1);
	}
}
