/*
 * Collects raster rows as queued BufferSegments and turns them into an encoded image. Setup must
 * run first, because most members read the graphics state it stores. Visit adds segments and their
 * row counts to shared state. GetEncodedData then either hands back the JPEG buffer as it stands
 * or re-encodes each segment with its own compression and writes the rows to the row writer.
 * rowsWritten records how many rows are done once the queue has been encoded.
 */
using System;
using System.Collections.Generic;

internal sealed class RasterImageStream : RowEncoder, IPathVisitor {
	private IGraphicsState2 state;
	/// <summary>
	/// Rows already held in the output; in JPEG mode GetRowSize reports this, and FillWithZeros
	/// uses it as its limit.
	/// </summary>
	private int rowsWritten;
	private bool pending;
	/// <summary>
	/// Sum of GetOffset over the queued segments; it is added to rowsWritten after encoding.
	/// </summary>
	private int queuedRows;
	private System.Collections.Generic.List<BufferSegment> segments;

	public RasterImageStream(IRenderOptions options) : base(options) {
		rowsWritten = 0;
		pending = false;
	}

	public void Setup(IGraphicsState2 graphicsState) {
		state = graphicsState;
		Rotation = 0;

		// Calls SetHeight again now that state is set, so the rounding to a multiple of 4 takes
		// effect, for example 1023 becoming 1020 above 8 bits per pixel.
		SetHeight(PixelWidth);
		// Both resolutions are scaled by the effect scale and by the device's GetOpacity2 value.
		ResolutionX = ResolutionX * graphicsState.GetEffects().GetScaleX() * ((CanvasNode)Device).GetOpacity2();
		ResolutionY = ResolutionY * graphicsState.GetEffects().GetScaleY() * ((CanvasNode)Device).GetOpacity2();

		if (graphicsState.GetKind() == ColorMode3.Indexed) {
			if (graphicsState.GetController() != null && graphicsState.GetController() is VersionedItems) {
				((VersionedItems)graphicsState.GetController()).SetVersion(TiffTagLookup.LookupIndex(graphicsState.GetQuality()));
			}
		}

		SetRowPadding(3);
		Bounds = LayoutMath.ComputeRotatedPoint((CanvasNode)Device, graphicsState, graphicsState.GetEffects().GetOrigin().GetX(), graphicsState.GetEffects().GetOrigin().GetY());
		Bounds.SetY(Bounds.GetY());

		ResetSegments();
	}

	/// <summary>
	/// Acts only in JPEG mode; it never advances BytesWritten itself, and EncodeSegments does that
	/// afterwards.
	/// </summary>
	public void AppendData(byte[] data, bool reset) {
		if (Compression != CompressionMode2.JPEG) {
			return;
		}

		if (Sink != BlockMode.Alpha) {
			Sink = BlockMode.Alpha;
		}

		RowWriter = null;
		if (reset) {
			// A reset with exactly RowBytes * RowCount bytes (say 300 * 100 = 30000) takes the
			// array as it is and marks every row written.
			if (data.Length == RowBytes * RowCount) {
				EncodedData = data;
				BytesWritten = data.Length;
				rowsWritten = RowCount;
				return;
			}
			EncodedData = new byte[RowBytes * RowCount];
			BytesWritten = 0;
			rowsWritten = 0;
		}

		// Copies the data in at the current BytesWritten offset of the freshly allocated buffer.
		System.Array.Copy(data, 0, EncodedData, BytesWritten, data.Length);
	}

	/// <summary>
	/// Limits the request to the rows still missing, so RowCount 10, rowsWritten 8 and a request of
	/// 5 gives 2 rows and returns RowBytes * 2.
	/// </summary>
	protected internal int FillWithZeros(int rows) {
		int remaining = RowCount - rowsWritten;
		if (rows > remaining) {
			rows = remaining;
		}
		for (int index = 0; index < rows; index++) {
			ArrayHelpers3.Fill(EncodedData, BytesWritten, RowBytes * rows, 0);
		}
		return RowBytes * rows;
	}

	/// <summary>
	/// Encodes flipped and finished, then resets compression and page index so the stream can start
	/// again.
	/// </summary>
	public byte[] CompleteOutput(bool flush) {
		byte[] result = GetEncodedData(true, true);
		Compression = CompressionMode2.UNENCODED;
		PageIndex = 0;
		return result;
	}

	public override byte[] GetEncodedData(bool flip) {
		return GetEncodedData(false, flip);
	}

