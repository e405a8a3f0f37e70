/*
 * Gives a document node its geometry from a bounds quad that RenderBoundsProvider computes on
 * first use and dataBuffer caches. CreateMetadata picks Standard or Extended mode from the body
 * header, and that mode decides which rectangle of the quad the position and size getters read.
 * ReadPayloadChunks rebuilds embedded EmfDocuments from BitmapHeaderData records.
 * RecalculateOffsets rewrites each record's offset and the header total from the records' flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class GlbNode : DocumentFile
{
	private ObjectHeaderData2 header;

	private BinaryHeader body;

	private WtzQuad dataBuffer;

	public ObjectHeaderData2 GetHeader()
	{
		return header;
	}

	public void SetHeader(ObjectHeaderData2 value)
	{
		header = value;
	}

	public BinaryHeader GetBody()
	{
		return body;
	}

	public void SetBody(BinaryHeader value)
	{
		body = value;
	}

	/// <summary>
	/// Extended only when a body exists, its header's left differs from its right, and its top
	/// differs from its bottom; if left equals right, the result is Standard and top and bottom are
	/// not checked.
	/// </summary>
	[SpecialName]
	public override ColorMode8 CreateMetadata()
	{
		if (GetBody() == null)
		{
			return ColorMode8.Standard;
		}
		short left = GetBody().GetHeader().GetLeft();
		if (left == GetBody().GetHeader().GetRight())
		{
			return ColorMode8.Standard;
		}
		if (GetBody().GetHeader().GetTop() != GetBody().GetHeader().GetBottom())
		{
			return ColorMode8.Extended;
		}
		return ColorMode8.Standard;
	}

	[SpecialName]
	public override IntRectangle GetFrame()
	{
		EnsureDataBuffer();
		return dataBuffer.GetFourth();
	}

	[SpecialName]
	public override int GetX()
	{
		EnsureDataBuffer();
		// Extended mode reads the quad's second rectangle and Standard reads its fourth; GetY,
		// GetWidth and GetHeight follow the same rule.
		if (CreateMetadata() == ColorMode8.Extended)
		{
			return dataBuffer.GetSecond().GetX();
		}
		return dataBuffer.GetFourth().GetX();
	}

	/// <summary>
	/// The quad is computed once and then reused; SetDataBuffer(null) makes the next getter compute
	/// it again.
	/// </summary>
	private void EnsureDataBuffer()
	{
		if (dataBuffer == null)
		{
			dataBuffer = new RenderBoundsProvider(this, RenderSettings10.GetInstance()).GetBounds();
		}
	}

	[SpecialName]
	public override int GetY()
	{
		EnsureDataBuffer();
		if (CreateMetadata() == ColorMode8.Extended)
		{
			return dataBuffer.GetSecond().GetY();
		}
		return dataBuffer.GetFourth().GetY();
	}

	/// <summary>
	/// Unlike GetWidth, this always reads the fourth rectangle whatever the mode; GetMaxBound does
	/// the same with the height.
	/// </summary>
	internal float GetMinBound()
	{
		EnsureDataBuffer();
		return dataBuffer.GetFourth().GetWidth();
	}

	[SpecialName]
	public override int GetWidth()
	{
		EnsureDataBuffer();
		if (CreateMetadata() == ColorMode8.Extended)
		{
			return dataBuffer.GetSecond().GetWidth();
		}
		return dataBuffer.GetFourth().GetWidth();
	}

	internal float GetMaxBound()
	{
		EnsureDataBuffer();
		return dataBuffer.GetFourth().GetHeight();
	}

	[SpecialName]
	public override int GetHeight()
	{
		EnsureDataBuffer();
		if (CreateMetadata() == ColorMode8.Extended)
		{
			return dataBuffer.GetSecond().GetHeight();
		}
		return dataBuffer.GetFourth().GetHeight();
	}

	[SpecialName]
	public override float GetAngle()
	{
		// Extended mode implies a body exists, so GetBody() below is non-null; a tag of zero or
		// less falls back to 72, the same as in GetOpacity.
		if (CreateMetadata() != ColorMode8.Extended)
		{
			return 72f;
		}
		if (GetBody().GetTag() <= 0)
		{
			return 72f;
		}
		return GetBody().GetTag();
	}

	[SpecialName]
	public override float GetOpacity()
	{
		if (CreateMetadata() != ColorMode8.Extended)
		{
			return 72f;
		}
		if (GetBody().GetTag() <= 0)
		{
			return 72f;
		}
		return GetBody().GetTag();
	}

	public override Canvas3 GetMatrix()
	{
		throw new NotSupportedException(ResourceStrings2.GetString(-922804347));
	}

	public override void LoadStream(Stream stream)
	{
		EmbeddedImageWriter writer = new EmbeddedImageWriter(stream);
		writer.Save(this);
	}

	public override RasterImage3 GetDocument()
	{
		return new MetafileRenderer(this, RenderSettings10.GetInstance()).Render();
	}

	internal EmfDocument[] ReadPayloadChunks()
	{
		MemoryStream pending = null;
		long pendingSize = 0L;
		byte[] rawData = null;
		int rawOffset = 0;
		List<EmfDocument> list = new List<EmfDocument>();
		foreach (ShapeRecord5 item in GetState())
		{
			if (item is BitmapHeaderData)
			{
				BitmapHeaderData bitmap = item as BitmapHeaderData;
				if (!bitmap.GetUseRawData())
				{
					// The first pixel-data chunk of a sequence sets the expected total from
					// GetImportantColors, and chunks are appended until that total is reached
					// exactly: a total of 100 met by chunks of 60 and 40 gives one document, and
					// the next chunk starts a new sequence.
					if (pending == null)
					{
						pending = new MemoryStream();
						pendingSize = (long)bitmap.GetImportantColors();
					}
					byte[] pixelData = bitmap.GetPixelData();
					// A negative total, or a chunk that would go past the total, stops the whole
					// read with an exception.
					if (pendingSize < 0 || pending.Length + pixelData.Length > pendingSize)
					{
						throw new InvalidDataException();
					}
					pending.Write(pixelData, 0, pixelData.Length);
					if (pending.Length == pendingSize)
					{
						EmfDocument document = (EmfDocument)Open(new MemoryStream(pending.ToArray()));
						list.Add(document);
						pendingSize = 0L;
						pending = null;
					}
				}
				else
				{
					// Raw-data chunks from all records are joined into one growing buffer and
					// opened once after the loop.
					if (rawData == null)
					{
						rawData = new byte[bitmap.GetRawData().Length];
					}
					else
					{
						Array.Resize(ref rawData, rawData.Length + bitmap.GetRawData().Length);
					}
					Array.Copy(bitmap.GetRawData(), 0, rawData, rawOffset, bitmap.GetRawData().Length);
					rawOffset += bitmap.GetRawData().Length;
				}
			}
		}
		// A pixel-data sequence that is still short of its total when the records run out produces
		// no document.
		if (rawData != null && rawData.Length != 0)
		{
			// If the joined raw buffer fails to open, it is dropped and only the pixel-data
			// documents are returned.
			try
			{
				EmfDocument rawDocument = (EmfDocument)Open(new MemoryStream(rawData));
				list.Add(rawDocument);
			}
			catch (Exception)
			{
			}
		}
		return list.ToArray();
	}

	internal WtzQuad GetDataBuffer()
	{
		EnsureDataBuffer();
		return dataBuffer;
	}

	internal void SetDataBuffer(WtzQuad value)
	{
		dataBuffer = value;
	}

	internal void RecalculateOffsets()
	{
		// The running sum starts at the header's flags value, and each record gets twice the sum
		// before its own flags are added: a header of 6 with records of 4 and 10 gives offsets 12
		// and 20 and a header count of 20.
		long offset = 0L;
		offset += GetHeader().GetFlags();
		for (int i = 0; i < GetState().Count; i++)
		{
			ShapeRecord5 record = (ShapeRecord5)GetState()[i];
			record.SetOffset((uint)(offset * 2));
			offset += record.GetFlags();
		}
		GetHeader().SetCount((uint)offset);
	}
}
