/*
 * Reads an ExtTextOut record from a stream into a WmfExtTextOut object and writes one back in the
 * same field order. The order is point, length, options, then the rectangle when the opaque or
 * clipped flag is set, then the ANSI text with its extra byte. A Dx array follows only when it
 * fits in the record's remaining bytes on reading, or when it is non-null on writing. Both
 * directions throw ArgumentException for any other object type.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class ExtTextOutRecordHandler2 : WmfRecordHandler
{
	public override void ProcessRecord(WmfObject target, BinaryStreamReader dataBuffer, WmfRecord record)
	{
		WmfExtTextOut target2 = target as WmfExtTextOut;
		if (target2 == null)
		{
			throw new System.ArgumentException(this.GetType().Name + StringTable.GetString(1522765660) + target.GetType().Name);
		}
		target2.Point = dataBuffer.ReadPointYX();
		target2.StringLength = dataBuffer.ReadInt16();
		target2.FwOpts = dataBuffer.ReadUInt16();
		// The rectangle is present only when ETO_OPAQUE or ETO_CLIPPED is set, and writing uses
		// the same test so the layout matches.
		if (HasRectangle(target2))
		{
			target2.Rectangle = new Rectangle(dataBuffer.ReadUInt16(), dataBuffer.ReadUInt16(), dataBuffer.ReadUInt16(), dataBuffer.ReadUInt16());
		}
		byte b;
		// The text is read from StringLength bytes; the extra byte returned alongside it is kept
		// so it can be written back.
		target2.Text = dataBuffer.ReadAnsiString(target2.StringLength, out b);
		target2.ExtendedByte = b;
		if (HasDxArray(dataBuffer, record, target2))
		{
			target2.Dx = dataBuffer.ReadInt16Array(target2.StringLength);
		}
	}

	public override void SelectObjectHandle(WmfObject source, WmfWriter dataBuffer)
	{
		WmfExtTextOut wmfExtTextOut = source as WmfExtTextOut;
		if (wmfExtTextOut == null)
		{
			throw new System.ArgumentException(this.GetType().Name + StringTable.GetString(1522765691) + source.GetType().Name);
		}
		dataBuffer.WritePoint(wmfExtTextOut.Point);
		// The length written is taken from Text.Length, not from the stored StringLength.
		dataBuffer.WriteInt16((short)wmfExtTextOut.Text.Length);
		dataBuffer.WriteWord(wmfExtTextOut.FwOpts);
		if (HasRectangle(wmfExtTextOut))
		{
			dataBuffer.WriteWord(wmfExtTextOut.Rectangle.X);
			dataBuffer.WriteWord(wmfExtTextOut.Rectangle.Y);
			dataBuffer.WriteWord(wmfExtTextOut.Rectangle.Width);
			dataBuffer.WriteWord(wmfExtTextOut.Rectangle.Height);
		}
		dataBuffer.WriteAnsiString(wmfExtTextOut.Text, wmfExtTextOut.ExtendedByte);
		if (wmfExtTextOut.Dx != null)
		{
			dataBuffer.WriteInt16Array(wmfExtTextOut.Dx);
		}
	}

	private static bool HasRectangle(WmfExtTextOut target)
	{
		EmfExtTextOutOptions emfExtTextOutOptions = (EmfExtTextOutOptions)target.FwOpts;
		return (emfExtTextOutOptions & EmfExtTextOutOptions.ETO_OPAQUE) == EmfExtTextOutOptions.ETO_OPAQUE || (emfExtTextOutOptions & EmfExtTextOutOptions.ETO_CLIPPED) == EmfExtTextOutOptions.ETO_CLIPPED;
	}

	private static bool HasDxArray(BinaryStreamReader dataBuffer, WmfRecord record, WmfExtTextOut target)
	{
		long num = RecordSizeHelper.GetRecordByteSize(record);
		// Remaining bytes are record start plus record size minus the current position. A 40-byte
		// record at offset 100 read up to 130 leaves 10, enough for a Dx array only when
		// StringLength is 5 or less.
		long num2 = dataBuffer.GetOffset() + num - dataBuffer.GetPosition();
		return GetDxArraySize(target) <= num2;
	}

	/// <summary>
	/// Each Dx entry is a 16-bit value, so the array takes two bytes per character.
	/// </summary>
	private static int GetDxArraySize(WmfExtTextOut target)
	{
		return target.StringLength * 2;
	}
}
