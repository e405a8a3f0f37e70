/*
 * Loads a drawing from bytes or a stream, detects its metafile kind, then reads the matching
 * header and the record list in one pass. Later queries branch on the detected kind: WMF kinds
 * take bounds and DPI from the placeable header or from a lazy render pass, while enhanced kinds
 * use the page metrics. Records are kept in order for index-based access.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;

internal sealed class RenderInput
{
	public RenderInput(Stream s, bool needContent)
	{
		this.needContent = needContent;
		this.records = new ArrayList();
		// The buffer is sized from Length and Position, so the stream must support both; reading
		// starts at the stream's current position.
		byte[] array = new byte[(int)(s.Length - s.Position)];
		// The read may return fewer bytes than requested; the resize trims the buffer to what was
		// actually read.
		int total = StreamHelpers.ReadInto(s, array);
		Array.Resize(ref array, total);
		this.Parse(array);
	}

	public RenderInput(byte[] drawing, bool needContent)
	{
		this.needContent = needContent;
		this.records = new ArrayList();
		this.Parse(drawing);
	}

	internal bool HasPlaceableHeader()
	{
		return this.kind == MetafileKind.PlaceableWmf;
	}

	internal bool IsEmf()
	{
		return this.kind == MetafileKind.Emf;
	}

	internal bool IsEnhancedFormat()
	{
		return this.IsEmf() || this.IsEmfPlusOrDual();
	}

	internal bool IsEmfPlus()
	{
		return this.kind == MetafileKind.EmfPlus;
	}

	internal bool IsEmfDual()
	{
		return this.kind == MetafileKind.EmfPlusDual;
	}

	internal bool IsEmfPlusOrDual()
	{
		return this.IsEmfPlus() || this.IsEmfDual();
	}

	internal float GetLogicalWidth()
	{
		MetafileKind drawingType = this.kind;
		// For WMF kinds this returns a DPI (from the placeable header, else 96), not a size;
		// GetPhysicalSize uses it as the conversion DPI.
		if (drawingType == MetafileKind.Wmf || drawingType == MetafileKind.PlaceableWmf)
		{
			return this.GetDpi();
		}
		return this.pageMetrics.GetWidthInches();
	}

	internal float GetLogicalHeight()
	{
		MetafileKind drawingType = this.kind;
		if (drawingType == MetafileKind.Wmf || drawingType == MetafileKind.PlaceableWmf)
		{
			return this.GetDpi();
		}
		return this.pageMetrics.GetHeightInches();
	}

	public SizeF GetSize()
	{
		RectangleF rectangleF = this.GetBounds();
		return rectangleF.Size;
	}

	public PointF GetLocation()
	{
		RectangleF rectangleF = this.GetBounds();
		return rectangleF.Location;
	}

	public RectangleF GetBounds()
	{
		switch (this.kind)
		{
		case MetafileKind.Wmf:
			return this.ComputeBounds();
		case MetafileKind.PlaceableWmf:
			// A placeable header without bounds falls back to a fixed rectangle, not to a render
			// pass.
			if (this.placeableHeader.HasBounds())
			{
				return new RectangleF((float)this.placeableHeader.GetBounds().X, (float)this.placeableHeader.GetBounds().Y, (float)this.placeableHeader.GetBounds().Width, (float)this.placeableHeader.GetBounds().Height);
			}
			return FallbackBounds.GetRectangle();
		case MetafileKind.Emf:
		case MetafileKind.EmfPlusDual:
		case MetafileKind.EmfPlus:
			return this.pageMetrics.GetBoundsF();
		}
		// Parse already rejects Unknown, so only a kind outside the listed cases reaches this
		// throw.
		throw ErrorFactory.Create(ErrorKind.InvalidData, "Invalid drawing type");
	}

	public SizeF GetPhysicalSize()
	{
		SizeF size = this.GetSize();
		return new SizeF((float)UnitConverter2.PixelsToPointsAtDpi((double)size.Width, (double)this.GetLogicalWidth()), (float)UnitConverter2.PixelsToPointsAtDpi((double)size.Height, (double)this.GetLogicalHeight()));
	}

	internal int GetRecordCount()
	{
		return this.records.Count;
	}

	internal int GetObjectCount()
	{
		// Enhanced formats never read the WMF header, which would be null here, so they report
		// zero.
		if (this.IsEnhancedFormat())
		{
			return 0;
		}
		return this.header.GetSize();
	}

	private static MetafileKind DetectKind(byte[] drawing)
	{
		// The compressed check runs first; a drawing matching it is treated as plain WMF even if
		// it would also pass the placeable test.
		if (ImageUtilities.IsCompressedMetafileHeader(drawing))
		{
			return MetafileKind.Wmf;
		}
		if (ImageUtilities.IsPlaceableMetafile(drawing))
		{
			return MetafileKind.PlaceableWmf;
		}
		return ImageUtilities.GetEmfKind(drawing);
	}

	private void Parse(byte[] drawing)
	{
		// The kind must be set before ReadHeader and ReadRecords because both branch on it.
		this.kind = RenderInput.DetectKind(drawing);
		if (this.kind == MetafileKind.Unknown)
		{
			throw new ArgumentException("Unknown drawing or picture type", "drawing");
		}
		using (MemoryStream memoryStream = new MemoryStream(drawing))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				this.ReadHeader(binaryReader);
				this.ReadRecords(binaryReader);
			}
		}
	}

	private void ReadHeader(BinaryReader br)
	{
		if (this.IsEnhancedFormat())
		{
			this.pageMetrics = new PageMetrics();
			this.pageMetrics.Load(br);
			return;
		}
		// In placeable files the placeable header precedes the standard header, so it must be read
		// first.
		if (this.HasPlaceableHeader())
		{
			this.placeableHeader = new PlaceableHeader();
			this.placeableHeader.Load(br);
		}
		this.header = new Header5();
		this.header.ReadFrom(br);
	}

	private void ReadRecords(BinaryReader br)
	{
		// Reading stops at the end of the data or at an end record; the end record itself is not
		// stored.
		while (br.BaseStream.Position < br.BaseStream.Length)
		{
			MetaRecord record = new MetaRecord();
			switch (this.kind)
			{
			case MetafileKind.Wmf:
			case MetafileKind.PlaceableWmf:
				record.ReadWmf(br);
				break;
			case MetafileKind.Emf:
			case MetafileKind.EmfPlus:
				record.ReadEmf(br);
				// When content is not needed, content records of EMF and EMF+ files are dropped;
				// the continue also skips the end-record test for them. Dual files keep every
				// record.
				if (record.IsContentRecord() && !this.needContent)
				{
					continue;
				}
				break;
			case MetafileKind.EmfPlusDual:
				record.ReadEmf(br);
				break;
			default:
				throw ErrorFactory.Create(ErrorKind.InvalidData, "Unknown OfficeArt drawing type");
			}
			if (record.IsEndRecord() || record.GetRecordType() == RecordType.End)
			{
				break;
			}
			this.records.Add(record);
		}
	}

	internal MetaRecord GetRecord(int atomIndex)
	{
		return (MetaRecord)this.records[atomIndex];
	}

	private float GetDpi()
	{
		if (this.HasPlaceableHeader())
		{
			return this.placeableHeader.GetDpi();
		}
		return 96f;
	}

	private RectangleF ComputeBounds()
	{
		// The bounds come from running a full render once and are cached; an empty result is not
		// cached, so such drawings render again on each call.
		if (this.bounds.IsEmpty)
		{
			ImageStream stream = new ImageStream(this);
			Renderer renderer = new Renderer(stream);
			new ByteEncoder(stream, renderer).Run();
			this.bounds = renderer.GetContext().GetBounds();
		}
		return this.bounds;
	}

	internal MetafileKind GetFormat()
	{
		return this.kind;
	}

	internal bool GetSkipInvalid()
	{
		return this.needContent;
	}

	private MetafileKind kind;

	private Header5 header;

	private PlaceableHeader placeableHeader;

	private PageMetrics pageMetrics;

	private readonly ArrayList records;

	/// <summary>
	/// Cache for ComputeBounds; empty means not yet computed.
	/// </summary>
	private RectangleF bounds;

	private bool needContent;
}
