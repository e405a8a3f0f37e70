/*
 * Maps each WMF record type to a writer object and hands back a shared fallback for any type not
 * in the table. The static constructor fills the table once, before the first lookup, with one
 * instance per type. GetHandler then returns that same instance on every call, so any state a
 * writer keeps is shared by all callers. Nothing changes the table after construction.
 */
using System.Collections.Generic;

internal static class HandlerRegistry8
{
	private static Dictionary<WmfRecordType, EntityWriter4> handlers;

	/// <summary>
	/// Returned for every record type without an entry, so GetHandler never returns null.
	/// </summary>
	private static SeekBoundReader fallbackHandler;

	/// <summary>
	/// Dictionary.Add throws on a repeated key. Listing a record type twice would make the type
	/// initializer fail, and every later use of HandlerRegistry8 would throw
	/// TypeInitializationException. Each of the seventy types appears once.
	/// </summary>
	static HandlerRegistry8()
	{
		handlers = new Dictionary<WmfRecordType, EntityWriter4>();
		fallbackHandler = new SeekBoundReader();
		// Bitmap transfer records.
		handlers.Add(WmfRecordType.BitBlt, new StreamRecordWriter());
		handlers.Add(WmfRecordType.DibBitBlt, new RecordWriter10());
		handlers.Add(WmfRecordType.DibStretchBlt, new RecordWriter29());
		handlers.Add(WmfRecordType.SetDibToDev, new HeaderWriter12());
		handlers.Add(WmfRecordType.StretchBlt, new ResourceWriter());
		handlers.Add(WmfRecordType.StretchDib, new HeaderWriter());
		// End-of-file marker.
		handlers.Add(WmfRecordType.Eof, new NoOpWriter());
		// Drawing records, from Arc through TextOut.
		handlers.Add(WmfRecordType.Arc, new EightFieldWriter());
		handlers.Add(WmfRecordType.Chord, new RecordWriter31());
		handlers.Add(WmfRecordType.Ellipse, new StreamWriterAdapter());
		handlers.Add(WmfRecordType.ExtFloodFill, new HeaderWriter4());
		handlers.Add(WmfRecordType.ExtTextOut, new HeaderedDataWriter());
		handlers.Add(WmfRecordType.FillRegion, new SizeWriter4());
		handlers.Add(WmfRecordType.FloodFill, new BinaryRecordWriter6());
		handlers.Add(WmfRecordType.FrameRegion, new RecordWriter8());
		handlers.Add(WmfRecordType.InvertRegion, new PayloadWriter3());
		handlers.Add(WmfRecordType.LineTo, new ImageDataSerializer());
		handlers.Add(WmfRecordType.PaintRegion, new CadDictionaryWriter());
		handlers.Add(WmfRecordType.PatBlt, new DopWriter());
		handlers.Add(WmfRecordType.Pie, new BinaryWriterA());
		handlers.Add(WmfRecordType.Polyline, new PaletteWriter());
		handlers.Add(WmfRecordType.Polygon, new MeshDataWriter());
		handlers.Add(WmfRecordType.PolyPolygon, new DocumentSerializer2());
		handlers.Add(WmfRecordType.Rectangle, new BoundsWriter());
		handlers.Add(WmfRecordType.RoundRect, new BinaryWriterSerializer());
		handlers.Add(WmfRecordType.SetPixel, new MetaRecordWriter());
		handlers.Add(WmfRecordType.TextOut, new PayloadWriter4());
		// Object records, which create, delete and select brushes, fonts, palettes, pens and
		// regions.
		handlers.Add(WmfRecordType.CreateBrushIndirect, new ChunkWriter());
		handlers.Add(WmfRecordType.CreateFontIndirect, new BinaryRecordWriter3());
		handlers.Add(WmfRecordType.CreatePalette, new BinaryPayloadWriter2());
		handlers.Add(WmfRecordType.CreatePatternBrush, new abzz());
		handlers.Add(WmfRecordType.CreatePenIndirect, new BinaryWriterB());
		handlers.Add(WmfRecordType.CreateRegion, new CompressedImageWriter2());
		handlers.Add(WmfRecordType.DeleteObject, new PayloadWriter7());
		handlers.Add(WmfRecordType.DibCreatePatternBrush, new PackageWriter());
		handlers.Add(WmfRecordType.SelectClipRegion, new PayloadWriter5());
		handlers.Add(WmfRecordType.SelectObject, new DejStreamWriter());
		handlers.Add(WmfRecordType.SelectPalette, new ScalarWriter());
		// State records that change palettes, clipping, origins, extents, modes, colours and text
		// settings.
		handlers.Add(WmfRecordType.AnimatePalette, new ContentWriter());
		handlers.Add(WmfRecordType.ExcludeClipRect, new BoundsRecordWriter2());
		handlers.Add(WmfRecordType.IntersectClipRect, new BinaryRecordWriter5());
		handlers.Add(WmfRecordType.MoveTo, new VersionInfoSerializer());
		handlers.Add(WmfRecordType.OffsetClipRgn, new EosSerializer());
		handlers.Add(WmfRecordType.OffsetViewportOrg, new PairWriter());
		handlers.Add(WmfRecordType.OffsetWindowOrg, new kje());
		handlers.Add(WmfRecordType.RealizePalette, new PassThroughFilter2());
		handlers.Add(WmfRecordType.ResizePalette, new TagWriter());
		handlers.Add(WmfRecordType.RestoreDc, new ValueWriter());
		handlers.Add(WmfRecordType.SaveDc, new AlwaysValidStreamCheck());
		handlers.Add(WmfRecordType.ScaleViewportExt, new HeaderFieldsWriter());
		handlers.Add(WmfRecordType.ScaleWindowExt, new CollectionWriter3());
		handlers.Add(WmfRecordType.SetBkColor, new ModelWriter2());
		handlers.Add(WmfRecordType.SetBkMode, new ExtendedPayloadWriter());
		handlers.Add(WmfRecordType.SetLayout, new BinaryWriterC());
		handlers.Add(WmfRecordType.SetMapMode, new UShortRecordWriter());
		handlers.Add(WmfRecordType.SetMapperFlags, new BinaryIdWriter());
		handlers.Add(WmfRecordType.SetPalEntries, new CadDataStreamWriter());
		handlers.Add(WmfRecordType.SetPolyFillMode, new ImageHeaderWriter());
		handlers.Add(WmfRecordType.SetRelabs, new ByteArrayWriter());
		handlers.Add(WmfRecordType.SetRop2, new HeaderWriter3());
		handlers.Add(WmfRecordType.SetStretchBltMode, new VersionedWriter());
		handlers.Add(WmfRecordType.SetTextAlign, new ypb());
		handlers.Add(WmfRecordType.SetTextCharExtra, new ValueWriter3());
		handlers.Add(WmfRecordType.SetTextColor, new ArrayPayloadWriter2());
		handlers.Add(WmfRecordType.SetTextJustification, new PairRecordWriter4());
		handlers.Add(WmfRecordType.SetViewportExt, new BinaryPairWriter());
		handlers.Add(WmfRecordType.SetViewportOrg, new HeaderWriter9());
		handlers.Add(WmfRecordType.SetWindowExt, new HeaderSerializer2());
		handlers.Add(WmfRecordType.SetWindowOrg, new SizeWriter3());
		handlers.Add(WmfRecordType.Escape, new kjg());
	}

	/// <summary>
	/// Looks up recordType in the table and falls back to fallbackHandler when it is absent, so a
	/// type missing from the table gets the SeekBoundReader instance. Checking ContainsKey before
	/// indexing keeps the indexer from throwing KeyNotFoundException.
	/// </summary>
	internal static EntityWriter4 GetHandler(WmfRecordType recordType)
	{
		EntityWriter4 handler = fallbackHandler;
		if (handlers.ContainsKey(recordType))
		{
			handler = handlers[recordType];
		}
		return handler;
	}
}
