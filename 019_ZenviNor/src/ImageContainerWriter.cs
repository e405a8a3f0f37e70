/*
 * Writes the header of a boxed image file around a color profile, then patches the content box
 * length once the body is written. Initialize copies dimensions, channel count, per-channel values
 * and color settings from a StateBlock2 into the instance. ReadFrom writes the signature, file
 * type and header boxes, reserves eight bytes at the offset kept in contentBoxPosition, and passes
 * the stream to the profile. WriteTo lets the profile finish, then seeks back to fill in that box,
 * so these calls must run in this order on one instance and one seekable stream.
 */
using System;
using System.IO;

internal sealed class ImageContainerWriter
{
	/// <summary>
	/// Held per instance: ReserveContentBox records the offset here and WriteTo patches it.
	/// </summary>
	private long contentBoxPosition;

	/// <summary>
	/// Brand, minor version and the compatibility list are written, in this order, into the file
	/// type box.
	/// </summary>
	private uint brand;

	private uint minorVersion;

	private uint compatibilityCount;

	private uint[] compatibilityList;

	private FontTableData.StreamHeader mainInfo;

	private bool sourceFlag;

	private DecodeContext imageSource;

	private ColorProfile profile;

	private uint frameHeight;

	private uint frameWidth;

	private uint channelCount;

	private uint flags;

	private ValueTriple2[] channels;

	private uint layerType;

	private uint layerCount;

	private uint pixelOffset;

	private uint blendMode;

	private uint channelFlags;

	private uint extraFlags;

	private uint reservedValue;

	public ColorProfile GetProfile()
	{
		return this.profile;
	}

	public void SetProfile(ColorProfile value)
	{
		profile = value;
	}

	public uint GetFrameHeight()
	{
		return this.frameHeight;
	}

	public void SetFrameHeight(uint value)
	{
		frameHeight = value;
	}

	public uint GetFrameWidth()
	{
		return this.frameWidth;
	}

	public void SetFrameWidth(uint value)
	{
		frameWidth = value;
	}

	public uint GetChannelCount()
	{
		return this.channelCount;
	}

	public void SetChannelCount(uint value)
	{
		channelCount = value;
	}

	public uint GetFlags()
	{
		return this.flags;
	}

	public void SetFlags(uint value)
	{
		flags = value;
	}

	public ValueTriple2[] GetChannels()
	{
		return this.channels;
	}

	public void SetChannels(ValueTriple2[] value)
	{
		channels = value;
	}

	public DecodeContext GetImageSource()
	{
		return this.imageSource;
	}

	public void SetImageSource(DecodeContext value)
	{
		imageSource = value;
	}

	public FontTableData.StreamHeader GetMainInfo()
	{
		return this.mainInfo;
	}

	public uint GetLayerType()
	{
		return this.layerType;
	}

	private void SetLayerType(uint value)
	{
		layerType = value;
	}

	public uint GetLayerCount()
	{
		return this.layerCount;
	}

	private void SetLayerCount(uint value)
	{
		layerCount = value;
	}

	public uint GetPixelOffset()
	{
		return this.pixelOffset;
	}

	private void SetPixelOffset(uint value)
	{
		pixelOffset = value;
	}

	public uint GetBlendMode()
	{
		return this.blendMode;
	}

	private void SetBlendMode(uint value)
	{
		blendMode = value;
	}

	public uint GetChannelFlags()
	{
		return this.channelFlags;
	}

	private void SetChannelFlags(uint value)
	{
		channelFlags = value;
	}

	public uint GetExtraFlags()
	{
		return this.extraFlags;
	}

	private void SetExtraFlags(uint value)
	{
		extraFlags = value;
	}

	public uint GetReservedValue()
	{
		return this.reservedValue;
	}

	private void SetReservedValue(uint value)
	{
		reservedValue = value;
	}

	/// <summary>
	/// Returns a container whose profile is the default from ColorProfile.ertv and whose mainInfo
	/// fields are cleared.
	/// </summary>
	public static ImageContainerWriter CreateDefault(bool flag)
	{
		ImageContainerWriter container = new ImageContainerWriter();
		container.SetProfile(ColorProfile.ertv());
		container.mainInfo.ewoh = null;
		container.mainInfo.ewoi = 0u;
		container.mainInfo.ewoj = null;
		container.mainInfo.ewok = null;
		container.mainInfo.ewol = false;
		return container;
	}

