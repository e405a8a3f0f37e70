/*
 * Recognises a descriptor by two fixed big-endian values and reads it into a
 * GradientOverlayEffect. ReadHeader checks a length field and hands the stream to ReadDescriptor.
 * ReadDescriptor loads keyed blocks one by one and routes each known key to an effect setter.
 * ReadHeader then seeks past the descriptor, so the stream ends up after it.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[Tag]
internal sealed class PsdDescriptorReader : IStreamProbe
{
	/// <summary>
	/// Reads eight bytes from the current stream position. The second value is checked only when
	/// the first matches its constant, and a short read returns false.
	/// </summary>
	public bool IsValidHeader(StreamContainer data, int length)
	{
		int version = 0;
		bool result = false;
		byte[] buf = new byte[8];
		if (data.Read(buf) == 8)
		{
			int signature = ByteOrderConverter.ReadInt32BigEndian(buf, 0);
			int declaredVersion = ByteOrderConverter.ReadInt32BigEndian(buf, 4);
			if (signature == 943868237)
			{
				version = declaredVersion;
			}
			result = 1197753964 == version;
		}
		return result;
	}

	public ResourceBase ReadHeader(StreamContainer data, int length)
	{
		int headerOffset = 8;
		// Reading starts at the fixed offset 8, not at the current position. The first four bytes
		// read give the descriptor length, and the next four must equal 16.
		data.Seek(headerOffset, SeekOrigin.Begin);
		byte[] header = PsdIoHelpers.ReadBytes(data, 8L);
		int descriptorLength = ByteOrderConverter.ReadInt32BigEndian(header, 0);
		if (ByteOrderConverter.ReadInt32BigEndian(header, 4) != 16)
		{
			throw new PsdImageException("Broken PSD filter data. ProfileData length does not match declared length");
		}
		GradientOverlayEffect effect = new GradientOverlayEffect();
		ReadDescriptor(data, effect);
		// Seeks to the descriptor's end measured from offset 12, whatever ReadDescriptor actually
		// consumed.
		data.Seek(headerOffset + 4 + descriptorLength, SeekOrigin.Begin);
		return effect;
	}

	private static void ReadDescriptor(StreamContainer container, GradientOverlayEffect filter)
	{
		// The leading string and the class identifier are read only to move the stream forward,
		// and their values are discarded.
		PsdIoHelpers.ReadSwappedUnicodeString(container);
		new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(container));
		int count = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(container, 4L), 0);
		for (int i = 0; i < count; i++)
		{
			KeyedStreamBlock block = FormatHandlerRegistry2.LoadImage(container.Stream);
			string text = block.GetKeyName().GetClassName();
			if (text != null)
			{
				int length = text.Length;
				if (length == 4)
				{
					// Keys are first narrowed by their second character and then compared in full.
					// On a match, the block is cast to the type expected for that key, and
					// continue skips the unknown-structure fallback. A block of the wrong type for
					// its key throws an InvalidCastException.
					switch (text[1])
					{
					case 'l':
						if (text == StringDecoder.DecodeString(312975205))
						{
							BoolRecord alignRecord = (BoolRecord)block;
							filter.AlignWithLayer = alignRecord.GetFlag();
							continue;
						}
						break;
					case 'f':
						if (text == StringDecoder.DecodeString(312975119))
						{
							ClassDefinition offsetDefinition = (ClassDefinition)block;
							filter.SetOffset(Offset3.FromShape(offsetDefinition));
							continue;
						}
						break;
					case 'c':
						if (text == StringDecoder.DecodeString(312975106))
						{
							UnitValue2 scaleValue = (UnitValue2)block;
							// The cast truncates the scale to an int.
							filter.SetScale((int)scaleValue.GetValue());
							continue;
						}
						break;
					case 'v':
						if (text == StringDecoder.DecodeString(312975195))
						{
							BoolRecord reverseRecord = (BoolRecord)block;
							filter.Reverse = reverseRecord.GetFlag();
							continue;
						}
						break;
					case 't':
						if (text == StringDecoder.DecodeString(312975214))
						{
							BoolRecord ditherRecord = (BoolRecord)block;
							filter.Dither = ditherRecord.GetFlag();
							continue;
						}
						break;
					case 'n':
						if (text == StringDecoder.DecodeString(312975290))
						{
							UnitValue2 angleValue = (UnitValue2)block;
							filter.SetAngle(angleValue.GetValue());
							continue;
						}
						break;
					case 'y':
						if (text == StringDecoder.DecodeString(312975281))
						{
							EnumTypeRecord typeRecord = (EnumTypeRecord)block;
							filter.GradientType = PixelBufferOps.GetGradientType(typeRecord);
							continue;
						}
						break;
					case 'r':
						if (text == StringDecoder.DecodeString(312975224))
						{
							GradientDocument gradient = GradientDocument.FromDocument((ClassDefinition)block);
							// Both arrays are sized from the gradient's stop counts and then
							// filled in order.
							filter.SetColorPoints(new IGradientStop[gradient.GetColorStops().Count]);
							filter.SetTransparencyPoints(new TransparencyPoint[gradient.GetOpacityStops().Count]);
							for (int n = 0; n < gradient.GetColorStops().Count; n++)
							{
								filter.GetColorPoints()[n] = gradient.GetColorStops()[n];
							}
							for (int o = 0; o < gradient.GetOpacityStops().Count; o++)
							{
								filter.GetTransparencyPoints()[o] = gradient.GetOpacityStops()[o];
							}
							filter.SetGradientName(gradient.GetName());
							filter.SetGradientInterval(gradient.GetWidth());
							continue;
						}
						break;
					}
				}
			}
			// Blocks with no name, with a name that is not four characters long, or with no
			// matching key are kept as unknown structures.
			filter.AddUnknownStructure(block);
		}
	}
}