	public override byte[] GetEncodedData(bool flip, bool finish) {
		// Queued segments are always encoded first, so that their rows reach the output before
		// anything is returned.
		EncodeSegments(flip);

		if (Compression == CompressionMode2.JPEG) {
			RowBuffer = null;
			DeviceHooks.OnBeforeComplete(this);
			DeviceHooks.OnComplete(this);
			return EncodedData;
		}

		byte[] result = base.GetEncodedData(false, finish);

		// For true colour whose source model's first lookup is 3, the red and blue bytes are
		// swapped after encoding.
		if (state.GetKind() == ColorMode3.True && OpcodeLookup.LookupFirst(state.GetSource()) == 3) {
			return SwapRedBlue(result);
		}

		return result;
	}

	/// <summary>
	/// Picks the palette: the controller for indexed colour, a generated grey or colour-cube
	/// palette at 8 bits or fewer, and none above that.
	/// </summary>
	protected internal override void CreateHeader() {
		Header = new BitmapHeader3();
		Header.SetHeight(RowCount);
		Header.SetWidth(PixelWidth);
		Header.SetXPelsPerMeter(Resolution);
		Header.SetYPelsPerMeter(Resolution);

		if (state.GetKind() == ColorMode3.Indexed && state.GetController() != null) {
			Header.SetPalette(state.GetController());
			Header.SetColorsUsed(Header.GetPalette().GetColors().Length);
		} else if (GetBitsPerPixel3() <= 8) {
			VersionedItems palette = null;

			if (state.GetSource() == ColorModel3.Gray) {
				palette = ColorMapCodec.CreateGrayscalePalette(GetBitsPerPixel3());
			} else {
				palette = ColorMapCodec.CreateColorCube(GetBitsPerPixel3(), 0, 255, 0, 255, 0, 255);
			}

			if (palette != null) {
				Header.SetPalette(palette);
				Header.SetColorsUsed(palette.GetColors().Length);
			}
		} else {
			Header.SetPalette(null);
			Header.SetColorsUsed(0);
		}

		Header.SetBitsPerPixel(GetBitsPerPixel3());
		Header.SetPlanes(1);
		Header.ComputeSizes();
	}

	protected internal override ColorMode3 GetColorSpace() {
		return state.GetKind();
	}

	protected internal override int GetBitsPerPixel3() {
		if (GetColorSpace() == ColorMode3.Indexed) {
			return state.GetController().GetColorCount();
		}

		// Outside indexed mode, the bit depth is the quality lookup multiplied by the source model
		// lookup.
		return TiffTagLookup.LookupIndex(state.GetQuality()) * OpcodeLookup.LookupFirst(state.GetSource());
	}

	public override int GetRowSize() {
		if (Compression == CompressionMode2.JPEG) {
			return rowsWritten;
		}
		return base.GetRowSize();
	}

	/// <summary>
	/// Returns 0 once full, otherwise clears RowBuffer, queues up to the remaining row count of
	/// segments over it, and returns RowBytes times that count.
	/// </summary>
	public override int ConvertIndex(int rows) {
		if (IsFull()) {
			return 0;
		}

		int remaining = ComputeRemainingRows();
		int count = rows;
		if (count > remaining) {
			count = remaining;
		}

		ArrayHelpers3.Fill(RowBuffer, 0, RowBuffer.Length, 0);
		for (int index = 0; index < count; index++) {
			BufferSegment segment = new BufferSegment(RowBuffer, 1, CompressionMode2.UNENCODED, queuedRows);
			Visit(segment);
		}
		return RowBytes * count;
	}

	public bool IsPending() {
		return pending;
	}

	public void SetPending(bool value) {
		pending = value;
	}

	public override int GetHeight() {
		return PixelWidth;
	}

	/// <summary>
	/// The height is kept in PixelWidth; once state exists and depth exceeds 8 bits, it is
	/// truncated down to a multiple of 4.
	/// </summary>
	public override void SetHeight(int value) {
		PixelWidth = value;
		if (state != null) {
			if (GetBitsPerPixel3() > 8 && PixelWidth % 4 > 0) {
				PixelWidth = 4 * (PixelWidth / 4);
			}
		}
	}

	private void ResetSegments() {
		segments = new System.Collections.Generic.List<BufferSegment>();
		queuedRows = 0;
	}

	public void Visit(BufferSegment segment) {
		segments.Add(segment);
		queuedRows += segment.GetOffset();
	}

	public override int GetQueuedRowCount() {
		return queuedRows;
	}

	/// <summary>
	/// Works out the pixel width from the byte width: 300 bytes at 24 bits gives 100 pixels, while
	/// monochrome uses 1 bit and gives 2400.
	/// </summary>
	public void SetRowBytes(int value) {
		RowBytes = value;
		int bits = 1;
		if (GetColorSpace() != ColorMode3.Monochrome) {
			bits = GetBitsPerPixel3();
		}

		PixelWidth = RowBytes * 8 / bits;
		UpdateScale();
	}

