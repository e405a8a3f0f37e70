/*
 * Writes a ContextHolder11 record's context as an entry array, returning true unless an exception
 * escapes.
 */
using System.IO;

internal sealed class CompressedImageWriter2 : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 a, Stream b)
	{
		ContextHolder11 m = (ContextHolder11)a;
		BinaryWriter a2 = new BinaryWriter(b);
		new EntryArrayWriter().WriteTo(a2, m.GetContext());
		return true;
	}
}
