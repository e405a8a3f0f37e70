/*
 * Turns pending plot settings into an image object. When the settings' state is not -1, it replays
 * their queued protocol messages into a new segment buffer. It then wraps a copy of the settings
 * and that buffer in a PltPlotImage and resets the settings' state.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using ZenviNor.Interfaces;
using ZenviNor.System;

internal sealed class PlotImageCommand : EntityTemplate
{
	internal override string GetFormatName()
	{
		return ResourceStrings2.GetString(-923456039);
	}

	internal override CommandKind2 GetPrimaryKey()
	{
		return CommandKind2.LR;
	}

	internal override LineCap2 GetSecondaryKey()
	{
		return LineCap2.Down;
	}

	internal override FamilyKind GetTertiaryKey()
	{
		return FamilyKind.P;
	}

	internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject result)
	{
		PltPlotSettings settings;
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923456087));
		}
		result = null;
		settings = properties as PltPlotSettings;
		if (settings != null)
		{
			// The -1 check here and the reset to -1 below mean one batch of queued messages yields
			// at most one image.
			if (settings.eqah() != -1)
			{
				PltPlotSettings copy;
				SegmentBuffer segments = new SegmentBuffer(settings.eqad(), settings.eqab(), settings.eqaz());
				foreach (ProtocolMessage message in settings.epzj())
				{
					// Each message selects its handler by payload length and applies itself to the
					// shared buffer, which is passed by ref so the handler can replace it.
					TypeHandler.FindById(message.GetPayloadLength()).Apply(message, ref segments);
				}
				// The image gets its own copy of the settings, so the state reset below does not
				// alter the image's settings.
				copy = new PltPlotSettings(settings);
				copy.GetLineProperties().auat(settings.epzg());
				result = new ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotImage(copy, segments);
				settings.epzs(0);
				settings.eqai(-1);
			}
		}
	}

	protected override EntityTemplate CreateInstance(double scale, bool flag)
	{
		double value = scale;
		return new PlotImageCommand(value, flag);
	}
}
