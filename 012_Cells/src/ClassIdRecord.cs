/*
 * Builds a 36-byte record body of type 635 from an id and a shape's height and width.
 */
using System;

internal sealed class ClassIdRecord : RecordBase3
{
	internal ClassIdRecord(int id, DiagramShape shape)
	{
		this.typeCode = 635;
		this.bodyBytes = new byte[36];
		CellRange6 range = default(CellRange6);
		range.bhly = shape.Height();
		range.bhlz = shape.Height();
		range.bhlw = shape.Width();
		range.bhlx = shape.Width();
		// The id goes in bytes 0–3 and the bounds start at 4. The GUID fills bytes 20–35, which
		// stay zero without a ReferenceKey.
		Array.Copy(BitConverter.GetBytes(id), 0, this.bodyBytes, 0, 4);
		BinaryCodec.WriteBounds(range, this.bodyBytes, 4);
		if (shape.ReferenceKey != null)
		{
			Guid guid = new Guid(shape.ReferenceKey.Substring(1, shape.ReferenceKey.Length - 2));
			Array.Copy(guid.ToByteArray(), 0, this.bodyBytes, 20, 16);
		}
	}
}
