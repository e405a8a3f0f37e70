/*
 * Writes a nullable CmxColor as a presence boolean followed, when present, by its 32-bit value and
 * its color model as an int; Deserialize reads the same layout back.
 */
using System.IO;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

#region Classes

/// <summary>
/// Nullable <see cref="CmxColor"/> serializer.
/// </summary>
internal sealed class CmxColorSerializer : ISerializer
{
	public CmxColorSerializer()
	{
	}

	public void Serialize(object value, BinaryWriter writer)
	{
		writer.Write(value != null);
		if (value == null)
		{
			return;
		}

		var cmxColor = (CmxColor)value;
		writer.Write(cmxColor.Value);
		writer.Write((int)cmxColor.ColorModel);
	}

	public object Deserialize(BinaryReader reader)
	{
		// A false flag means nothing else was written, so null is returned without further reads.
		if (reader.ReadBoolean() == false)
		{
			return null;
		}

		var value = reader.ReadUInt32();
		var colorModel = (ColorModels)reader.ReadInt32();
		var color = new CmxColor()
		{
			Value = value,
			ColorModel = colorModel
		};
		return color;
	}
}

#endregion
