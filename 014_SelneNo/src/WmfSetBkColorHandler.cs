/*
 * Reads and writes the colour of a WMF set-background-colour record.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetBkColorHandler : WmfRecordHandler2
{
	public override void ReadRecord(WmfObject wmfObject, WmfReader reader, WmfRecord record)
	{
		// Both methods reject any object that is not a WmfSetBkColor with an ArgumentException
		// naming this handler and the actual type.
		if (!(wmfObject is WmfSetBkColor))
		{
			string name = GetType().Name;
			string value = StringDecoder.DecodeString(312920616);
			Type type = wmfObject.GetType();
			throw new ArgumentException(name + value + type.Name);
		}
		((WmfSetBkColor)wmfObject).ColorRef = reader.ReadColor();
	}

	public override void WriteRecord(WmfObject wmfObject, BinaryStreamWriter writer)
	{
		WmfSetBkColor wmfSetBkColor = wmfObject as WmfSetBkColor;
		if (wmfSetBkColor == null)
		{
			string name = GetType().Name;
			string value = StringDecoder.DecodeString(312920581);
			Type type = wmfObject.GetType();
			throw new ArgumentException(name + value + type.Name);
		}
		writer.WriteColorRef(wmfSetBkColor.ColorRef);
	}
}
