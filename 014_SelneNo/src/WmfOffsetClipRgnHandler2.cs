/*
 * Reads and writes the point of an offset-clip-region record. Read fills the object's Point from a
 * swapped point read, and Write emits the point with Y first. Both throw ArgumentException naming
 * the handler and the actual object type when given any other kind of record object.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfOffsetClipRgnHandler2 : WmfRecordHandler2
{
	public override void Read(WmfObject obj, WmfReader reader, WmfRecord rec)
	{
		if (!(obj is WmfOffsetClipRgn))
		{
			throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);
		}
		((WmfOffsetClipRgn)obj).Point = reader.ReadSwappedPoint();
	}

	public override void Write(WmfObject obj, BinaryStreamWriter imageInfo)
	{
		WmfOffsetClipRgn wmfOffsetClipRgn = obj as WmfOffsetClipRgn;
		if (wmfOffsetClipRgn == null)
		{
			throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);
		}
		imageInfo.WritePointYFirst(wmfOffsetClipRgn.Point);
	}
}
