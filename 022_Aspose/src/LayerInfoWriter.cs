/*
 * Writes the layer information section of a container export, along with a global mask record.
 * WriteContainer wraps the base writer in the phase handler's Begin and End calls.
 * WriteMetadataEntries builds one record per section from the current export context's resources.
 * WriteLayerSection spreads each layer's data over eight big-endian streams grouped in
 * LayerStreams, then writes a header of their lengths and hands a per-layer bit mask to
 * LayerStreams.WriteTo.
 */
using System;
using System.IO;

internal sealed partial class LayerInfoWriter : ContainerWriter
{
	
	/// <summary>
	/// Notified before and after the container is written.
	/// </summary>
	private IPhaseHandler phaseHandler;
	
	public LayerInfoWriter(FontFile font, Stream stream, LayerBase.ColorModeKind colorMode, IPhaseHandler handler) : 
			base(font, stream, colorMode)
	{
		phaseHandler = handler;
	}
	
	public override void WriteContainer()
	{
		// Both the current export context and its image are required, because later steps read
		// resources and the format version from them.
		if (ExportContext2.GetCurrent() == null || ExportContext2.GetCurrent().GetImage() == null)
		{
			throw new ExportException(StringTable.DecodeString(2109579452));
		}
		phaseHandler.Begin(null);
		base.WriteContainer();
		phaseHandler.End(null);
	}
	
	protected override void WriteMetadataEntries(MemoryStream stream, BigEndianWriter writer, ref uint length)
	{
		ResourceBuilder.ResourceRecord record = BuildLayerInfo(stream, ExportContext2.GetCurrent().Resources[StringTable.DecodeString(2109475307)]);
		WriteRecord(record, writer);
		// The caller's length grows by each record's length. The global mask record's length is
		// zero, so only the layer section adds to it.
		length = length + record.GetLength();
		record = BuildGlobalMask(stream, ExportContext2.GetCurrent().Resources[StringTable.DecodeString(2109475094)]);
		WriteRecord(record, writer);
		length = length + record.GetLength();
	}
	
	protected ResourceBuilder.ResourceRecord BuildLayerInfo(MemoryStream stream, LazyBlock block)
	{
		ResourceBuilder.ResourceRecord record = new ResourceBuilder.ResourceRecord();
		byte[] sectionData;
		byte type;
		uint sectionLength;
		// The section bytes are built first and then copied into the shared stream. The record
		// length is their byte count.
		WriteLayerSection(block as LzwCodec, out sectionData, out sectionLength);
		uint sourceLength;
		byte[] rawData;
		uint unusedLength;
		block.ReadData(out rawData, out sourceLength, out unusedLength);
		type = GetTypeId(StringTable.DecodeString(2109475307));
		record.SetType(type);
		record.SetLength(sectionLength);
		record.SetSourceLength(sourceLength);
		stream.Write(sectionData, 0, sectionData.Length);
		return record;
	}
	
	protected ResourceBuilder.ResourceRecord BuildGlobalMask(MemoryStream stream, LazyBlock block)
	{
		ResourceBuilder.ResourceRecord record = new ResourceBuilder.ResourceRecord();
		byte type;
		uint sourceLength;
		byte[] rawData;
		uint unusedLength;
		// The global mask record carries only a type and the block's source length; no bytes go
		// into the stream.
		block.ReadData(out rawData, out sourceLength, out unusedLength);
		type = GetTypeId(StringTable.DecodeString(2109475094));
		record.SetType(type);
		record.SetSourceLength(sourceLength);
		record.SetLength(0u);
		return record;
	}
	
