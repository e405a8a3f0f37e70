/*
 * Plot item with format name LB and three fixed keys. Parsing it against plot settings moves the X
 * of the settings' offset by the item's scale times a resolution factor, and creates no plot
 * object.
 */
using System;
using ZenviNor.FileFormats.Plt.Exceptions;
using ZenviNor.FileFormats.Plt.PltParsers;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed partial class PltScaleItem : EntityTemplate
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetFormatName()
	{
		return "LB";
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override CommandKind2 GetPrimaryKey()
	{
		return CommandKind2.ebpf;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override LineCap2 GetSecondaryKey()
	{
		return LineCap2.efrg;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override FamilyKind GetTertiaryKey()
	{
		return FamilyKind.ejys;
	}

	internal override void ParseObject(ref PltParser.PltPlotProperties plotProperties, out PltParser.PltPlotItems.PltPlotObject plotItem)
	{
		if (plotProperties == null)
		{
			throw new ArgumentNullException("plotProperties");
		}
		// plotItem is always returned null; properties that are not PltPlotSettings are left
		// unchanged.
		plotItem = null;
		PltPlotSettings settings = plotProperties as PltPlotSettings;
		if (settings == null)
		{
			return;
		}
		double scale = 0.0;
		// A NaN scale counts as 0, which leaves X where it was.
		if (!double.IsNaN(GetScale()))
		{
			scale = GetScale();
		}
		// Resolution 508 gives factor 2, so scale 3 moves X by 6; resolution 0 gives an infinite
		// factor.
		double factor = 1016.0 / settings.GetResolution();
		if (IsVisible())
		{
			// Visible items add to the X of epzg(); hidden ones subtract from the X of
			// GetPointSettings().cncg().ffox(). In both cases Y comes from epzg().
			settings.epzh(new Offset2D((float)((double)settings.epzg().GetX() + scale * factor), settings.epzg().GetY()));
		}
		else
		{
			settings.epzh(new Offset2D((float)((double)settings.GetPointSettings().cncg().ffox().GetX() - scale * factor), settings.epzg().GetY()));
		}
	}

	protected override EntityTemplate CreateInstance(double textWidth, bool textBackwards)
	{
		return new PltScaleItem(textWidth, textBackwards);
	}
}
