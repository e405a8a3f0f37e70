/*
 * Casts the record to GlyphRange and offsets the context's window, using the end glyph as x and
 * the start glyph as y.
 */
#nullable disable
internal sealed class SizeRecordWriter : EntityReaderBase
{
	internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		GlyphRange range = (GlyphRange)record;
		context.OffsetWindow(new IntPoint((int)range.GetEndGlyph(), (int)range.GetStartGlyph()));
	}
}
