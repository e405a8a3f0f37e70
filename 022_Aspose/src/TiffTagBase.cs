/*
 * Base for TIFF tags that hold an array of values: Count is the array length, DataSize is the
 * total byte size, and WriteTagValueOrOffset uses DataSize to write either an offset or the values
 * themselves.
 */
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal abstract partial class TiffTagBase
	: TiffDataType
{
	protected abstract void WriteValues(TiffStreamWriter writer);

	protected TiffTagBase(ushort tagId)
		: base(tagId)
	{

	}

	#region Public Properties

	public sealed override uint Count
	{
		get
		{
			uint l = 0;
			if (this.GetValues() != null)
				l = (uint)GetValues().LongLength;
			return l;
		}
	}

	public sealed override uint DataSize
	{
		get
		{
			uint totalSize = GetElementSize() * Count;
			// Sizes up to 4 bytes are written inline and report 0, e.g. two 2-byte values give 0,
			// while three give 6.
			if (totalSize <= 4)
				totalSize = 0;
			return totalSize;
		}
	}
	#endregion

	#region Protected Methods

	/// <summary>
	/// Writes the tag's value or offset
	/// </summary>
	/// <param name="writer">Writer</param>
	/// <param name="offset">Current stream position</param>
	protected sealed override void WriteTagValueOrOffset(TiffStreamWriter writer, long offset)
	{
		if (DataSize > 0)
		{
			writer.WriteULong((uint)offset);
			return;
		}
		// A tag with no values writes zero in place of values.
		if (GetValues() == null)
		{
			writer.WriteSlong(0);
			return;
		}
		WriteValues(writer);
	}
	#endregion
}
