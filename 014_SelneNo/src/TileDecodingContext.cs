/*
 * Decodes one block from a bit stream. It reads a one-byte header of bit fields and an optional
 * attribute byte, then determines the block's byte size and dispatches on the 4-bit Weight field
 * to a type-specific reader. Afterwards it consumes any bits the reader left unread so the stream
 * ends at the block's boundary. BitReader does the reading, while Source reports and skips the
 * position. The short cache is shared with the frame decoders and the encoder context, and several
 * block types attach their result to the last collector of the image's last element.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Avif;

internal class TileDecodingContext
{
	protected AvifImage image;

	protected BitStreamReader Source;

	protected CodecContext Options;

	protected BitStreamReader3 BitReader;

	private readonly Dictionary<int, short> cache;

	public TileDecodingContext(BitStreamReader3 bs, BitStreamReader acr, AvifImage aiv, CodecContext ijf)
	{
		cache = new Dictionary<int, short>();
		BitReader = bs;
		Source = acr;
		image = aiv;
		Options = ijf;
	}

	private short GetMaskBits()
	{
		EncodedBlock encodedBlock = image.GetImageInfo().GetEncodedBlock();
		if (encodedBlock != null)
		{
			return encodedBlock.MaskBits;
		}
		return 0;
	}

	public RenderState DecodeBlock(uint atotalCellsCount)
	{
		RenderState outerCell = new RenderState();
		RenderState8 header = ReadHeader();
		outerCell.SetTransform(header);
		checked
		{
			if (header.IsUnderlined)
			{
				outerCell.SetFlags(BitReader.ReadVarUInt());
			}
			else
			{
				// Without an explicit size, the payload size in bytes is the remaining count minus
				// the header byte, and minus the attribute byte when it is present. For example,
				// 20 with attributes gives 18. In the checked context a count of 0 throws
				// OverflowException.
				outerCell.SetFlags((uint)((long)(atotalCellsCount - 1u) - (header.IsVisible ? 1 : 0)));
			}
			// The start position is taken after the size, so the bits consumed by the
			// type-specific reader can be measured.
			long num = (long)Source.BitPosition();
			// For types other than 1 and 2 with a non-zero mask and attributes present, the block
			// is kept only if both selected mask bits are set. For example, blue 3 and green 1
			// test bits 3 and 9. Otherwise the block's bytes are skipped and null is returned.
			if (header.Weight != 1 && header.Weight != 2 && GetMaskBits() != 0 && header.IsVisible)
			{
				outerCell.SetIsReversed(((GetMaskBits() >> header.Attributes.GetBlue()) & 1) > 0);
				outerCell.SetIsClipped(((GetMaskBits() >> (header.Attributes.GetGreen() + 8)) & 1) > 0);
				if (!outerCell.GetIsReversed() || !outerCell.GetIsClipped())
				{
					SkipBlock(outerCell);
					return null;
				}
			}
			if (header.Weight == 1)
			{
				ParameterParser parameterParser = new ParameterParser(outerCell, BitReader);
				outerCell = parameterParser.ReadParameters();
			}
			else if (header.Weight == 2)
			{
				outerCell = new StateBlock2(outerCell);
				image.GetImageInfo().GetRenderState().CopyFrom(outerCell);
			}
			else if (header.Weight == 3)
			{
				TileDecoder2 frameDecoder = new TileDecoder2(outerCell, BitReader, image, Options, Options.GetFrameBuffer(), cache, Source);
				outerCell = frameDecoder.DecodeFrame();
				// Types 3, 4 and 6 index Count - 1, so the image needs at least one element with
				// at least one collector.
				Element3 element = image.GetImageInfo().Elements[image.GetImageInfo().Elements.Count - 1];
				element.Collectors[element.Collectors.Count - 1].GetRoot().AddNode(outerCell);
			}
			else if (header.Weight == 7)
			{
				TileDecoder2 frameDecoder2 = new TileDecoder2(outerCell, BitReader, image, Options, Options.GetFrameBuffer(), cache, Source);
				outerCell = frameDecoder2.DecodeFrame();
			}
			else if (header.Weight == 4)
			{
				AvifTileDecoder tileDecoder = new AvifTileDecoder(outerCell, image, BitReader, Source, Options);
				outerCell = tileDecoder.DecodeTile((int)outerCell.GetFlags());
				Element3 element2 = image.GetImageInfo().Elements[image.GetImageInfo().Elements.Count - 1];
				element2.Collectors[element2.Collectors.Count - 1].GetRoot().GetGrids().Add(outerCell);
			}
			else if (header.Weight == 5)
			{
				AvifPropertyReader propertyReader = new AvifPropertyReader(outerCell, BitReader, image, Source, Options);
				outerCell = propertyReader.ParseProperties();
			}
			else if (header.Weight == 6)
			{
				AvifEncoderContext encoderContext = new AvifEncoderContext(outerCell, BitReader, Source, image, Options, cache);
				Element3 element3 = image.GetImageInfo().Elements[image.GetImageInfo().Elements.Count - 1];
				// A new collector is started when the current one already builds a result;
				// otherwise the current one is reused.
				if (element3.Collectors[element3.Collectors.Count - 1].Build() != null)
				{
					NodeCollector collector = new NodeCollector();
					collector.SetRoot(encoderContext.GetOutputBuffer());
					element3.Collectors.Add(collector);
				}
				else
				{
					element3.Collectors[element3.Collectors.Count - 1].SetRoot(encoderContext.GetOutputBuffer());
				}
				outerCell = encoderContext.EncodeImage((int)outerCell.GetFlags());
			}
			else if (header.Weight == 8)
			{
				AvifConfigReader configReader = new AvifConfigReader(outerCell, BitReader, Source, image, Options);
				outerCell = configReader.ReadConfiguration();
			}
			else if (header.Weight == 15)
			{
				PayloadReader payloadReader = new PayloadReader(outerCell, BitReader);
				outerCell = payloadReader.ReadPayload();
			}
			else
			{
				outerCell = new RawBox(outerCell);
			}
			// With a declared size of 10 bytes and 50 bits read, 30 bits are skipped. Types 4, 6
			// and 8 are not padded this way.
			long num2 = (long)Source.BitPosition() - num;
			if (outerCell.GetFlags() > 0 && header.Weight != 4 && header.Weight != 8 && header.Weight != 6)
			{
				SkipRemainingBits((int)((long)(outerCell.GetFlags() * 8u) - num2));
			}
			return outerCell;
		}
	}

	protected void AlignToByte()
	{
		// Reads single bits through BitReader until Source's position is a multiple of 8.
		while ((Source.BitPosition() & 7) > 0)
		{
			BitReader.ReadBits(1);
		}
	}

	private void SkipBlock(RenderState outerCell)
	{
		// The checked multiply throws when the byte size times 8 exceeds int.
		Source.SkipBits(checked((int)(outerCell.GetFlags() * 8)));
	}

	private RenderState8 ReadHeader()
	{
		// The header is 8 bits, read in this order: 1, 4, 1, 1, 1.
		bool isItalic = BitReader.ReadBits(1) != 0;
		byte weight = checked((byte)BitReader.ReadBits(4));
		bool isVisible = BitReader.ReadBits(1) != 0;
		bool isUnderlined = BitReader.ReadBits(1) != 0;
		bool isBold = BitReader.ReadBits(1) != 0;
		ColorTriplet attributes = new ColorTriplet();
		if (isVisible)
		{
			attributes = ReadColorTriplet();
		}
		return new RenderState8
		{
			Attributes = attributes,
			IsVisible = isVisible,
			IsItalic = isItalic,
			IsUnderlined = isUnderlined,
			IsBold = isBold,
			Weight = weight
		};
	}

	private ColorTriplet ReadColorTriplet()
	{
		// The three fields take 3, 2 and 3 bits, read in blue, green, red order.
		byte blue = checked((byte)BitReader.ReadBits(3));
		byte green = checked((byte)BitReader.ReadBits(2));
		byte red = checked((byte)BitReader.ReadBits(3));
		ColorTriplet triplet = new ColorTriplet();
		triplet.SetRed(red);
		triplet.SetGreen(green);
		triplet.SetBlue(blue);
		return triplet;
	}

	private void SkipRemainingBits(int v)
	{
		// One bit is read before the loop, so the total read is v when v is positive and 1
		// otherwise.
		BitReader.ReadBits(1);
		for (v = checked(v - 1); v > 0; v = checked(v - 1))
		{
			BitReader.ReadBits(1);
		}
	}
}