	protected void WriteLayerSection(LzwCodec codec, out byte[] data, out uint length)
	{
		data = null;
		length = 0u;
		int layerCount = ((LayerBase) codec.GetSource().GetContainer()).GetLayerCount();
		// One flag per layer, set when that layer writes explicit bounds. These flags feed the bit
		// mask after the loop.
		bool[] hasBounds = new bool[layerCount];
		using (MemoryStream lengthData = new MemoryStream())
		using (MemoryStream descriptorData = new MemoryStream())
		using (MemoryStream indexData = new MemoryStream())
		using (MemoryStream countData = new MemoryStream())
		using (MemoryStream flagData = new MemoryStream())
		using (MemoryStream extraData = new MemoryStream())
		using (MemoryStream boundsData = new MemoryStream())
		using (MemoryStream pixelData = new MemoryStream())
		{
			// Each writer gathers one kind of per-layer data, so the values of that kind for all
			// layers end up together.
			LayerStreams streams = new LayerStreams(
				new BigEndianWriter(lengthData, false),
				new BigEndianWriter(descriptorData, false),
				new BigEndianWriter(indexData, false),
				new BigEndianWriter(countData, false),
				new BigEndianWriter(flagData, false),
				new BigEndianWriter(extraData, false),
				new BigEndianWriter(boundsData, false),
				new BigEndianWriter(pixelData, false),
				hasBounds);
			for (uint index = 0u; index < layerCount; index++)
			{
				Canvas layer = codec.GetLayer(index);
				if (layer == null)
				{
					// A missing layer stops the export, with the failing index in the message.
					throw new ExportException(string.Format(StringTable.DecodeString(2109579464), index));
				}
				WriteLayer(layer, index, streams);
			}
			// Mask bytes use one bit per layer, rounded up to whole 32-bit words: 1 layer gives 4
			// bytes, 33 layers give 8, and 0 layers give 0.
			uint maskLength = (uint) (4d * Math.Floor((layerCount + 31) / 32d));
			byte[] mask = new byte[(int) maskLength];
			SetMaskBits(streams.HasBounds, mask);
			using (MemoryStream output = new MemoryStream())
			{
				using (BigEndianWriter header = new BigEndianWriter(output, false))
				{
					// The header is a float zero, then the layer count and format version as
					// 16-bit values, then seven 32-bit lengths. The mask and bounds share one
					// length, and the extra stream has no entry.
					header.Write(0f);
					header.Write((ushort) layerCount);
					header.Write((ushort) ExportContext2.GetCurrent().GetImage().GetFormatVersion());
					header.WriteUInt32((uint) countData.Length);
					header.WriteUInt32((uint) indexData.Length);
					header.WriteUInt32((uint) descriptorData.Length);
					header.WriteUInt32((uint) lengthData.Length);
					header.WriteUInt32((uint) flagData.Length);
					header.WriteUInt32((uint) (maskLength + boundsData.Length));
					header.WriteUInt32((uint) pixelData.Length);
				}
				output.Seek(0L, SeekOrigin.End);
				streams.Flush();
				streams.WriteTo(output, mask, maskLength);
				output.Close();
				// ToArray still works on a closed MemoryStream.
				data = output.ToArray();
				length = (uint) data.Length;
			}
		}
	}
	
	private void WriteLayer(Canvas layer, uint index, LayerStreams streams)
	{
		ResourceBuilder.ValueReader reader = GetReader(layer);
		// Merged layer sets are marked with an entry count of -1 and take the merged path. Other
		// layers write their entry count, and a count of zero writes nothing more.
		if (!(layer is MergedLayerSet))
		{
			int entryCount = reader.GetEntryCount();
			streams.CountStream.Write((short) entryCount);
			if (entryCount == 0)
			{
				return;
			}
			WriteLayerEntries(layer, index, reader, streams);
			return;
		}
		streams.CountStream.Write((short) (-1));
		WriteMergedLayer(layer as MergedLayerSet, index, reader, streams);
	}
	
	private void WriteLayerEntries(Canvas layer, uint index, ResourceBuilder.ValueReader reader, LayerStreams streams)
	{
		DoubleQuad bounds;
		DoubleQuad layerBounds;
		// An empty reader is allowed only for a layer whose four bounds values are all zero.
		if (reader.IsEmpty())
		{
			layerBounds = layer.GetBounds();
			if (layerBounds.GetFirst() != 0d || layerBounds.GetThird() != 0d || layerBounds.GetSecond() != 0d || layerBounds.GetFourth() != 0d)
			{
				throw new ExportException(StringTable.DecodeString(2109579502));
			}
		}
		bounds = reader.GetBounds();
		// Bounds are written, and the layer's mask bit set, only when they differ from the layer's
		// own bounds.
		if (!bounds.MatchesAll(layer.GetBounds()))
		{
			streams.HasBounds[(int) index] = true;
			streams.BoundsStream.Write((short) bounds.GetFirst());
			streams.BoundsStream.Write((short) bounds.GetSecond());
			streams.BoundsStream.Write((short) bounds.GetThird());
			streams.BoundsStream.Write((short) bounds.GetFourth());
		}
		ushort[] channelIds = reader.GetChannelIds();
		for (int i = 0; i < channelIds.Length; i++)
		{
			WriteInt(channelIds[i], streams.IndexStream);
		}
		
		LzwCodec.TableEntry[] entries = reader.GetEntries();
		foreach (LzwCodec.TableEntry entry in entries)
		{
			WriteEntry(entry, streams.DescriptorStream, streams.LengthStream);
		}
		
		{
			byte[] maskData = reader.GetMaskData();
			// The mask length is written even when it is zero, but the mask bytes only when
			// present.
			WriteInt(maskData.Length, streams.LengthStream);
			if (maskData.Length != 0)
			{
				streams.PixelStream.Write(maskData);
			}
		}
	}
	
