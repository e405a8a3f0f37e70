/*
 * Serializes a LayoutRecord2 in a fixed field order: header, layout, parent bounds, style, flags,
 * child sections, extension and footer.
 */
using System.IO;
using ZenviNor.FileFormats.CgmCalibrator;

internal sealed class FillEntityWriter : BinaryWritableBase
{
	internal override void WriteTo(KindedBase drawingEntry, BinaryWriter bw)
	{
		LayoutRecord2 record = (LayoutRecord2)drawingEntry;
		bw.Write((uint)record.GetHeader());
		bw.Write((uint)record.GetLayout());
		new BoundsWriter2().WriteTo(record.GetParent(), bw);
		new DanWriter().WriteTo(record.GetStyle(), bw);
		bw.Write(record.GetFlags());
		ArrayWriters2.WriteSections(record.GetChildren(), bw);
		// The BrushDataPath bit in the header chooses whether the extension is written
		// length-prefixed or as a blob. The footer writer also receives the header.
		if ((record.GetHeader() & BrushDataFlags.BrushDataPath) == BrushDataFlags.BrushDataPath)
		{
			new LengthPrefixedSerializer().WriteTo(record.GetExtension(), bw);
		}
		else
		{
			new BlobSerializer().WriteTo(record.GetExtension(), bw);
		}
		new BrushDataWriter2(record.GetHeader()).WriteTo(record.GetFooter(), bw);
	}
}
