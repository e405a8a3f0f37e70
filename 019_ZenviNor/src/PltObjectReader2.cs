using System;
using PltPlotProperties = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties;
using PltPlotObject = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject;

/// <summary>
/// Plot reset command reader.
/// </summary>
internal sealed class PltObjectReader2 : EnumNameProvider
{
	/// <summary>
	/// Gets the command type.
	/// </summary>
	/// <returns>The command type.</returns>
	internal override MessageType GetEnumValue()
	{
		return MessageType.Reset;
	}

	/// <summary>
	/// Parses the specified properties.
	/// </summary>
	/// <param name="properties">The properties.</param>
	/// <param name="obj">The object.</param>
	internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject obj)
	{
		if (properties == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923455669));

		// this not an object
		obj = null;
	}
}
