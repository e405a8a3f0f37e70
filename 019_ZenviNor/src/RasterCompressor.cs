/*
 * Assembles raster rows for one image into an in-memory bitmap file: a header followed by
 * fixed-length rows. SetRowPadding starts an image by working out scale, dimensions and bytes per
 * row, then writes the header into OutputWriter. WriteBytes passes each chunk of row data to a
 * decoder helper for its compression mode, and those helpers write into the same OutputWriter.
 * BytesWritten tracks how far the output has grown, and row counts are derived from it so writes
 * stop once Height rows exist. GetEncodedData and GetPaletteData finish the image by rebuilding
 * the header for the rows actually received and returning the bytes. Several accessors read a
 * differently named field: GetWidth returns Resolution, GetHeight returns Width and GetStride
 * returns Height.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal class RasterCompressor : IImageData
{
	protected internal IRenderOptions Device;
	protected internal float Scale;
	protected internal float Density;
	/// <summary>
	/// Length of one output row in bytes, set by ComputeBytesPerRow; every row write uses this
	/// length.
	/// </summary>
	protected internal int BytesPerRow;
	/// <summary>
	/// Set when SetRowPadding derived Width itself, so NormaliseHeaders may recompute Width from
	/// MaxSamples.
	/// </summary>
	protected internal bool AutoWidth;

	/// <summary>
	/// Largest sample count reported through SetSamples since the last SetRowPadding.
	/// </summary>
	protected internal int MaxSamples;

	protected internal CompressionMode2 Compression;

	/// <summary>
	/// Running byte count of OutputWriter, header included; rows written equal (BytesWritten -
	/// Header.GetDataOffset()) / row length.
	/// </summary>
	protected internal int BytesWritten;
	protected internal int RowLimit;
	/// <summary>
	/// When zero, SetStride uses the device page offset instead.
	/// </summary>
	protected internal Offset2D PageAreaValue;

	/// <summary>
	/// Current row contents; DUPLICATE_ROW and the single-row path rewrite it as is.
	/// </summary>
	protected internal byte[] RowBuffer;

	/// <summary>
	/// Holds the horizontal offset built by ApplyPageOffsets, which GetDataLength reports.
	/// </summary>
	protected internal int HeaderBytes;

	protected internal byte[] EncodedData;

	internal BinaryWriterBase OutputWriter;
	protected internal BlockMode Mode;

	internal BitmapHeader3 Header;
	internal ShadingState Settings;
	/// <summary>
	/// Per-component rows queued by AddRow until FlushRowBuffers writes them.
	/// </summary>
	private List<RowEncoder.EncodedRow> rowBuffers;

	public RasterCompressor(IRenderOptions device)
	{
		// Field initializers run before this body, so Resolution is already 75 when Initialise
		// derives Scale; Device is not needed there and is assigned afterwards.
		Initialise();
		Device = device;
	}

	private void Initialise() { Scale = LayoutMath.PointsPerCount(Resolution); Compression = CompressionMode2.UNENCODED; Settings = new ShadingState(1); rowBuffers = new List<RowEncoder.EncodedRow>(); }
	[System.Runtime.CompilerServices.SpecialName]
	public virtual IRenderOptions GetDevice() { return Device; }
	protected internal int Resolution = 75;
	public virtual void SetDevice(IRenderOptions device) { Device = device; }

	[System.Runtime.CompilerServices.SpecialName]
	public virtual int GetWidth() { return Resolution; }
	[System.Runtime.CompilerServices.SpecialName]
	public virtual void SetWidth(int resolution) { Resolution = resolution; Scale = LayoutMath.PointsPerCount(resolution); }

	protected internal int Width = -1;

	[System.Runtime.CompilerServices.SpecialName]
	public virtual int GetHeight() { return Width; }
	[System.Runtime.CompilerServices.SpecialName]
	public virtual void SetHeight(int width)
	{
		Width = width;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual int GetBytesPerRow() { return BytesPerRow; }

	protected internal int Height = -1;

	[System.Runtime.CompilerServices.SpecialName]
	public virtual int GetStride() { return Height; }

	[System.Runtime.CompilerServices.SpecialName]
	public virtual void SetStride(int height)
	{
		Height = height;
		Offset2D offset = PageAreaValue;
		if (offset.IsZero()) offset = Device.GetPageOffset();

		// Limits the rows to what fits below the offset, e.g. Scale 1, page height 800, offset Y
		// 100: a request of 900 becomes 700.
		if (height * Scale > Device.GetEffect().GetPageHeight() - offset.GetY())
			Height = (int)((Device.GetEffect().GetPageHeight() - offset.GetY()) / Scale);
	}

	protected internal float DpiX = -1;

	[System.Runtime.CompilerServices.SpecialName]
	public virtual float GetDpiX() { return DpiX; }
	[System.Runtime.CompilerServices.SpecialName]
	public virtual void SetDpiX(float dpiX) { DpiX = dpiX; }

	protected internal float YScale = -1;

	[System.Runtime.CompilerServices.SpecialName]
	public virtual float GetDpiY() { return YScale; }
	[System.Runtime.CompilerServices.SpecialName]
	public virtual void SetDpiY(float dpiY) { YScale = dpiY; }

	protected internal int Rotation = 3;

	[System.Runtime.CompilerServices.SpecialName]
	public virtual int GetBitsPerPixel() { return Rotation; }
	[System.Runtime.CompilerServices.SpecialName]
	public virtual void SetBitsPerPixel(int rotation) { if ((rotation == 0) || (rotation == 3)) Rotation = rotation; }

	[System.Runtime.CompilerServices.SpecialName]
	public virtual int GetCompression() { return (int)Compression; }
	[System.Runtime.CompilerServices.SpecialName]
	public virtual void SetCompression(int compression) { Compression = (CompressionMode2)compression; }

	[System.Runtime.CompilerServices.SpecialName]
	public virtual int GetPlanes() { return BytesWritten; }
	[System.Runtime.CompilerServices.SpecialName]
	public virtual int GetSamples() { return MaxSamples; }
	/// <summary>
	/// Keeps the maximum across calls; SetRowPadding resets it to 0.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public virtual void SetSamples(int samples) { MaxSamples = System.Math.Max(MaxSamples, samples); }
	public virtual int GetRowLimit() { return RowLimit; }

	[System.Runtime.CompilerServices.SpecialName]
	public virtual int GetDataLength() { return HeaderBytes; }

	[System.Runtime.CompilerServices.SpecialName]
	public virtual byte[] GetData() { return RowBuffer; }
	[System.Runtime.CompilerServices.SpecialName]
	public virtual void SetData(byte[] data) { RowBuffer = data; }

	[System.Runtime.CompilerServices.SpecialName]
	public virtual Offset2D GetPageArea() { return PageAreaValue; }
	[System.Runtime.CompilerServices.SpecialName]
	public virtual void SetPalette(Offset2D pageArea) { PageAreaValue = pageArea; }
	/// <summary>
	/// An option of -10 or less leaves that setting unchanged. SetRowPadding runs last because it
	/// consumes the stride and pixel width set just before.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
public void ApplyOptions(TimingCode options){if(options.GetFrames()>-10)SetBitsPerPixel(options.GetFrames());
if(options.GetTenths()>-10)SetStride(options.GetTenths());
if(options.GetSeconds()>-10)SetHeight(options.GetSeconds());
if(options.GetAlpha()>-10)SetRowPadding(options.GetAlpha());}

[System.Runtime.CompilerServices.SpecialName]
public virtual BitmapHeader3 GetExtraInfo(){return Header;}
public virtual void SetParams(BitmapHeader3 header){Header=header;}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual float GetScale() { return Scale; }
	[System.Runtime.CompilerServices.SpecialName]
	public virtual void SetScale(float scale) { Scale = scale; }
	internal virtual ShadingState GetSettings() { return Settings; }
	internal virtual void SetSettings(ShadingState settings) { Settings = settings; }
/// <summary>
/// Rows written are derived from bytes past the header, e.g. 300 data bytes with bits 1 and Width
/// 800 give 300/100 = 3 rows, so Height 10 leaves 7. The short WriteBytes overload uses offset 0
/// and the current Compression.
/// </summary>
protected int GetRemainingRows(){int unencodedRows=(BytesWritten-Header.GetDataOffset())/(GetBitsPerPixel2()*Width/8);return Height-unencodedRows;}protected bool HasNoRemainingRows(){return GetRemainingRows()<1;}internal virtual BinaryWriterBase GetOutputWriter(){return OutputWriter;}public virtual void WriteBytes(byte[] data,int rows,bool flush){WriteBytes(data,0,rows,Compression,flush);}
public virtual int WriteBytes(byte[] data,int offset,int rows,CompressionMode2 mode,bool flush)
{
    // Returns -1, not 0, once the image already holds Height rows.
    if(HasNoRemainingRows())
        return -1;
    int count=0;
    try
    {
        // Zero rows, or one row in a compressed mode, does not decode data; the current RowBuffer
        // is written once as a row.
        if(rows==0||rows==1&&mode!=CompressionMode2.UNENCODED)
        {
            // For unencoded zero-row input that row is blank.
            if(rows==0&&mode==CompressionMode2.UNENCODED)
                ClearRowBuffer();
            // GetPadding() already adds to BytesWritten, which is why this path returns before the
            // addition at the end.
            int padding=GetPadding();
            count=padding;
            // Moves the device position down by the rows just written.
            SetChannelCount(count/BytesPerRow);
            return count;
        }
        switch(mode)
        {
            // Each helper receives this compressor and OutputWriter, writes rows itself and
            // returns the bytes it wrote.
            case CompressionMode2.UNENCODED:
                count=ByteCopyHelper.CopyToBuffer(this,data,offset,rows,OutputWriter);
                break;
            case CompressionMode2.RUN_LENGTH:
                count=RunLengthDecoder.DecodeRunLength(this,data,offset,rows,OutputWriter);
                break;
            case CompressionMode2.TIFF:
                count=RleDecoder.DecodeRle(this,data,offset,rows,OutputWriter);
                break;
            case CompressionMode2.DELTA_ROW:
                count=RunLengthDecoder4.DecodeBuffer(this,data,offset,rows,OutputWriter);
                break;
            case CompressionMode2.EMPTY_ROW:
                count=WriteEmptyRows(rows);
                break;
            // Data shorter than 3 bytes becomes one blank row; otherwise ReadChunks writes
            // directly and count stays 0.
            case CompressionMode2.ADAPTIVE:
                ClearRowBuffer();
                if(data.Length<3)
                    count=WriteEmptyRows(1);
                else
                    ChunkDecoder.ReadChunks(this,data,rows,OutputWriter,flush);
                break;
            // Repeats the current RowBuffer contents rows times, clamped to the remaining rows.
            case CompressionMode2.DUPLICATE_ROW:
                count=GetPadding(rows);
                break;
            case CompressionMode2.PCL6_UNENCODED:
                count=BlockPadder.PadBlocks(this,data,offset,rows,OutputWriter);
                break;
            case CompressionMode2.PCL6_RUN_LENGTH:
                count=PackBitsDecoder.Decode(this,data,rows,OutputWriter,flush);
                break;
            // The decoder's output is not counted here, so count stays 0 unless the flush below
            // replaces it.
            case CompressionMode2.PCL6_DELTA_ROW:
                DeltaRowDecoder.DecodeRows(this,data,rows,OutputWriter,flush);
                break;
            // Unknown modes write nothing, report the unread data length as count and reset the
            // row buffer.
            default:
                count=data.Length-offset;
                ClearRowBuffer();
                break;
        }
        // Queued component rows are written now and their byte count replaces the one from the
        // switch.
        if(flush&&rowBuffers.Count>0)
        {
            count=FlushRowBuffers();
            SetChannelCount(count/BytesPerRow);
        }
        BytesWritten+=count;
        return count;
    }
    catch(Exception e)
    {
        // Prints mode, rows and offset before rethrowing the failure wrapped in a SystemException.
        Console.Out.WriteLine(""+mode);
        Console.Out.WriteLine(""+rows);
        Console.Out.WriteLine(""+offset);
        Console.Out.WriteLine("");
        DumpRow(data);
        throw new SystemException(e.Message,e);
    }
}

	/// <summary>
	/// Unlike the private overload, this one adds its own bytes to BytesWritten.
	/// </summary>
	public virtual int GetPadding() { int written = GetPadding(1); BytesWritten += written; return written; }

	/// <summary>
	/// Starts a new image and must precede any row writes; it resets counters, offsets, scale and
	/// dimensions, then writes a new header.
	/// </summary>
	public virtual void SetRowPadding(int rowLimit) { RowLimit = rowLimit;
		HeaderBytes = 0;
ApplyPageOffsets(); TextPositioning.ApplyAlignmentShift(this, rowLimit); BytesWritten = 0; AutoWidth = false; MaxSamples = 0; try
		{
			if (rowLimit > 1)
			{
				// Scale must be settled before it divides the gaps that give a missing Width or
				// Height.
				ComputeScale();
			}
			// set target image registration if necessary
			if (Width == -1)
			{
				// A Width of -1 means none was given; it is derived from the leading gap and later
				// may be replaced from MaxSamples.
				SetHeight((int)(LayoutMath.ComputeLeadingGap(Device, this) / Scale)); AutoWidth = true;
			}
			// Rounds Width up to whole bytes before the header records it.
			ComputeBytesPerRow(); // compute number of bytes required per row
			// set target image registration height if necessary
			if (Height == -1)
			{
				SetStride((int)(LayoutMath.ComputeTrailingGap(Device, this) / Scale));
			}
			// With a zero dimension no header or writer is created.
			if (Width != 0 && Height != 0)
			{
				CreateHeader(); // generate encapsulating baos
// The stream starts with the header's full file size as its capacity.
OutputWriter = new BinaryWriterBase(new MemoryStream(Header.GetFileSize())); // write encapsulating header to baos
// BytesWritten starts at the header length, which the row arithmetic later subtracts as the data
// offset.
BytesWritten += Header.WriteTo(OutputWriter); // generate buffer
// Must follow ComputeBytesPerRow so the buffer has the new row length.
ClearRowBuffer(); // initialise imageset
rowBuffers = new List<RowEncoder.EncodedRow>(Header.GetPlanes());
			}
		}
		catch (Exception e)
		{
			throw new SystemException(e.Message, e);
		} }

	/// <summary>
	/// Finishes the image, drops RowBuffer and resets mode and row limit for the next one.
	/// </summary>
	public virtual byte[] GetPaletteData()
	{
		byte[] data = GetEncodedData(true);
		Compression = CompressionMode2.UNENCODED; RowLimit = 0; return data;
	}

	public virtual byte[] GetEncodedData(bool unused, bool clearData) { return GetEncodedData(clearData); }

	public virtual byte[] GetEncodedData(bool clearData)
	{
		// A partial set of component rows (fewer than the header's planes) is written out before
		// the header is rebuilt.
		if ((rowBuffers != null) && (rowBuffers.Count < Header.GetPlanes()))
		{
			try
			{
				int flushed = FlushRowBuffers(); SetChannelCount(flushed / BytesPerRow); BytesWritten += flushed;
			}
			catch (IOException e)
			{
				throw new SystemException(e.Message, e);
			}
		}
		// normalise header parameters
		NormaliseHeaders();
		if (clearData)
		{
			RowBuffer = null;
		}
		// The writer is released after its bytes are taken; text positioning is then computed for
		// the finished image.
		if (OutputWriter != null)
		{
			EncodedData = ((MemoryStream)OutputWriter.BaseStream).ToArray();
			OutputWriter = null;
			TextPositioning.ApplyOffsetByRotation(this);
			TextPositioning.ComputeTextAnchor(this);
		}
		return EncodedData; }

	/// <summary>
	/// Worked example: Width 10 with multiplier 1 gives 1 byte, too few for 10 pixels, so 2 bytes
	/// and Width 16; multiplier 3 gives 3, then 6 bytes and Width 16.
	/// </summary>
	internal virtual void ComputeBytesPerRow()
	{
		int bandMultiplier = 1;
		if (!GetColorMode().Equals(ColorMode3.NOTAPPLICABLE))
			bandMultiplier = GetBitsPerPixel2();
		BytesPerRow = bandMultiplier * Width / 8;
		if (BytesPerRow * 8 / bandMultiplier < Width)
			BytesPerRow += bandMultiplier;
		Width = BytesPerRow * 8 / bandMultiplier;
	}

	public int GetFlags() { return BytesPerRow; }
	/// <summary>
	/// Writes blank rows and, unlike WriteEmptyRows, adds them to BytesWritten.
	/// </summary>
	public virtual int ConvertIndex(int rows) { int written = WriteEmptyRows(rows); BytesWritten += written; return written; }

	/// <summary>
	/// Sets 270 for rotation 3 on a landscape page, otherwise 0, then adds the device's horizontal
	/// offset.
	/// </summary>
	protected internal virtual void ApplyPageOffsets()
	{
		// adjust horizontal offset of object if it is in landscape orientation
		if (Rotation == 3 && Device.GetEffect().IsLandscape())
		{
			HeaderBytes = 270;
		}
		HeaderBytes += Device.GetHorizontalOffset();
	}

	public BlockMode GetBlockMode() { return Mode; }

	/// <summary>
	/// Anything other than a RowEncoder.EncodedRow fails the cast.
	/// </summary>
	public virtual void AddRow(object row) { rowBuffers.Add((RowEncoder.EncodedRow)row); }

	public IList<RowEncoder.EncodedRow> GetRowBuffers() { return rowBuffers; }

	/// <summary>
	/// Count of rows past the header, e.g. 400 data bytes at 100 per row gives 4.
	/// </summary>
	public virtual int GetRowSize()
	{
		return (BytesWritten - Header.GetDataOffset()) / BytesPerRow;
	}

	/// <summary>
	/// Builds a header from the current dimensions, resolution and ShadingState; WriteTo writes it
	/// later.
	/// </summary>
	protected internal virtual void CreateHeader()
	{
		// create encapsulating header
		Header = new BitmapHeader3();
		Header.SetHeight(Height);
		Header.SetWidth(Width);
		Header.SetXPelsPerMeter(Resolution);
		Header.SetYPelsPerMeter(Resolution);
		if (Settings.GetShape() != null)
		{
			Header.SetPalette(Settings.GetShape());
		}
		Header.SetBitsPerPixel(Settings.GetShape().GetBitCount());
		// Planes: GetBitsPerPixel2 for NOTAPPLICABLE, 3 for MultiChannelNormal, otherwise 1.
		if (GetColorMode().Equals(ColorMode3.NOTAPPLICABLE))
		{
			Header.SetPlanes(GetBitsPerPixel2());
		}
		else if (GetColorMode().Equals(ColorMode3.MultiChannelNormal))
		{
			Header.SetPlanes(3);
		}
		else
		{
			Header.SetPlanes(1);
		}
		Header.SetColorsUsed(Header.GetPalette().GetData().Length); // update encapsulating header
		// Runs after every field is set, so the file size and data offset reflect them.
		Header.ComputeSizes();
	}

	/// <summary>
	/// A new array each call, so a buffer obtained earlier through GetData is no longer the one
	/// written.
	/// </summary>
	private void ClearRowBuffer()
	{
		RowBuffer = new byte[BytesPerRow];
		ArrayHelpers3.Fill(RowBuffer, 0, BytesPerRow, (byte)0);
	}

	/// <summary>
	/// Converts a row count to a distance via Scale and moves the device by it.
	/// </summary>
	public void SetChannelCount(int rows) { LayoutMath.NudgePosition(Device, rows * Scale); }

	/// <summary>
	/// Returns bytes written without adding them to BytesWritten; the caller does that.
	/// </summary>
	public virtual int WriteEmptyRows(int rows)
	{
		// do not write because this device has already encountered an error
		if (HasNoRemainingRows())
			return 0;
		int remaining = GetRemainingRows();
		if (rows > remaining)
			rows = remaining;
		// Zeroes RowBuffer in place, so later duplicate-row writes repeat blank rows.
		ArrayHelpers3.Fill(RowBuffer, 0, RowBuffer.Length, (byte)0);
		try
		{
			for (int i = 0; i < rows; i++)
			{
				OutputWriter.Write(RowBuffer, 0, BytesPerRow);
			}
		}
		catch (IOException e)
		{
			throw new SystemException(e.Message, e);
		}
		return BytesPerRow * rows; }

	/// <summary>
	/// Like WriteEmptyRows but keeps RowBuffer's contents, so it repeats the current row.
	/// </summary>
	private int GetPadding(int rows)
	{
		// do not write because this device has already encountered an error
		if (HasNoRemainingRows())
			return 0;
		int remaining = GetRemainingRows();
		if (rows > remaining)
			rows = remaining;
		try
		{
			for (int i = 0; i < rows; i++)
			{
				OutputWriter.Write(RowBuffer, 0, BytesPerRow);
			}
		}
		catch (IOException e)
		{
			throw new SystemException(e.Message, e);
		}
		return rows * BytesPerRow; }

	private static void DumpRow(byte[] data)
	{
	}

	/// <summary>
	/// Trims the image to the rows actually received and rewrites the output with a fresh header.
	/// </summary>
	private void NormaliseHeaders()
	{
		// handle case where no valid rows have been sent
		if (BytesWritten == Header.GetDataOffset())
		{
			// Only the header was written, so the image collapses to zero size and the output is
			// left as is.
			Width = 0;
			Height = 0;
			BytesPerRow = 0;
			return;
		}
		// compute number of valid rows in buffer
		int remainingRows = GetRemainingRows();
		// compute number of bytes per target image register
		int rowBytes = BytesPerRow;
		// adjust image register height
		SetStride(Height - remainingRows);
		// compute band multiplier
		int bandMultiplier = 1;
		// Height has already been cut to rows received, e.g. Height 100 with 40 unwritten becomes
		// 60.
		if (!GetColorMode().Equals(ColorMode3.NOTAPPLICABLE))
		{
			bandMultiplier = GetBitsPerPixel2();
		} // adjust bits-per-row (if required)
		if (AutoWidth)
		{
			// With auto width, e.g. MaxSamples 50 and multiplier 1 give Width 400 and 50 bytes per
			// row.
			SetHeight(8 * MaxSamples / bandMultiplier); ComputeBytesPerRow();
		}
		try
		{
			// unwrap encapsulating file header
			if (OutputWriter != null)
			{
				// Snapshot of the old header and rows; the copy loop reads rows back from it.
				EncodedData = ((MemoryStream)OutputWriter.BaseStream).ToArray();
			}
			// create encapsulating header
			BytesWritten = 0; CreateHeader();
			// The rebuilt header always declares 1 plane, whatever CreateHeader chose.
			Header.SetPlanes(1); // wrap encapsulating header in output buffer
OutputWriter = new BinaryWriterBase(new MemoryStream(Header.GetFileSize())); // write encapsulating header to output buffer
BytesWritten += Header.WriteTo(OutputWriter); // compute band multiplier
bandMultiplier = 1;
			// Here the multiplier is GetBitsPerPixel2 only for NOTAPPLICABLE, otherwise 1.
			if (GetColorMode().Equals(ColorMode3.NOTAPPLICABLE))
			{
				bandMultiplier = GetBitsPerPixel2();
			} // copy file header into output buffer
			for (int i = 0; i < Height; i++)
			{
				// Rows are read at the old row length from the new header's data offset, e.g. old
				// 100 and new 60 bytes: row 2 reads 60 bytes at offset + 200.
				OutputWriter.Write(EncodedData, Header.GetDataOffset() + i * rowBytes * bandMultiplier, BytesPerRow * bandMultiplier); BytesWritten += BytesPerRow;
			}
		}
		catch (Exception e)
		{
			throw new SystemException(e.Message, e);
		} }

	private int FlushRowBuffers()
	{
		int written = 0;
		if (rowBuffers.Count > 0)
		{
			// A single component is written unchanged; several are interleaved.
			if (rowBuffers.Count == 1)
			{
				RowEncoder.EncodedRow row = rowBuffers[0];
				OutputWriter.Write(row.GetData(), 0, row.GetData().Length);
				written = row.GetData().Length;
			}
			else
			{
				written = CombineRowBuffers();
			}
		}
		// The queue is emptied even when nothing was written.
		rowBuffers.Clear();
		return written;
	}
	public virtual int CombineRowBuffers()
	{
		// test to ensure that all image components have the same length
		bool lengthMismatch = false;
		for (int i = 0; i < rowBuffers.Count; i++)
		{
			// Each component becomes one entry per bit, so its length divided by 8 must equal
			// BytesPerRow, e.g. 32 entries for 4 bytes.
			byte[] temp = BitConverterUtil.ToBitArray(rowBuffers[i].GetData());
			rowBuffers[i].SetData(temp);
			if (temp.Length / 8 != BytesPerRow)
			{
				lengthMismatch = true;
			}
		}
		if (lengthMismatch)
		{
			StringBuilder message = new StringBuilder("Image component length doesn't match byte padding: ");
			for (int i = 0; i < rowBuffers.Count; i++)
			{
				message.Append("imageComponents[");
				message.Append(i);
				message.Append("].length(bytes)=");
				message.Append(rowBuffers[i].GetData().Length / 8);
				message.Append(',');
			}
			message.Append(" row padding(bytes)=");
			message.Append(BytesPerRow);
			throw new SystemException(message.ToString());
		}
		// Interleaves per pixel, e.g. with 3 components pixel i's entries sit at 3i, 3i+1 and
		// 3i+2.
		byte[] bArray = new byte[Width * rowBuffers.Count];
		for (int i = 0; i < Width; i++)
		{
			for (int j = 0; j < rowBuffers.Count; j++)
			{
				bArray[i * rowBuffers.Count + j] = rowBuffers[j].GetData()[i];
			}
		}
		// The interleaved entries are repacked with a setting of 1 and written as one block.
		byte[] internalIndexedBitmap = BitConverterUtil.RepackBits(bArray, bArray.Length, 1);
		OutputWriter.Write(internalIndexedBitmap, 0, internalIndexedBitmap.Length);
		// Returns the packed length per component, which callers divide by BytesPerRow.
		return internalIndexedBitmap.Length / rowBuffers.Count;
	}

	internal BinaryWriterBase GetWriter()
	{
		return OutputWriter;
	}

	/// <summary>
	/// Each axis multiplier is the requested pixels over the reference; a missing reference is
	/// taken from the page gap and stored in DpiX or YScale.
	/// </summary>
	protected void ComputeScale()
	{
		float horizontalMultiplier;
		if (DpiX == -1)
		{
			if (Width == -1)
			{
				horizontalMultiplier = 1;
			}
			else
			{
				DpiX = LayoutMath.ComputeLeadingGap(Device, this);
				horizontalMultiplier = Width / DpiX;
			}
		}
		else
		{
			if (Width == -1)
			{
				horizontalMultiplier = LayoutMath.ComputeLeadingGap(Device, this) / DpiX;
			}
			else
			{
				horizontalMultiplier = Width / DpiX;
			}
		}
// Same rules for rows, using YScale and the trailing gap.
float verticalMultiplier;
		if (YScale == -1)
		{
			if (Height == -1)
			{
				verticalMultiplier = 1;
			}
			else
			{
				YScale = LayoutMath.ComputeTrailingGap(Device, this);
				verticalMultiplier = Height / YScale;
			}
		}
		else
		{
			if (Height == -1)
			{
				verticalMultiplier = LayoutMath.ComputeTrailingGap(Device, this) / YScale;
			}
			else
			{
				verticalMultiplier = Height / YScale;
			}
		} // adjust spot size to minimal multiplier
// The smaller multiplier wins, e.g. 600/300 = 2 and 400/400 = 1 give Scale 1.
ApplyScale(horizontalMultiplier, verticalMultiplier);
	}

	protected internal virtual void ApplyScale(float horizontalMultiplier,float verticalMultiplier){Scale=System.Math.Min(horizontalMultiplier,verticalMultiplier);}
	/// <summary>
	/// Color mode and band multiplier both come from Settings, so SetSettings changes row length
	/// and plane layout.
	/// </summary>
	protected internal virtual ColorMode3 GetColorMode(){return Settings.GetBinding();}
	protected internal virtual int GetBitsPerPixel2() { return Settings.GetRepeat(); }

	public float GetDensity() { return Density; }

	public virtual int GetRowCount() { return GetRowSize(); }
}
