/*
 * Extends ShapeStyleLoader for ZbdHolder objects. WriteChunk runs the base read, then reads a
 * 16-bit, a 24-bit and another 16-bit value into the payload. WriteHeader writes a 16-bit value, a
 * color and a 16-bit value taken from the payload.
 */
using System;

internal sealed class TextRunSerializer : ShapeStyleLoader
{
	/// <summary>Internal using only</summary>
	public override void WriteChunk(Element5 value, BinaryStreamReader2 drawparams, PositionedRecord matrix)
	{
		ZbdHolder time;
		if ((time = value as ZbdHolder) == null)
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + value.GetType().Name);
		// The base read must run first, because the three payload fields are read from the stream
		// position that the base fields leave behind.
		base.WriteChunk(time, drawparams, matrix);
		time.Payload().esbu((ColorValue3)drawparams.ReadInt16());
		time.Payload().esbw(drawparams.ReadInt24());
		time.Payload().esby((BrushInfo)drawparams.ReadInt16());
	}

	/// <summary>Internal using only</summary>
	public override void WriteHeader(Element5 value, BinaryRecordWriter7 buffer)
	{
		ZbdHolder time;
		if ((time = value as ZbdHolder) == null)
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + value.GetType().Name);
		buffer.WriteInt16((System.Int16)time.Payload().esbt());
		buffer.WriteColor(time.Payload().esbv());
		buffer.WriteInt16((System.Int16)time.Payload().esbx());
	}
	public TextRunSerializer()
	{}
}