	public static void Initialize(ImageContainerWriter container, DecodeContext source, StateBlock2 state)
	{
		if (container != null && source != null && state != null)
		{
			// An epsilon outside 1 to 16384 returns before anything is set, so the container and
			// its profile stay as they were.
			if (state.GetEpsilon() < 1u || state.GetEpsilon() > 16384u)
			{
				return;
			}
			ColorProfile.ertw(container.GetProfile(), source, state);
			container.brand = 1785737760u;
			container.minorVersion = 0u;
			container.compatibilityCount = 1u;
			container.compatibilityList = new uint[(int)container.compatibilityCount];
			container.compatibilityList[0] = 1785737760u;
			container.SetChannelCount(state.GetEpsilon());
			container.SetChannels(new ValueTriple2[(int)container.GetChannelCount()]);
			container.SetFrameWidth(state.GetDelta() - state.GetBeta());
			container.SetFrameHeight(state.GetGamma() - state.GetAlpha());
			// Each segment value is dpkw() - 1 plus dpla() shifted left seven bits. For example,
			// dpkw 8 with dpla 0 gives 7, and with dpla 1 gives 135.
			uint firstChannelValue = state.GetSegments()[0].dpkw() - 1u + (state.GetSegments()[0].dpla() << 7);
			container.SetChannelFlags(firstChannelValue);
			// The loop starts at segment 0, which matches itself. Any later segment that differs
			// sets channel flags to 255, which makes WriteHeaderBox add a SignedRecord.
			for (int i = 0; i < state.GetEpsilon(); i++)
			{
				uint channelValue = state.GetSegments()[i].dpkw() - 1u + (state.GetSegments()[i].dpla() << 7);
				if (channelValue != firstChannelValue)
				{
					container.SetChannelFlags(255u);
				}
			}
			container.SetFlags(7u);
			container.SetExtraFlags(0u);
			container.SetReservedValue(0u);
			for (int i = 0; i < state.GetEpsilon(); i++)
			{
				// Fills one ValueTriple2 per channel; the array is sized by the channel count set
				// above, and each entry holds its own segment's value in the third slot.
				container.GetChannels()[i] = new ValueTriple2();
				// The bit-7 flag is taken from segment i, like the bit depth.
				container.GetChannels()[i].SetThirdValue(state.GetSegments()[i].dpkw() - 1u + (state.GetSegments()[i].dpla() << 7));
			}
			// A nonzero payload length selects layer type 2 with blend mode 0. Otherwise layer
			// type is 1 and blend mode is 16, 17 or 18 for Srgb, Greyscale or Sycc; any other info
			// leaves blend mode unchanged.
			if (state.GetPayloadLength() > 0u)
			{
				container.SetLayerType(2u);
				container.SetBlendMode(0u);
			}
			else
			{
				container.SetLayerType(1u);
				if (state.GetInfo() == CodecInfo.Srgb)
				{
					container.SetBlendMode(16u);
				}
				else if (state.GetInfo() == CodecInfo.Greyscale)
				{
					container.SetBlendMode(17u);
				}
				else if (state.GetInfo() == CodecInfo.Sycc)
				{
					container.SetBlendMode(18u);
				}
			}
			container.SetLayerCount(0u);
			container.SetPixelOffset(0u);
			container.sourceFlag = source.GetFlagA();
			container.SetImageSource(source);
		}
	}

