/*
 * Defines a plot command keyed by three enum values, whose ParseObject changes plot settings and
 * never produces a plot object. It acts only when the properties are PltPlotSettings and eqah()
 * returns -1. The template's scale, truncated to an int, then picks one of two paths. A zero scale
 * hands a new StateTransfer built from the settings to eqbd. Any other scale applies the object
 * returned by eqbc to the settings.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed partial class PltFillCommand : EntityTemplate
{
	[global::System.Runtime.CompilerServices.SpecialName]
	internal override string GetFormatName()
	{
		return ResourceStrings2.GetString(-923456423);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	internal override CommandKind2 GetPrimaryKey()
	{
		return CommandKind2.WKpatternPolygon;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	internal override LineCap2 GetSecondaryKey()
	{
		return LineCap2.Ap;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	internal override FamilyKind GetTertiaryKey()
	{
		return FamilyKind.dwmpSP_POINTLIST;
	}

	internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
	{
		// Null properties throw. Otherwise the method returns normally with plotObject set to
		// null.
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923456469));
		}
		plotObject = null;
		PltPlotSettings settings = properties as PltPlotSettings;
		// Properties of another type, or an eqah() value other than -1, leave everything
		// unchanged.
		if (settings == null || settings.eqah() != -1)
		{
			return;
		}
		int scale = 0;
		// A NaN scale keeps the value 0. Other values truncate toward zero: 2.7 becomes 2, and 0.4
		// becomes 0, which then takes the StateTransfer path.
		if (!double.IsNaN(GetScale()))
		{
			scale = (int)GetScale();
		}
		if (scale == 0)
		{
			StateTransfer transfer = new StateTransfer(settings);
			settings.eqbd(transfer);
			return;
		}
		// Every nonzero scale ends up here, including negative values.
		settings.eqbc().ApplyTo(ref settings);
	}

	protected override EntityTemplate CreateInstance(double value, bool flag)
	{
		// Creates a new instance that carries the given value and flag.
		return new PltFillCommand(value, flag);
	}
}