	private void WriteMergedLayer(MergedLayerSet layerSet, uint index, ResourceBuilder.ValueReader reader, LayerStreams streams)
	{
		ushort flags;
		ChannelDescriptor channel;
		DoubleQuad bounds = layerSet.GetBounds();
		// A merged set always records its bounds.
		streams.HasBounds[(int) index] = true;
		streams.BoundsStream.Write((short) bounds.GetFirst());
		streams.BoundsStream.Write((short) bounds.GetSecond());
		streams.BoundsStream.Write((short) bounds.GetThird());
		streams.BoundsStream.Write((short) bounds.GetFourth());
		byte[] maskData = reader.GetMaskData();
		for (int i = 0; i < layerSet.GetLayers().Count; i++)
		{
			channel = layerSet.GetLayers()[i];
			// Flag bits 1 and 2 are copied from the channel, and 128 is always set. Bit 32 marks
			// every channel but the last, and 256 marks the last one when mask data exists. For
			// example, a first channel with flag 1 in a three-channel set gives 1|128|32 = 161.
			flags = 0;
			if ((channel.GetFlags() & 1) != 0)
			{
				flags |= 1;
			}
			flags |= 128;
			if ((channel.GetFlags() & 2) != 0)
			{
				flags |= 2;
			}
			if (i < layerSet.GetLayers().Count - 1)
			{
				flags |= 32;
			}
			else if (maskData.Length != 0)
			{
				flags |= 256;
			}
			streams.FlagStream.Write(flags);
			OffsetValue offset = channel.GetSource().GetDescriptor().GetValue() as OffsetValue;
			if (offset == null)
			{
				throw new ExportException(string.Format(StringTable.DecodeString(2109579301), index));
			}
			streams.FlagStream.Write((ushort) offset.GetRawValue());
			short minimum = channel.GetMinimum();
			short maximum = channel.GetMaximum();
			// With bit 1 set, the minimum and maximum are written as 16-bit values; otherwise each
			// is truncated to a single byte.
			if ((flags & 1) != 0)
			{
				streams.FlagStream.Write(minimum);
				streams.FlagStream.Write(maximum);
			}
			else
			{
				streams.FlagStream.Write((byte) minimum);
				streams.FlagStream.Write((byte) maximum);
			}
			streams.FlagStream.Write(channel.GetLimits().GetFirstValue());
			streams.FlagStream.Write(channel.GetLimits().GetSecondValue());
			streams.FlagStream.Write(channel.GetLimits().GetThirdValue());
			streams.FlagStream.Write(channel.GetLimits().GetFourthValue());
		}
		// Unlike ordinary layers, a merged set writes no length entry when there is no mask data.
		if (maskData.Length != 0)
		{
			WriteInt(maskData.Length, streams.LengthStream);
			streams.PixelStream.Write(maskData);
		}
	}
	
	/// <summary>
	/// Bits are packed most significant first: layer i sets bit 7 - i % 8 of byte i / 8, so layer 9
	/// sets 0x40 in byte 1.
	/// </summary>
	private void SetMaskBits(bool[] flags, byte[] mask)
	{
		for (int i = 0; i < flags.Length; i++)
		{
			if (flags[i])
			{
				int byteIndex = (int) Math.Floor(i / 8d);
				int bitIndex = 7 - i % 8;
				mask[byteIndex] = (byte) (mask[byteIndex] | (byte) Math.Pow(2d, (double) bitIndex));
			}
		}
	}
	
	private sealed partial class LayerStreams
	{
		
		public BigEndianWriter LengthStream;
		
		public BigEndianWriter DescriptorStream;
		
		public BigEndianWriter IndexStream;
		
		public BigEndianWriter CountStream;
		
		public BigEndianWriter FlagStream;
		
		public BigEndianWriter ExtraStream;
		
		public BigEndianWriter BoundsStream;
		
		public BigEndianWriter PixelStream;
		
		/// <summary>
		/// This is the same array WriteLayerSection created, so flags set through it reach
		/// SetMaskBits.
		/// </summary>
		public bool[] HasBounds;
		
		public LayerStreams(BigEndianWriter lengthStream, BigEndianWriter descriptorStream, BigEndianWriter indexStream, BigEndianWriter countStream, BigEndianWriter flagStream, BigEndianWriter extraStream, BigEndianWriter boundsStream, BigEndianWriter pixelStream, bool[] hasBounds)
		{
			LengthStream = lengthStream;
			DescriptorStream = descriptorStream;
			IndexStream = indexStream;
			CountStream = countStream;
			FlagStream = flagStream;
			ExtraStream = extraStream;
			BoundsStream = boundsStream;
			PixelStream = pixelStream;
			HasBounds = hasBounds;
		}
	}
}
