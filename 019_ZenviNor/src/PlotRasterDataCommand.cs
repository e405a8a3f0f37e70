/*
 * Collects the byte operands of a raster data command into a buffer sized by the command's scale.
 * It then stores that buffer on the settings as a single protocol message, provided the settings'
 * state is not -1.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using ZenviNor.System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;


internal sealed class PlotRasterDataCommand : EntityTemplate
{
	internal override string GetFormatName()
	{
		return ResourceStrings2.GetString(-923455854);
	}

	internal override CommandKind2 GetPrimaryKey()
	{
		return CommandKind2.LR;
	}

	internal override LineCap2 GetSecondaryKey()
	{
		return LineCap2.Up;
	}

	internal override FamilyKind GetTertiaryKey()
	{
		return FamilyKind.C;
	}

	internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject result)
	{
		PltPlotSettings settings;
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923455899));
		}
		result = null;
		settings = properties as PltPlotSettings;
		if (settings != null)
		{
			if (settings.eqah() != -1)
			{
				byte[] data;
				int size = 0;
				// A NaN scale leaves the size at zero, so no operand is copied. For example, scale
				// 3 with five operands copies the first three and stops when count reaches 4.
				if (!double.IsNaN(GetScale()))
				{
					size = (int)GetScale();
				}
				data = new byte[size];
				int count = 0;
				foreach (CacheDescriptorBase current in GetObjects())
				{
					count++;
					if (data.Length < count)
					{
						break;
					}
					ByteValueNode byteNode = current as ByteValueNode;
					// A non-byte operand records a formatted title with its 1-based position and
					// returns before any message is stored.
					if (byteNode == null)
					{
						ApplyTitle(string.Format(ResourceStrings2.GetString(-923456666), count, current));
						return;
					}
					else
					{
						data[count - 1] = byteNode.GetValue();
					}
				}
				settings.epzk(new ProtocolMessage[] { new ProtocolMessage(false, data, settings.epzr()) });
			}
		}
	}

	protected override EntityTemplate CreateInstance(double scale, bool flag)
	{
		double value = scale;
		return new PlotRasterDataCommand(value, flag);
	}
}
