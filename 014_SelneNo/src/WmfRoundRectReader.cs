/*
 * Reads and writes a WMF round-rectangle record as Height, then Width, each as a 16-bit value,
 * followed by the bounding rectangle. Both methods use this same field order.
 */
using System;

internal sealed class WmfRoundRectReader : WmfRecordHandler2
{
	public override void ReadObject(SelneNo.FileFormats.Wmf.Objects.WmfObject ofObj, WmfReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
	{
		// Any other object type raises ArgumentException, with a message that joins this handler's
		// name and the received type's name.
		if (!(ofObj is SelneNo.FileFormats.Wmf.Objects.WmfRoundRect wmfRoundRect))
		{
			throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + ofObj.GetType().Name);
		}
		wmfRoundRect.Height = reader.ReadInt16();
		wmfRoundRect.Width = reader.ReadInt16();
		wmfRoundRect.Rectangle = reader.ReadBoundsFromEdges();
	}

	public override void WriteObject(SelneNo.FileFormats.Wmf.Objects.WmfObject pObj, BinaryStreamWriter writer)
	{
		if (!(pObj is SelneNo.FileFormats.Wmf.Objects.WmfRoundRect wmfRoundRect))
		{
			throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + pObj.GetType().Name);
		}
		writer.WriteShort(wmfRoundRect.Height);
		writer.WriteShort(wmfRoundRect.Width);
		writer.WriteRectangleSwapped(wmfRoundRect.Rectangle);
	}
}