	/// <summary>
	/// Writes rather than reads. It returns false without touching the stream when container or
	/// state is null; otherwise it writes the header boxes and lets the profile write through ertx
	/// with the cache.
	/// </summary>
	public static bool ReadFrom(ImageContainerWriter container, StateBlock2 state, Stream stream, CacheNode cache)
	{
		if (container != null && state != null)
		{
			WriteHeaderBoxes(container, stream);
			ColorProfile.ertx(container.GetProfile(), state, stream, cache);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Must follow ReadFrom on the same stream, because WriteContentBoxLength seeks to the offset
	/// that ReserveContentBox saved.
	/// </summary>
	public static void WriteTo(ImageContainerWriter container, Stream stream)
	{
		ColorProfile.ervg(container.GetProfile(), stream);
		WriteContentBoxLength(container, stream);
	}

	private static void WriteHeaderBoxes(ImageContainerWriter container, Stream stream)
	{
		if (container != null)
		{
			WriteSignatureBox(container, stream);
			WriteFileTypeBox(container, stream);
			WriteHeaderBox(container, stream);
			ReserveContentBox(container, stream);
		}
	}

	private static void WriteFileTypeBox(ImageContainerWriter container, Stream stream)
	{
		// The length covers the four 4-byte fields written below plus 4 bytes per compatibility
		// entry, so one entry gives 20.
		uint length = 16u + 4u * container.compatibilityCount;
		BinaryDataWriter writer = new BinaryDataWriter(ByteOrder.ceek(), stream, false);
		try
		{
			writer.Write(length);
			writer.Write(1718909296);
			writer.Write(container.brand);
			writer.Write(container.minorVersion);
			for (int i = 0; i < container.compatibilityCount; i++)
			{
				writer.Write(container.compatibilityList[i]);
			}
		}
		finally
		{
			((IDisposable)writer).Dispose();
		}
	}

	private static void WriteHeaderBox(ImageContainerWriter container, Stream stream)
	{
		// Uses two segments, or three when channel flags are 255, plus one more placed last when
		// the image source is enabled. GetImageSource must be non-null, so Initialize has to run
		// first.
		int count = container.GetChannelFlags() == 255 ? 3 : 2;
		if (container.GetImageSource().GetEnabled())
		{
			count++;
		}
		StreamSegmentBase[] segments = new StreamSegmentBase[count];
		if (container.GetChannelFlags() == 255)
		{
			segments[0] = new HeaderRecord8(container);
			segments[1] = new SignedRecord(container);
			segments[2] = new SizedBlock(container);
		}
		else
		{
			segments[0] = new HeaderRecord8(container);
			segments[1] = new SizedBlock(container);
		}
		if (container.GetImageSource().GetEnabled())
		{
			segments[count - 1] = new ExtendedChunk(container);
		}
		// Starts at 8 for the length and type fields and adds each segment's data size, so every
		// segment is sized before any of them is written.
		uint length = 8u;
		BinaryDataWriter writer = new BinaryDataWriter(ByteOrder.ceek(), stream, false);
		try
		{
			for (int i = 0; i < count; i++)
			{
				length += segments[i].GetDataSize();
			}
			writer.Write(length);
			writer.Write(1785737832);
			for (int j = 0; j < count; j++)
			{
				segments[j].WriteData(writer);
			}
		}
		finally
		{
			((IDisposable)writer).Dispose();
		}
	}

	private static void WriteContentBoxLength(ImageContainerWriter container, Stream stream)
	{
		// Saves the end of the body and writes the length as end minus the reserved offset, which
		// includes the 8 header bytes. For example, reserved at 100 and end at 1100 give 1000. The
		// position then returns to the end so later writes append.
		long position = stream.Position;
		stream.Seek(container.contentBoxPosition, SeekOrigin.Begin);
		BinaryDataWriter writer = new BinaryDataWriter(ByteOrder.ceek(), stream, false);
		try
		{
			writer.Write((uint)(position - container.contentBoxPosition));
			writer.Write(1785737827);
		}
		finally
		{
			((IDisposable)writer).Dispose();
		}
		stream.Seek(position, SeekOrigin.Begin);
	}

	private static void ReserveContentBox(ImageContainerWriter container, Stream stream)
	{
		byte[] placeholder = new byte[8];
		for (int i = 0; i < placeholder.Length; i++)
		{
			placeholder[i] = 0;
		}
		// The offset is taken before the placeholder is written, so it points at the box's own
		// length field.
		container.contentBoxPosition = stream.Position;
		stream.Write(placeholder, 0, placeholder.Length);
	}

	private static void WriteSignatureBox(ImageContainerWriter container, Stream stream)
	{
		BinaryDataWriter writer = new BinaryDataWriter(ByteOrder.ceek(), stream, false);
		try
		{
			// Three int values are written, which matches the stated length of 12 at four bytes
			// each.
			writer.Write(12);
			writer.Write(1783636000);
			writer.Write(218793738);
		}
		finally
		{
			((IDisposable)writer).Dispose();
		}
	}
}