	private void EncodeSegments(bool flip) {
		if (Compression == CompressionMode2.JPEG) {
			// In JPEG mode only the first segment's data is used, through a reset AppendData.
			if (segments.Count > 0) {
				BufferSegment first = segments[0];
				AppendData(first.GetData(), true);
				BytesWritten += RowBytes * queuedRows;
				rowsWritten += queuedRows;
			}
		} else {
			// Each segment is written through its own MemoryStream writer, and the previous writer
			// is put back afterwards so the final rows reach the real output.
			BinaryWriterBase previousWriter = RowWriter;
			System.Collections.Generic.List<BufferSegment> encoded = new System.Collections.Generic.List<BufferSegment>();

			if (segments.Count == 1) {
				BufferSegment segment = segments[0];
				SetCompression((int)segment.GetDecoder());
				RowWriter = new BinaryWriterBase(new System.IO.MemoryStream());
				// The counters take the segment's offset and flags while it is written, then are
				// reset to 0 and 4.
				DefaultIndexSettings.SetPrimaryCounter(segment.GetOffset());
				DefaultIndexSettings.SetSecondaryCounter(segment.GetFlags());
				WriteBytes(segment.GetData(), segment.GetData().Length, true);
				segment.SetData(((System.IO.MemoryStream)RowWriter.BaseStream).ToArray());
				encoded.Add(segment);
				DefaultIndexSettings.SetPrimaryCounter(0);
				DefaultIndexSettings.SetSecondaryCounter(4);
			} else {
				for (int index = 0; index < segments.Count; index++) {
					BufferSegment segment = segments[index];
					SetCompression((int)segment.GetDecoder());
					RowWriter = new BinaryWriterBase(new System.IO.MemoryStream());
					DefaultIndexSettings.SetPrimaryCounter(segment.GetOffset());
					DefaultIndexSettings.SetSecondaryCounter(segment.GetFlags());
					WriteBytes(segment.GetData(), segment.GetData().Length, true);
					segment.SetData(((System.IO.MemoryStream)RowWriter.BaseStream).ToArray());
					encoded.Add(segment);
					DefaultIndexSettings.SetPrimaryCounter(0);
					DefaultIndexSettings.SetSecondaryCounter(4);
				}
			}

			RowWriter = previousWriter;

			// Pads each line up to a multiple of 4 bytes, so RowBytes 30 gives padding 2; only the
			// flipped path writes padding.
			int padding = 0;
			if (RowBytes % 4 > 0) {
				padding = 4 - RowBytes % 4;
			}

			try {
				// Delta-row compression or a flip writes segments in reverse order and each
				// segment's rows from bottom to top; otherwise segments are still reversed but
				// rows keep their order.
				if (Compression == CompressionMode2.PCL6_DELTA_ROW || flip) {
					for (int index = segments.Count - 1; index > -1; index--) {
						byte[] data = encoded[index].GetData();
						int rows = data.Length / RowBytes;
						for (int row = rows - 1; row > -1; row--) {
							byte[] line = new byte[RowBytes + padding];
							System.Array.Copy(data, row * RowBytes, line, 0, RowBytes);
							RowWriter.Write(line, 0, line.Length);
						}
					}
				} else {
					for (int index = segments.Count - 1; index > -1; index--) {
						byte[] data = encoded[index].GetData();
						int rows = data.Length / RowBytes;
						for (int row = 0; row < rows; row++) {
							RowWriter.Write(data, row * RowBytes, RowBytes);
						}
					}
				}
			} catch (System.IO.IOException ex) {
				// I/O failures are rethrown as a general exception with a resource message and the
				// original as the inner exception.
				throw new System.Exception(ResourceStrings2.GetString(-922789398), ex);
			}
			rowsWritten += queuedRows;
		}
	}

	protected internal override void ApplyScale(float scaleX, float scaleY) {
		ScaleX = scaleX;
		ScaleY = scaleY;
	}

	/// <summary>
	/// The vertical offset is added only after Setup has stored the state.
	/// </summary>
	protected internal override void AdjustLeadingOffset() {
		if (state != null) {
			LeadingOffset += state.GetEffects().GetVerticalOffset();
		}
	}

	/// <summary>
	/// Keeps the first 54 bytes and swaps the first and third byte of each step-sized group, so 10,
	/// 20, 30 becomes 30, 20, 10; a shorter remainder at the end stays zero.
	/// </summary>
	private static byte[] SwapRedBlue(byte[] source) {
		byte[] result = new byte[source.Length];
		int headerSize = 54;
		System.Array.Copy(source, 0, result, 0, headerSize);
		int step = OpcodeLookup.LookupFirst(ColorModel3.Rgb);
		for (int index = headerSize; index <= source.Length - step; index += step) {
			result[index] = source[index + 2];
			result[index + 1] = source[index + 1];
			result[index + 2] = source[index];
		}
		return result;
	}
}
