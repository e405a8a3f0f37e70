/*
 * Reads a WMF or EMF-family metafile from a stream. The constructor detects the format and at once
 * parses the headers, recording where record data begins. Size, bounds and resolution queries then
 * use the header that fits the detected kind: EMF kinds use the metafile header and placeable WMF
 * its placeable header. Plain WMF computes bounds by playing its records through a path renderer
 * and caching the result. The default page size is static and shared by all instances.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class DrawingFileReader {
	readonly Stream stream;
	readonly MetafileKind kind;
	TableHeader2 tableHeader;
	WmfPlaceableHeader placeableHeader;
	MetafileHeader metafileHeader;
	int dataOffset;

	public DrawingFileReader(byte[] data) : this(new MemoryStream(data)) { }

	public DrawingFileReader(Stream stream) {
		this.stream = stream;
		kind = ImageFormatDetector.GetMetafileKind(stream);

		ReadHeaders();
	}

	public static readonly RectangleF DefaultBounds = new RectangleF(0, 0, 1280, 1024);
	static SizeF defaultPageSize = new SizeF(1280, 1024);
	RectangleF cachedBounds = RectangleF.Empty;

	/// <summary>
	/// Always reads from the start of the stream. EMF kinds read one metafile header, while WMF
	/// kinds read an optional placeable header followed by the table header, so the position
	/// afterwards is where records begin.
	/// </summary>
	void ReadHeaders() {
		stream.Position = 0;

		var reader = new BinaryReader(stream);

		if (HasModernHeader()) {
			metafileHeader = new MetafileHeader();
			metafileHeader.ReadHeader(reader);
		}
		else {
			if (IsKindTwo()) {
				placeableHeader = new WmfPlaceableHeader();
				placeableHeader.Read(reader);
			}

			tableHeader = new TableHeader2();
			tableHeader.Read(reader);
		}

		dataOffset = (int)stream.Position;
	}

	internal Stream GetStream() {
		return stream;
	}

	internal int GetDataOffset() {
		return dataOffset;
	}

	internal MetafileKind GetFormatKind() {
		return kind;
	}

	internal bool IsKindTwo() {
		return kind == MetafileKind.PlaceableWmf;
	}

	internal bool IsKindThree() {
		return kind == MetafileKind.Emf;
	}

	internal bool IsKindFive() {
		return kind == MetafileKind.EmfPlus;
	}

	internal bool IsKindFour() {
		return kind == MetafileKind.EmfPlusDual;
	}

	internal bool IsExtendedKind() {
		return IsKindFive() || IsKindFour();
	}

	internal bool HasModernHeader() {
		return IsKindThree() || IsExtendedKind();
	}

	internal float GetHorizontalDpi() {
		switch (kind) {
			case MetafileKind.Wmf:
			case MetafileKind.PlaceableWmf:
				return GetDpi();
			case MetafileKind.Emf:
			case MetafileKind.EmfPlusDual:
			case MetafileKind.EmfPlus:
				return metafileHeader.GetWidthMillimeters();
			default:
				throw new InvalidOperationException(StringTable.GetString(1522542158));
		}
	}

	internal float GetVerticalDpi() {
		switch (kind) {
			case MetafileKind.Wmf:
			case MetafileKind.PlaceableWmf:
				return GetDpi();
			case MetafileKind.Emf:
			case MetafileKind.EmfPlusDual:
			case MetafileKind.EmfPlus:
				return metafileHeader.GetHeightMillimeters();
			default:
				throw new InvalidOperationException(StringTable.GetString(1522542158));
		}
	}

	public RectangleF GetBounds() {
		switch (kind) {
			case MetafileKind.Wmf:
				return ComputeBounds();
			case MetafileKind.PlaceableWmf: {
				// A placeable header without area falls back to the fixed 1280 by 1024 default
				// bounds.
				return placeableHeader.HasArea() ? placeableHeader.GetBounds() : DefaultBounds;
			}
			case MetafileKind.Emf:
			case MetafileKind.EmfPlusDual:
			case MetafileKind.EmfPlus:
				return metafileHeader.GetScaledExtent();
			default:
				throw new InvalidOperationException(StringTable.GetString(1522542158));
		}
	}

	public SizeF GetSize() {
		return GetBounds().Size;
	}

	public SizeF GetScaledSize() {
		return new SizeF(
			(float)UnitConverter2.PixelsToPointsAtDpi(GetSize().Width, GetHorizontalDpi()),
			(float)UnitConverter2.PixelsToPointsAtDpi(GetSize().Height, GetVerticalDpi()));
	}

	/// <summary>
	/// Only WMF kinds read a table header, so EMF kinds report zero.
	/// </summary>
	internal int GetPayloadSize() {
		if (HasModernHeader()) {
			return 0;
		}

		return tableHeader.GetEntryCount();
	}

	public static SizeF GetDefaultPageSize() {
		return defaultPageSize;
	}

	public static void SetDefaultPageSize(SizeF size) {
		defaultPageSize = size;
	}

	/// <summary>
	/// Placeable WMF takes its resolution from the header; plain WMF assumes 96.
	/// </summary>
	float GetDpi() {
		if (IsKindTwo()) {
			return placeableHeader.GetInch();
		}

		return 96;
	}

	RectangleF ComputeBounds() {
		// An empty rectangle marks bounds not yet computed, so playback runs once unless the
		// computed bounds are themselves empty.
		if (cachedBounds.IsEmpty) {
			var player = new EmfPlusRecordPlayer();
			var renderer = new PathRenderer(player);
			player.Begin(this, renderer, new FlagHolder());

			cachedBounds = renderer.GetBounds();
		}

		return cachedBounds;
	}

	/// <summary>
	/// EMF kinds return null; WMF kinds play their records through a ThumbnailDataReader and return
	/// its ThumbnailData result.
	/// </summary>
	public byte[] ExportBytes() {
		if (HasModernHeader()) {
			return null;
		}

		var reader = new ThumbnailDataReader();
		reader.Begin(this, null, new FlagHolder());
		return reader.ThumbnailData();
	}
}
