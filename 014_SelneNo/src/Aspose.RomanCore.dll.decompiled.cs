/*
 * Supplies assorted helpers: DICOM color-type mappings, WMF record handlers that update device
 * state, rectangle conversions, a binary record, a fill serializer, a string-table registry, glyph
 * advance adjustments and, at the most length, a tile decoder in ImageDataCodec. In the decoder,
 * DecodeImageData drives one tile. Packet headers and bodies are parsed into per-code-block
 * segment buffers. DecodeBlocks then runs bit-plane passes over each code block and writes the
 * coefficients into the tile component's data, followed by the decoder's component, inverse
 * transform and DC-shift stages. Packet parsing keeps counters and buffer lengths on each code
 * block across packets, so state from earlier packets carries into later ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.Multithreading;
using ColorType = SelneNo.FileFormats.Dicom.ColorType;

internal static class DicomColorConverter
{
	/// <summary>
	/// Maps only 8-bit grayscale and 24-bit RGB; any other color type, including 16-bit grayscale,
	/// throws NotSupportedException with the type formatted into the message.
	/// </summary>
	public static JpegCompressionColorMode ToJpegColorMode(ColorType colorType)
	{
		if (colorType == ColorType.Grayscale8Bit)
		{
			return JpegCompressionColorMode.Grayscale;
		}
		if (colorType == ColorType.Rgb24Bit)
		{
			return JpegCompressionColorMode.Rgb;
		}
		throw new NotSupportedException(string.Format(StringTable.GetString(1523034272), colorType));
	}

	/// <summary>
	/// Returns 1, 2 or 3 for 8-bit grayscale, 16-bit grayscale and 24-bit RGB; other types throw,
	/// so callers never receive zero.
	/// </summary>
	public static int GetChannelCount(ColorType colorType)
	{
		if (colorType == ColorType.Grayscale8Bit)
		{
			return 1;
		}
		if (colorType == ColorType.Grayscale16Bit)
		{
			return 2;
		}
		if (colorType == ColorType.Rgb24Bit)
		{
			return 3;
		}
		throw new NotSupportedException(string.Format(StringTable.GetString(1523034272), colorType));
	}
}
internal static class RenderFactory
{
	/// <summary>
	/// Each call builds a new PassThroughHelper.
	/// </summary>
	public static IDisposableProvider CreateDefault(MemoryTracker tracker)
	{
		return new PassThroughHelper();
	}
}
/// <summary>
/// Plain mutable holder for a counter and a flag with no validation; they start at 0 and false.
/// </summary>
internal sealed class FlagState2
{
	private int counter;

	private bool isEnabled;

	public int GetCounter()
	{
		return counter;
	}

	public void SetCounter(int value)
	{
		counter = value;
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	public void SetIsEnabled(bool value)
	{
		isEnabled = value;
	}
}
internal sealed class SetLayoutHandler : WmfObjectHandler
{
	/// <summary>
	/// Rejects any record that is not WmfSetLayout with an ArgumentException naming both this
	/// handler's type and the record's type, then copies the layout mode into the device state of
	/// the settings' style.
	/// </summary>
	public override void ProcessObject(WmfObject wmfObject, bool flag, IBorderSettings settings)
	{
		if (!(wmfObject is WmfSetLayout wmfSetLayout))
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
		}
		settings.GetStyle().GetDeviceState().SetLayoutMode(wmfSetLayout.LayoutMode);
	}
}
internal sealed class ScaleViewportExtHandler : WmfObjectHandler
{
	public override void ProcessObject(WmfObject wmfObject, bool flag, IBorderSettings settings)
	{
		if (!(wmfObject is WmfScaleViewportExt wmfScaleViewportExt))
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
		}
		// Size is a value type, so the extent is read as a copy, scaled, and only takes effect
		// once written back with SetViewportExtent.
		System.Drawing.Size size = settings.GetStyle().GetDeviceState().GetViewportExtent();
		// Multiplying before dividing keeps integer precision: width 1000 with XNum 3 and XDenom 4
		// gives 3000 / 4 = 750, whereas dividing first would give 1000 * 0 = 0.
		size.Width = size.Width * wmfScaleViewportExt.XNum / wmfScaleViewportExt.XDenom;
		size.Height = size.Height * wmfScaleViewportExt.YNum / wmfScaleViewportExt.YDenom;
		settings.GetStyle().GetDeviceState().SetViewportExtent(size);
	}
}
internal static class RectangleConverter
{
	/// <summary>
	/// Each edge is cast to int, truncating toward zero, so X 1.7 and Right 10.9 become left 1 and
	/// right 10; the width comes from the truncated edges rather than from a separately truncated
	/// width.
	/// </summary>
	public static Rectangle ToRectangle(RectangleF rectangle)
	{
		return Rectangle.FromLeftTopRightBottom((int)rectangle.X, (int)rectangle.Y, (int)rectangle.Right, (int)rectangle.Bottom);
	}

	/// <summary>
	/// Only the top-left and bottom-right corners go through the transform, and the result is built
	/// from those two mapped points alone.
	/// </summary>
	public static System.Drawing.RectangleF ToRectangleF(Rectangle rectangle, Transform2D transform)
	{
		System.Drawing.PointF[] points = new System.Drawing.PointF[2]
		{
			new System.Drawing.PointF(rectangle.X, rectangle.Y),
			new System.Drawing.PointF(rectangle.Right, rectangle.Bottom)
		};
		transform.TransformPoints(points);
		return System.Drawing.RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
	}

	/// <summary>
	/// Copies position and size field by field between the two Rectangle types with no unit change.
	/// </summary>
	public static Rectangle ToDrawingRectangle(System.Drawing.Rectangle rectangle)
	{
		return new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
	}
}
[Configuration(FormatKind.Psd)]
[Label]
internal sealed class IntegerValueRecord : BinaryRecord
{
	private int intValue;

	[DefaultConstructor]
	public IntegerValueRecord()
	{
		// The record's flags are set to 1049 at construction, before any Value is assigned.
		SetFlags(1049);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetDataLength()
	{
		// The payload is exactly the four bytes written by WriteData.
		return 4;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetFixedLength()
	{
		// Reported as 6, two bytes more than the 4-byte payload.
		return 6;
	}

	[Serialized]
	public int Value
	{
		get
		{
			return intValue;
		}
		set
		{
			intValue = value;
		}
	}

	protected override void WriteData(StreamContainer stream)
	{
		// Written most significant byte first, so 258 becomes 00 00 01 02.
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(Value));
	}
}
internal sealed class ImageFillSerializer : ISerializer
{
	/// <summary>
	/// Writes a presence flag, then for a non-null fill the images and procedure through registry
	/// serializers followed by eight scalar fields; Deserialize reads them in exactly this order,
	/// so a new field must go at the same position in both.
	/// </summary>
	public void Serialize(object value, BinaryWriter writer)
	{
		writer.Write(value != null);
		if (value == null)
		{
			return;
		}
		CmxImageFill cmxImageFill = (CmxImageFill)value;
		SerializerRegistry2.ResolveSerializer(typeof(CmxRasterImage[])).Serialize(cmxImageFill.Images, writer);
		SerializerRegistry2.ResolveSerializer(typeof(CmxProcedure)).Serialize(cmxImageFill.Procedure, writer);
		writer.Write(cmxImageFill.TileOffsetX);
		writer.Write(cmxImageFill.TileOffsetY);
		writer.Write(cmxImageFill.RcpOffset);
		// The enum is stored as its Int32 value and cast back when read.
		writer.Write((int)cmxImageFill.OffsetType);
		writer.Write(cmxImageFill.PatternWidth);
		writer.Write(cmxImageFill.PatternHeight);
		writer.Write(cmxImageFill.IsRelative);
		writer.Write(cmxImageFill.Rotate180);
	}

	public object Deserialize(BinaryReader reader)
	{
		// A false presence flag yields null without consuming further bytes, matching what
		// Serialize writes for null.
		if (!reader.ReadBoolean())
		{
			return null;
		}
		CmxRasterImage[] images = (CmxRasterImage[])SerializerRegistry2.ResolveSerializer(typeof(CmxRasterImage[])).Deserialize(reader);
		CmxProcedure procedure = (CmxProcedure)SerializerRegistry2.ResolveSerializer(typeof(CmxProcedure)).Deserialize(reader);
		float tileOffsetX = reader.ReadSingle();
		float tileOffsetY = reader.ReadSingle();
		float rcpOffset = reader.ReadSingle();
		TileOffsetTypes offsetType = (TileOffsetTypes)reader.ReadInt32();
		float patternWidth = reader.ReadSingle();
		float patternHeight = reader.ReadSingle();
		bool isRelative = reader.ReadBoolean();
		bool rotate = reader.ReadBoolean();
		return new CmxImageFill
		{
			Images = images,
			Procedure = procedure,
			TileOffsetX = tileOffsetX,
			TileOffsetY = tileOffsetY,
			RcpOffset = rcpOffset,
			OffsetType = offsetType,
			PatternWidth = patternWidth,
			PatternHeight = patternHeight,
			IsRelative = isRelative,
			Rotate180 = rotate
		};
	}
}
internal sealed partial class ImageDataCodec
{
	/// <summary>
	/// On first use, when the buffer size is 0, sets the size to 8192, creates ten empty segment
	/// states and passes ten to SetOffset5; a block that already has a size is left untouched, and
	/// the result is always true.
	/// </summary>
	public static bool EnsureBuffers(EncodedStreamInfo codeBlock, MemoryTracker tracker)
	{
		if (codeBlock.GetBufferSize() == 0)
		{
			codeBlock.SetBufferSize(8192u);
			uint segmentCount = 10u;
			StreamBufferState[] segments = new StreamBufferState[segmentCount];
			for (int i = 0; i < segmentCount; i++)
			{
				segments[i] = new StreamBufferState();
			}
			codeBlock.SetSegments(segments);
			codeBlock.SetOffset5(10u);
		}
		return true;
	}

	/// <summary>
	/// Sums, over the channels, bytes per sample times the area of the last resolution entry of
	/// that channel's tile component in the first image header.
	/// </summary>
	public static uint ComputeRawSize(Jpeg2000TileDecoder decoder)
	{
		uint total = 0u;
		DchItemCollection[] tileComponents = decoder.GetCodestream().GetImageHeaders()[0].GetLayers();
		ChannelMask[] channels = decoder.GetComponents().GetChannelMasks();
		for (int i = 0; i < decoder.GetComponents().GetChannelCount(); i++)
		{
			// Bits are rounded up to whole bytes: 12 bits gives 12 >> 3 = 1, plus one for the 4
			// leftover bits, so 2 bytes; 8 bits gives exactly 1.
			uint bytesPerSample = channels[i].GetCell7() >> 3;
			if ((channels[i].GetCell7() & 7u) > 0)
			{
				bytesPerSample++;
			}
			// Three-byte samples are widened to four, so a 24-bit channel counts 4 bytes per
			// sample.
			if (bytesPerSample == 3)
			{
				bytesPerSample = 4u;
			}
			FrameInfo4 resolution = tileComponents[i].GetItems()[(int)(tileComponents[i].GetItemCount() - 1)];
			total += bytesPerSample * (uint)((resolution.GetTop() - resolution.GetLeft()) * (resolution.GetBottom() - resolution.GetRight()));
		}
		return total;
	}

	/// <summary>
	/// One EncoderState2 with a fresh range decoder and bit reader is shared by all components; the
	/// loop covers GetFlags() components of the first header and stops at the first failure.
	/// </summary>
	public static bool DecodeBlocks(Jpeg2000TileDecoder decoder)
	{
		ImageHeader3[] headers = decoder.GetCodestream().GetImageHeaders();
		DchItemCollection[] tileComponents = headers[0].GetLayers();
		CodecState2[] componentStyles = decoder.GetCodingStyle().GetTiles();
		EncoderState2 state = new EncoderState2();
		state.SetRangeDecoder(new RangeDecoder());
		state.SetBitReader(new BitReader2());
		for (uint i = 0u; i < headers[0].GetFlags(); i++)
		{
			if (!DecodeComponent(ref state, tileComponents[(int)i], componentStyles[(int)i], decoder.GetMemoryTracker()))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The tile index and its coding style are set first because the later stages read both from
	/// the decoder; stages then run as packets, code blocks, components, inverse transform and DC
	/// shift, and the first failing stage returns false.
	/// </summary>
	public static bool DecodeImageData(Jpeg2000TileDecoder decoder, byte[] data, uint length, uint tileIndex, ScanState2 scanState, Jpeg2000TileDecoder2 monitor)
	{
		decoder.SetTileIndex(tileIndex);
		decoder.SetCodingStyle(decoder.GetColorSpace().GetEntries()[(int)tileIndex]);
		uint bytesRead = 0u;
		if (!DecodePackets(decoder, data, ref bytesRead, length, scanState, monitor.GetMemoryTracker()))
		{
			return false;
		}
		monitor.CheckTimeout();
		if (!DecodeBlocks(decoder))
		{
			return false;
		}
		monitor.CheckTimeout();
		if (!decoder.DecodeComponents())
		{
			return false;
		}
		monitor.CheckTimeout();
		if (!decoder.InverseTransform())
		{
			return false;
		}
		monitor.CheckTimeout();
		if (!decoder.ApplyDcShift())
		{
			return false;
		}
		monitor.CheckTimeout();
		return true;
	}

	/// <summary>
	/// Wraps the decoder's components and color space in a context holder and reads the packets of
	/// the current tile through ReadTilePackets.
	/// </summary>
	private static bool DecodePackets(Jpeg2000TileDecoder decoder, byte[] data, ref uint bytesRead, uint length, ScanState2 scanState, MemoryTracker tracker)
	{
		ContextHolder3 context = new ContextHolder3();
		context.SetPrimaryContext(decoder.GetComponents());
		context.SetSecondaryContext(decoder.GetColorSpace());
		if (!ReadTilePackets(context, decoder.GetTileIndex(), decoder.GetCodestream().GetImageHeaders(), data, ref bytesRead, length, scanState, tracker))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Passes cycle cleanup (2), significance (0), refinement (1), starting with cleanup, and the
	/// bit plane drops by one each time the cycle wraps back to significance.
	/// </summary>
	private static bool DecodeCodeBlock(EncoderState2 state, EncodedStreamInfo codeBlock, uint bandType, uint bitPlaneOffset, uint mode)
	{
		BitReader2 rawReader = state.GetBitReader();
		RangeDecoder decoder = state.GetRangeDecoder();
		byte useRaw = 0;
		if (!InitializeCodeBlock(ref state, (uint)(codeBlock.GetStartY() - codeBlock.GetStartX()), (uint)(codeBlock.GetEndY() - codeBlock.GetEndX())))
		{
			return false;
		}
		// With bitPlaneOffset 0 and Offset0 5 this is 4, so the first cleanup works on plane 5;
		// the plane then drops to 3, and the next significance, refinement and cleanup passes use
		// plane 4.
		int bitPlane = (int)bitPlaneOffset + (int)codeBlock.GetOffset0() - 1;
		uint passType = 2u;
		// The model table is cleared and three contexts get fixed starting settings; the same
		// sequence recurs after a pass when mode value 2 is set.
		decoder.ResetModels();
		decoder.SetModel(BitSymbols.UniformContext, 0u, 46);
		decoder.SetModel(BitSymbols.RunLengthContext, 0u, 3);
		decoder.SetModel(BitSymbols.ZeroContext, 0u, 4);
		// When a thread-local monitor exists, it is polled before each pass, and an interrupt
		// throws OperationInterruptedException.
		IInterruptMonitor interruptMonitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
		// Offset4 is the number of segments ReadPacketData filled, so only those segments are
		// visited.
		for (uint i = 0u; i < codeBlock.GetOffset4(); i++)
		{
			StreamBufferState segment = codeBlock.GetSegments()[(int)i];
			// Raw reading is decided once per segment, not per pass: mode & 1 must be set, the
			// current pass must be significance or refinement, and the bit plane must be at or
			// below Offset0 - 5.
			useRaw = ((bitPlane <= (int)(codeBlock.GetOffset0() - 1 - 4) && passType < 2 && (mode & 1) > 0) ? ((byte)1) : ((byte)0));
			// A segment without bytes is skipped whole, and its passes do not advance passType or
			// the bit plane.
			if (segment.Bytes() == null)
			{
				continue;
			}
			if (useRaw == 1)
			{
				// In raw mode the bit reader takes the segment bytes directly; otherwise the range
				// decoder is initialized on them, and a failed initialization aborts the block.
				rawReader.Reset(segment.Bytes(), segment.Length(), segment.OffsetC());
			}
			else if (!decoder.Initialize(segment.Bytes(), segment.Length(), segment.OffsetC()))
			{
				return false;
			}
			// OffsetB is the number of passes stored in this segment, as recorded by
			// ReadPacketData.
			for (uint pass = 0u; pass < segment.OffsetB(); pass++)
			{
				if (interruptMonitor != null && interruptMonitor.IsInterrupted)
				{
					throw new OperationInterruptedException(StringTable.GetString(1523010674));
				}
				switch (passType)
				{
				case 0u:
					if (useRaw == 1)
					{
						state.DecodeSignificancePassRaw(bitPlane + 1, (int)bandType, (int)mode);
					}
					else if ((mode & 8) > 0)
					{
						state.DecodeSignificancePassCausal(bitPlane + 1, (int)bandType);
					}
					else
					{
						state.DecodeSignificancePass(bitPlane + 1, (int)bandType);
					}
					break;
				case 1u:
					if (useRaw == 1)
					{
						state.DecodeRefinementPassRaw(bitPlane + 1, (int)mode);
					}
					else if ((mode & 8) > 0)
					{
						state.DecodeRefinementPassCausal(bitPlane + 1);
					}
					else
					{
						state.DecodeRefinementPass(bitPlane + 1);
					}
					break;
				case 2u:
					state.DecodeCleanupPass(bitPlane + 1, (int)bandType, (int)mode);
					break;
				}
				// With mode value 2 and arithmetic decoding, the models are reset after every
				// pass, so each pass starts from the same initial contexts.
				if ((mode & 2) > 0 && useRaw == 0)
				{
					decoder.ResetModels();
					decoder.SetModel(BitSymbols.UniformContext, 0u, 46);
					decoder.SetModel(BitSymbols.RunLengthContext, 0u, 3);
					decoder.SetModel(BitSymbols.ZeroContext, 0u, 4);
				}
				if (++passType == 3)
				{
					passType = 0u;
					bitPlane--;
				}
			}
		}
		return true;
	}

	private static bool DecodeComponent(ref EncoderState2 state, DchItemCollection tileComponent, CodecState2 style, MemoryTracker tracker)
	{
		// Row stride of the component buffer, X1 - X0.
		int width = tileComponent.GetX1() - tileComponent.GetX0();
		uint resolutionCount = tileComponent.GetItemCount();
		for (uint r = 0u; r < resolutionCount; r++)
		{
			FrameInfo4 resolution = tileComponent.GetItems()[(int)r];
			int bandCount = (int)resolution.GetFrameDelay();
			int precinctCount = (int)(resolution.GetFrameFlags() * resolution.GetFrameCount());
			for (uint bandIndex = 0u; bandIndex < bandCount; bandIndex++)
			{
				Layer band = resolution.GetLayers()[(int)bandIndex];
				float stepSize = band.GetStepSize();
				for (uint p = 0u; p < precinctCount; p++)
				{
					ImageHeaderData2 precinct = band.GetPrecincts()[(int)p];
					// Only the first Flags * Count entries of a precinct are decoded, even if the
					// entries array is longer.
					int blocksLeft = (int)(precinct.GetFlags() * precinct.GetCount());
					foreach (EncodedStreamInfo codeBlock in precinct.GetEntries())
					{
						if (blocksLeft-- == 0)
						{
							break;
						}
						if (!DecodeCodeBlock(state, codeBlock, band.GetBandType(), style.GetIndex(), style.GetMask()))
						{
							return false;
						}
						// Block position relative to its band, with GetStartX and GetEndX serving
						// as x and y origins as these getters return them.
						int x = codeBlock.GetStartX() - (int)band.GetX0();
						int y = codeBlock.GetEndX() - (int)band.GetY0();
						// Band-type bit 1 shifts x by the width of the previous resolution and bit
						// 2 shifts y by its height; if that resolution is 64 wide, a block at band
						// x 8 lands at column 72.
						if ((band.GetBandType() & 1) > 0)
						{
							FrameInfo4 previous = tileComponent.GetItems()[(int)r - 1];
							x += previous.GetTop() - previous.GetLeft();
						}
						if ((band.GetBandType() & 2) > 0)
						{
							FrameInfo4 previous = tileComponent.GetItems()[(int)r - 1];
							y += previous.GetBottom() - previous.GetRight();
						}
						int[] coefficients = state.GetCoefficients();
						int blockWidth = (int)state.GetWidth();
						int blockHeight = (int)state.GetHeight();
						// With a nonzero index, magnitudes at or above 2^index are shifted right
						// by index and the sign restored; with index 2 the threshold is 4, so -13
						// becomes -3 while 3 stays 3.
						if (style.GetIndex() > 0)
						{
							int threshold = 1 << (int)style.GetIndex();
							int index = 0;
							for (int row = 0; row < blockHeight; row++)
							{
								for (int col = 0; col < blockWidth; col++)
								{
									int coefficient = coefficients[index];
									int magnitude = Math.Abs(coefficient);
									if (magnitude >= threshold)
									{
										magnitude >>= (int)style.GetIndex();
										coefficients[index] = ((coefficient < 0) ? (-magnitude) : magnitude);
									}
									index++;
								}
							}
						}
						// PrepareData runs before each copy with the same shift that picks the
						// integer or float path below.
						tileComponent.PrepareData(style.GetShift(), tracker);
						if (style.GetShift() == 1)
						{
							IList<int> integerData = tileComponent.GetIntegerData();
							// Top-left buffer index of the block: width 100, x 8 and y 2 give 208,
							// and each block row adds 100.
							int target = y * width + x;
							int source = 0;
							int count = integerData.Count;
							for (int row = 0; row < blockHeight; row++)
							{
								// A column past the buffer end ends the row; a negative target or
								// exhausted coefficients skip the write but still advance the
								// source index.
								for (int col = 0; col < blockWidth && target + col < count; col++)
								{
									if (target + col < 0 || source >= coefficients.Length)
									{
										source++;
										continue;
									}
									int value = coefficients[source++];
									// Integer division truncates toward zero, so 7 becomes 3 and
									// -7 becomes -3.
									integerData[target + col] = value / 2;
								}
								target += width;
							}
						}
						else
						{
							IList<float> floatData = tileComponent.GetFloatData();
							int rowStart = y * width + x;
							int source = 0;
							int count = floatData.Count;
							for (int row = 0; row < blockHeight; row++)
							{
								int target = rowStart;
								for (int col = 0; col < blockWidth && target < count; col++, target++)
								{
									// Output is the coefficient times the band's step size: 12
									// with step 0.5 gives 6.0.
									floatData[target] = (float)coefficients[source] * stepSize;
									source++;
								}
								rowStart += width;
							}
						}
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Walks the same segments as ReadPacketData and updates their pass counters, but only totals
	/// the byte lengths without copying, so block state stays in step for later packets.
	/// </summary>
	private static bool SkipPacketData(ref ContextHolder3 context, ImageHeader3[] headers, StyleRecord packet, ref uint bytesSkipped, uint available, Measurement measurement)
	{
		FrameInfo4 resolution = headers[0].GetLayers()[(int)packet.GetTop()].GetItems()[(int)packet.GetRight()];
		bytesSkipped = 0u;
		Layer[] bands = resolution.GetLayers();
		for (int i = 0; i < resolution.GetFrameDelay(); i++)
		{
			Layer band = bands[i];
			if (band.GetX1() - band.GetX0() == 0 || band.GetY1() - band.GetY0() == 0)
			{
				continue;
			}
			ImageHeaderData2 precinct = band.GetPrecincts()[(int)packet.GetBottom()];
			uint blockCount = precinct.GetFlags() * precinct.GetCount();
			for (uint j = 0u; j < blockCount; j++)
			{
				EncodedStreamInfo codeBlock = precinct.GetEntries()[(int)j];
				// Offset2 holds the passes the header gave this block in this packet; zero means
				// the block is absent from it.
				if (codeBlock.GetOffset2() == 0)
				{
					continue;
				}
				uint segmentIndex = 0u;
				StreamBufferState segment;
				// A block seen for the first time starts at segment 0 with an empty buffer;
				// otherwise the last used segment continues unless it is full (OffsetA equals
				// OffsetD), in which case the next segment is opened.
				if (codeBlock.GetOffset3() == 0)
				{
					segment = codeBlock.GetSegments()[(int)segmentIndex];
					codeBlock.SetOffset3(codeBlock.GetOffset3() + 1);
					codeBlock.SetBufferLength(0u);
				}
				else
				{
					segment = codeBlock.GetSegments()[(int)codeBlock.GetOffset3() - 1];
					segmentIndex = codeBlock.GetOffset3() - 1;
					if (segment.OffsetA() == segment.OffsetD())
					{
						segmentIndex++;
						segment = codeBlock.GetSegments()[(int)segmentIndex];
						codeBlock.SetOffset3(codeBlock.GetOffset3() + 1);
					}
				}
				do
				{
					// Fails when this segment's byte length would run past the bytes available for
					// the packet.
					if (bytesSkipped + segment.OffsetF() > available)
					{
						return false;
					}
					bytesSkipped += segment.OffsetF();
					// OffsetA accumulates the passes placed in the segment and Offset2 counts down
					// the passes still to place; the loop moves to the next segment while any
					// remain.
					segment.OffsetA(segment.OffsetA() + segment.OffsetE());
					codeBlock.SetOffset2(codeBlock.GetOffset2() - segment.OffsetE());
					if (codeBlock.GetOffset2() > 0)
					{
						segmentIndex++;
						segment = codeBlock.GetSegments()[(int)segmentIndex];
						codeBlock.SetOffset3(codeBlock.GetOffset3() + 1);
					}
				}
				while (codeBlock.GetOffset2() > 0);
			}
		}
		return true;
	}

	/// <summary>
	/// Reads a packet header and, if it reports data, skips the body; bytesRead is the header
	/// length plus the body length.
	/// </summary>
	private static bool ReadPacketSkippingData(ref ContextHolder3 context, ImageHeader3[] headers, Jpeg2000EncoderState codingStyle, StyleRecord packet, byte[] data, int offset, ref uint bytesRead, uint available, Measurement measurement)
	{
		bool hasData = false;
		uint partLength = 0u;
		uint total = 0u;
		bytesRead = 0u;
		if (!ReadPacketHeader(ref context, headers, codingStyle, packet, ref hasData, data, offset, ref partLength, available, measurement))
		{
			return false;
		}
		total += partLength;
		// The header bytes are taken out of the budget before the body is skipped.
		available -= partLength;
		if (hasData)
		{
			partLength = 0u;
			if (!SkipPacketData(ref context, headers, packet, ref partLength, available, measurement))
			{
				return false;
			}
			total += partLength;
		}
		bytesRead = total;
		return true;
	}

	/// <summary>
	/// Appends each included block's segment bytes from data to the block's own buffer, after bytes
	/// from earlier packets, and records the passes and bytes each segment now holds; bytesRead is
	/// the body length consumed.
	/// </summary>
	private static bool ReadPacketData(ref ContextHolder3 context, ImageHeader3[] headers, StyleRecord packet, byte[] data, int offset, ref uint bytesRead, uint available, Measurement measurement, MemoryTracker tracker)
	{
		FrameInfo4 resolution = headers[0].GetLayers()[(int)packet.GetTop()].GetItems()[(int)packet.GetRight()];
		int start = offset;
		int position = start;
		for (uint i = 0u; i < resolution.GetFrameDelay(); i++)
		{
			Layer band = resolution.GetLayers()[(int)i];
			if (band.GetX1() - band.GetX0() == 0 || band.GetY1() - band.GetY0() == 0)
			{
				continue;
			}
			ImageHeaderData2 precinct = band.GetPrecincts()[(int)packet.GetBottom()];
			uint blockCount = precinct.GetFlags() * precinct.GetCount();
			for (uint j = 0u; j < blockCount; j++)
			{
				EncodedStreamInfo codeBlock = precinct.GetEntries()[(int)j];
				StreamBufferState[] segments = codeBlock.GetSegments();
				if (codeBlock.GetOffset2() == 0)
				{
					continue;
				}
				uint segmentIndex = 0u;
				StreamBufferState segment;
				if (codeBlock.GetOffset3() == 0)
				{
					segmentIndex = 0u;
					segment = segments[segmentIndex];
					codeBlock.SetOffset3(codeBlock.GetOffset3() + 1);
					codeBlock.SetBufferLength(0u);
				}
				else
				{
					segmentIndex = codeBlock.GetOffset3() - 1;
					segment = segments[segmentIndex];
					if (segment.OffsetA() == segment.OffsetD())
					{
						segmentIndex++;
						segment = segments[segmentIndex];
						codeBlock.SetOffset3(codeBlock.GetOffset3() + 1);
					}
				}
				do
				{
					// Computed in long so that position plus length cannot wrap around int before
					// the bound check.
					if (position + (long)segment.OffsetF() > offset + (long)available)
					{
						return false;
					}
					uint requiredSize = codeBlock.GetBufferLength() + segment.OffsetF();
					// The copy writes up to BufferLength + OffsetF bytes, so the size is raised to
					// that amount first.
					if (requiredSize > codeBlock.GetBufferSize())
					{
						codeBlock.SetBufferSize(requiredSize);
					}
					Array.Copy(data, position, codeBlock.GetBuffer(), (int)codeBlock.GetBufferLength(), (int)segment.OffsetF());
					// Buffer(codeBlock) is called only while the segment holds no passes yet, that
					// is, on its first fill.
					if (segment.OffsetA() == 0)
					{
						segment.Buffer(codeBlock);
					}
					position += (int)segment.OffsetF();
					segment.OffsetA(segment.OffsetA() + segment.OffsetE());
					codeBlock.SetOffset2(codeBlock.GetOffset2() - segment.OffsetE());
					// OffsetB tracks the total passes in the segment and OffsetC the total bytes,
					// which DecodeCodeBlock passes on to its readers.
					segment.OffsetB(segment.OffsetA());
					codeBlock.SetBufferLength(codeBlock.GetBufferLength() + segment.OffsetF());
					segment.OffsetC(segment.OffsetC() + segment.OffsetF());
					if (codeBlock.GetOffset2() > 0)
					{
						segmentIndex++;
						segment = segments[segmentIndex];
						codeBlock.SetOffset3(codeBlock.GetOffset3() + 1);
					}
				}
				while (codeBlock.GetOffset2() > 0);
				// Offset4 takes the number of segments in use, which bounds the segment loop in
				// DecodeCodeBlock.
				codeBlock.SetOffset4(codeBlock.GetOffset3());
			}
		}
		bytesRead = (uint)(position - start);
		return true;
	}

	/// <summary>
	/// Parses one packet header into per-block pass counts and segment byte lengths; the bits come
	/// from data or from a separate header buffer, and the packet position advances only in the
	/// in-stream case.
	/// </summary>
	private static bool ReadPacketHeader(ref ContextHolder3 context, ImageHeader3[] headers, Jpeg2000EncoderState codingStyle, StyleRecord packet, ref bool hasData, byte[] data, int offset, ref uint bytesRead, uint available, Measurement measurement)
	{
		// An offset at the end of data counts as success with nothing read, leaving hasData and
		// bytesRead as the caller set them.
		if (data.Length == offset)
		{
			return true;
		}
		int start = offset;
		int position = start;
		ImageInfo info = context.GetSecondaryContext();
		FrameInfo4 resolution = headers[0].GetLayers()[(int)packet.GetTop()].GetItems()[(int)packet.GetRight()];
		int bandIndex = 0;
		// When GetPitch is 0, both tag trees of each nonempty band's precinct are reset and each
		// block's Offset3 and Offset4 are cleared, so every block counts as never included.
		if (packet.GetPitch() == 0)
		{
			Layer band = resolution.GetLayers()[bandIndex];
			uint next;
			for (uint i = 0u; i < resolution.GetFrameDelay(); i = next + 1)
			{
				if (band.GetX1() - band.GetX0() != 0 && band.GetY1() - band.GetY0() != 0)
				{
					ImageHeaderData2 precinct = band.GetPrecincts()[(int)packet.GetBottom()];
					FrameHeader tree = precinct.GetPrimary();
					ResetTagTree(ref tree);
					precinct.SetPrimary(tree);
					tree = precinct.GetSecondary();
					ResetTagTree(ref tree);
					int blockIndex = 0;
					EncodedStreamInfo codeBlock = ((precinct.GetEntries() != null && precinct.GetEntries().Length != 0) ? precinct.GetEntries()[blockIndex] : null);
					uint blockCount = precinct.GetFlags() * precinct.GetCount();
					for (uint j = 0u; j < blockCount; j++)
					{
						codeBlock.SetOffset3(0u);
						codeBlock.SetOffset4(0u);
						blockIndex++;
						if (blockIndex < precinct.GetEntries().Length)
						{
							codeBlock = precinct.GetEntries()[blockIndex];
						}
					}
				}
				bandIndex++;
				if (bandIndex < resolution.GetLayers().Length)
				{
					band = resolution.GetLayers()[bandIndex];
				}
				next = i;
			}
		}
		// With coding-style flag value 2, a six-byte segment starting 0xFF 0x91 before the header
		// is stepped over when at least six bytes are available.
		if ((codingStyle.GetTileIndex() & 2u) == 2u && available >= 6 && data[position] == byte.MaxValue && data[position + 1] == 145)
		{
			position += 6;
		}
		RenderState5 reader = new RenderState5();
		uint remaining = 0u;
		// Header bits come from info's header buffer when its scale is 1, from the coding style's
		// encoded data when the scale exponent is 1, and otherwise from data at the current
		// position; info's base offset or limit is then advanced by the bytes consumed.
		bool usesSeparateHeaders = info.GetScale() == 1 || codingStyle.GetScaleExponent() == 1;
		int headerStart;
		int readPosition;
		if (info.GetScale() == 1)
		{
			headerStart = (int)info.GetBaseOffset();
			readPosition = headerStart;
			remaining = info.GetCapacity();
		}
		else if (codingStyle.GetScaleExponent() == 1)
		{
			headerStart = (int)info.GetLimit();
			readPosition = headerStart;
			remaining = codingStyle.GetYOffset();
		}
		else
		{
			headerStart = position;
			readPosition = headerStart;
			remaining = (uint)(int)((long)start + (long)available - readPosition);
		}
		byte[] buffer = data;
		if (info.GetScale() == 1)
		{
			buffer = info.GetHeader();
		}
		else if (codingStyle.GetScaleExponent() == 1)
		{
			buffer = codingStyle.GetEncodedData();
		}
		BitReader5.SetBuffer(ref reader, buffer, readPosition, (int)remaining);
		// A leading 0 bit marks an empty packet: stuffing is skipped, a trailing 0xFF 0x92 pair is
		// stepped over under flag value 4, the offsets advance, and the method returns with
		// hasData false.
		if (BitReader5.ReadBits(ref reader, 1u) == 0)
		{
			BitReader5.SkipStuffing(ref reader);
			readPosition += (int)BitReader5.GetPosition(reader);
			if ((codingStyle.GetTileIndex() & 4u) == 4u && available >= 2 && buffer[readPosition] == byte.MaxValue && buffer[readPosition + 1] == 146)
			{
				readPosition += 2;
			}
			uint consumed = (uint)(readPosition - headerStart);
			if (!usesSeparateHeaders)
			{
				position += (int)consumed;
			}
			if (info.GetScale() == 1)
			{
				info.SetBaseOffset(info.GetBaseOffset() + consumed);
			}
			else if (codingStyle.GetScaleExponent() == 1)
			{
				info.SetLimit(info.GetLimit() + consumed);
			}
			if (measurement != null)
			{
				measurement.SetSecondValue(position - start);
			}
			hasData = false;
			bytesRead = (uint)(position - start);
			return true;
		}
		for (uint i = 0u; i < resolution.GetFrameDelay(); i++)
		{
			Layer currentBand = resolution.GetLayers()[(int)i];
			if (currentBand.GetX1() - currentBand.GetX0() == 0 || currentBand.GetY1() - currentBand.GetY0() == 0)
			{
				continue;
			}
			ImageHeaderData2 currentPrecinct = currentBand.GetPrecincts()[(int)packet.GetBottom()];
			uint currentBlockCount = currentPrecinct.GetFlags() * currentPrecinct.GetCount();
			for (uint j = 0u; j < currentBlockCount; j++)
			{
				EncodedStreamInfo currentBlock = currentPrecinct.GetEntries()[(int)j];
				int included;
				// A block not yet included decodes inclusion from the first tag tree with
				// threshold GetPitch() + 1; a block already included needs a single bit.
				if (currentBlock.GetOffset3() == 0)
				{
					FrameHeader inclusionTree = currentPrecinct.GetPrimary();
					included = BitReader5.DecodeTree(ref reader, ref inclusionTree, j, (int)(packet.GetPitch() + 1));
					currentPrecinct.SetPrimary(inclusionTree);
				}
				else
				{
					included = BitReader5.ReadBits(ref reader, 1u);
				}
				// An excluded block gets zero passes, so both data readers skip it.
				if (included == 0)
				{
					currentBlock.SetOffset2(0u);
					continue;
				}
				if (currentBlock.GetOffset3() == 0)
				{
					// Zero bit planes are counted by querying the second tree at rising thresholds
					// until it answers nonzero; a band maximum of 8 with 2 zero planes gives
					// Offset0 = 7, and Offset1 starts at 3.
					uint zeroBitPlanes = 0u;
					for (FrameHeader zeroTree = currentPrecinct.GetSecondary(); BitReader5.DecodeTree(ref reader, ref zeroTree, j, (int)zeroBitPlanes) == 0; zeroBitPlanes++)
					{
					}
					currentBlock.SetOffset0((uint)(currentBand.GetMaxBitPlanes() + 1) - zeroBitPlanes);
					currentBlock.SetOffset1(3u);
				}
				// Offset2 receives the block's pass count; Offset1 then grows by a unary-coded
				// increment and is the base bit count for the length fields.
				currentBlock.SetOffset2((uint)BitReader5.ReadCodeLength(ref reader));
				uint lengthIncrement = BitReader5.ReadUnaryCount(ref reader);
				currentBlock.SetOffset1(currentBlock.GetOffset1() + lengthIncrement);
				uint segmentIndex = 0u;
				// A first inclusion allocates segment 0 with last argument 1; later packets
				// continue the last segment unless it is full, in which case the next one is
				// allocated.
				if (currentBlock.GetOffset3() == 0)
				{
					if (!AllocateSegment(ref currentBlock, segmentIndex, codingStyle.GetTiles()[(int)packet.GetTop()].GetMask(), 1u))
					{
						return false;
					}
				}
				else
				{
					segmentIndex = currentBlock.GetOffset3() - 1;
					if (currentBlock.GetSegments()[(int)segmentIndex].OffsetA() == currentBlock.GetSegments()[(int)segmentIndex].OffsetD())
					{
						segmentIndex++;
						if (!AllocateSegment(ref currentBlock, segmentIndex, codingStyle.GetTiles()[(int)packet.GetTop()].GetMask(), 0u))
						{
							return false;
						}
					}
				}
				int passesLeft = (int)currentBlock.GetOffset2();
				do
				{
					// Passes are split across segments by the room left in each (OffsetD -
					// OffsetA), and each part's byte length is read in Offset1 plus
					// MathUtils2.Log2 of its pass count bits; Offset1 of 3 and a Log2 result of 2
					// read five bits.
					currentBlock.GetSegments()[(int)segmentIndex].OffsetE((uint)Math.Min((int)(currentBlock.GetSegments()[(int)segmentIndex].OffsetD() - currentBlock.GetSegments()[(int)segmentIndex].OffsetA()), passesLeft));
					currentBlock.GetSegments()[(int)segmentIndex].OffsetF((uint)BitReader5.ReadBits(ref reader, currentBlock.GetOffset1() + MathUtils2.Log2(currentBlock.GetSegments()[(int)segmentIndex].OffsetE())));
					passesLeft -= (int)currentBlock.GetSegments()[(int)segmentIndex].OffsetE();
					if (passesLeft > 0)
					{
						segmentIndex++;
						if (!AllocateSegment(ref currentBlock, segmentIndex, codingStyle.GetTiles()[(int)packet.GetTop()].GetMask(), 0u))
						{
							return false;
						}
					}
				}
				while (passesLeft > 0);
			}
		}
		// If SkipStuffing reports failure, the whole header is rejected.
		if (!BitReader5.SkipStuffing(ref reader))
		{
			return false;
		}
		long headerLength = (int)BitReader5.GetPosition(reader);
		readPosition += (int)headerLength;
		if (!usesSeparateHeaders)
		{
			position += (int)headerLength;
		}
		// The same optional trailing 0xFF 0x92 pair as in the empty case; the packet position
		// moves past it only for an in-stream header.
		if ((codingStyle.GetTileIndex() & 4u) == 4u && available >= 2 && buffer[readPosition] == byte.MaxValue && buffer[readPosition + 1] == 146)
		{
			readPosition += 2;
			if (!usesSeparateHeaders)
			{
				position += 2;
			}
		}
		uint headerConsumed = (uint)(readPosition - headerStart);
		if (info.GetScale() == 1)
		{
			info.SetBaseOffset(info.GetBaseOffset() + headerConsumed);
		}
		else if (codingStyle.GetScaleExponent() == 1)
		{
			info.SetLimit(info.GetLimit() + headerConsumed);
		}
		// When supplied, measurement receives the bytes this header consumed in data.
		if (measurement != null)
		{
			measurement.SetSecondValue(position - start);
		}
		hasData = true;
		bytesRead = (uint)(position - start);
		return true;
	}

	/// <summary>
	/// Reads the header and, when it reports data and bytes remain, the body; bytesRead is their
	/// sum, so a header with data but no bytes left counts the header alone.
	/// </summary>
	private static bool ReadPacket(ref ContextHolder3 context, ImageHeader3[] headers, Jpeg2000EncoderState codingStyle, StyleRecord packet, byte[] data, int offset, ref uint bytesRead, uint available, Measurement measurement, MemoryTracker tracker)
	{
		bool hasData = false;
		uint partLength = 0u;
		uint total = 0u;
		int position = offset;
		bytesRead = 0u;
		if (!ReadPacketHeader(ref context, headers, codingStyle, packet, ref hasData, data, position, ref partLength, available, measurement))
		{
			return false;
		}
		position += (int)partLength;
		total += partLength;
		available -= partLength;
		if (hasData && available > 0)
		{
			partLength = 0u;
			if (!ReadPacketData(ref context, headers, packet, data, position, ref partLength, available, measurement, tracker))
			{
				return false;
			}
			total += partLength;
		}
		bytesRead = total;
		return true;
	}

	/// <summary>
	/// Sets offset 999, size 0 and CRC 0 on the first GetDepth() nodes; a null tree is left as is.
	/// </summary>
	private static void ResetTagTree(ref FrameHeader tree)
	{
		if (tree == null)
		{
			return;
		}
		int index = 0;
		ListNode[] nodes = tree.GetEntries();
		for (uint i = 0u; i < tree.GetDepth(); i++)
		{
			ListNode node = nodes[index];
			node.SetOffset(999);
			node.SetSize(0);
			node.SetCrc(0u);
			index++;
		}
	}
}
/// <summary>
/// Maps string keys to code tables built from string arrays; a key is filled once, and later adds
/// for the same key are ignored.
/// </summary>
internal sealed class TableRegistry
{
	private Dictionary<string, CodeTable> tables;

	private object syncRoot = new object();

	internal TableRegistry()
	{
		tables = new Dictionary<string, CodeTable>();
	}

	public void AddEntry(string key, string[] values)
	{
		// The unlocked check avoids the lock for existing keys; the second check under the lock
		// stops two AddEntry calls from adding one key, which Dictionary.Add would reject with an
		// exception.
		if (!tables.ContainsKey(key))
		{
			lock (syncRoot)
			{
				if (!tables.ContainsKey(key))
				{
					CodeTable table = new CodeTable();
					for (int i = 0; i < values.Length; i++)
					{
						// Entry i of the table receives values[i], so positions follow the array
						// order.
						table.SetEntry(i, values[i]);
					}
					tables.Add(key, table);
				}
			}
		}
	}

	/// <summary>
	/// An unknown key gives null rather than an exception.
	/// </summary>
	internal CodeTable GetEntry(string key)
	{
		if (tables.ContainsKey(key))
		{
			return tables[key];
		}
		return null;
	}
}
internal sealed class LayoutAdjuster
{
	private TrueTypeFont font;

	internal LayoutAdjuster(TrueTypeFont font)
	{
		this.font = font;
	}

	/// <summary>
	/// Sets each glyph's first counter to the font's advance width, except that with
	/// zero-mark-advances on, glyphs in GDEF class 3 (mark glyphs in OpenType) get 0.
	/// </summary>
	public void ApplyColorIndices(ScanSource source)
	{
		foreach (IndexedEntry3 item in source.GetGlyphs())
		{
			if (source.GetZeroMarkAdvances() && font.GetTableDirectory().GetGdefTable().GetGlyphClassDefinition().GetClass(item.GetEntry()) == 3)
			{
				item.GetMetadata().SetFirstCounter(0);
			}
			else
			{
				item.GetMetadata().SetFirstCounter((int)font.GetStyle().GetAdvanceWidth(item.GetEntry()));
			}
		}
	}

	public void OffsetLayout(ScanSource source)
	{
		// For glyph i, adds the sixth counter to the first and the fourth to the second, and
		// subtracts the fifth from the third.
		for (int i = 0; i < source.GetCount(); i++)
		{
			IndexedEntry3 item = source.GetItem(i);
			CounterSet counters = item.GetMetadata();
			counters.SetFirstCounter(counters.GetFirstCounter() + item.GetMetadata().GetSixthCounter());
			CounterSet counters2 = source.GetItem(i).GetMetadata();
			counters2.SetSecondCounter(counters2.GetSecondCounter() + item.GetMetadata().GetFourthCounter());
			CounterSet counters3 = source.GetItem(i).GetMetadata();
			counters3.SetThirdCounter(counters3.GetThirdCounter() - item.GetMetadata().GetFifthCounter());
		}
	}
}
