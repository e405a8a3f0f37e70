/*
 * Writes the packets of one tile component into a byte list in the JPEG 2000 packet layout.
 * EncodeBlock creates an encoder holding the coder and the document info, then EncodePacket drives
 * the packet iterators and calls WritePacket for each packet whose layer is below the layer limit.
 * WritePacket writes an optional start marker, a bit-packed header coded with two tag trees per
 * precinct, an optional header end marker and the code-block bytes. It keeps per-block state
 * (included passes, length bits) across layers. The shared offset moves forward and the capacity
 * shrinks by each packet's size, and a packet that does not fit makes the whole call report false.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Writes the packets with code-block data of a tile.
/// </summary>
internal sealed class CodeBlockEncoder
{
	/// <summary>
	/// Tile coder that supplies the layer count and the packet iterators; only Create sets it.
	/// </summary>
	private TileCoder coder;
	private DocumentInfo documentInfo;

	public CodeBlockEncoder()
	{
	}

	/// <summary>
	/// Writes the packets of the specified job into the output.
	/// </summary>
	public static void EncodeBlock(TileEncodingJob job, IList<byte> output, ref uint offset, uint capacity, RasterizerSettings settings)
	{
		CodeBlockEncoder encoder = Create(job.GetCoder(), job.GetDocumentInfo());
		// The image state's channel count is passed as the layer limit, so packets whose layer
		// index is at or above it are skipped.
		if (!EncodePacket(encoder, job.GetComponentIndex(), job.GetTileState().GetStates()[0], job.GetImageState().Channels(), output, ref offset, capacity, settings, job.GetRangeStart(), job.GetRangeEnd(), job.GetIteratorIndex(), PacketMode.Single))
		{
			throw new InvalidOperationException("The output buffer has too little room for the packets of the tile.");
		}
	}

	/// <summary>
	/// Writes all packets of the component; returns false when the output has no room left.
	/// </summary>
	public static bool EncodePacket(CodeBlockEncoder encoder, uint componentIndex, ColorTransformState tileState, uint layerLimit, IList<byte> output, ref uint offset, uint capacity, RasterizerSettings settings, uint rangeStart, int rangeEnd, int iteratorIndex, PacketMode mode)
	{
		uint written;
		DocumentInfo info = encoder.documentInfo;
		ImageState component = info.GetEntries()[componentIndex];
		// The document has 4 channels: two iterator passes run, otherwise one. This count is used
		// only outside single mode.
		uint passCount = (uint)(info.GetChannels() == 4 ? 2 : 1);
		// Without a layer mode the outer loop of the non-single branch runs once.
		uint layerCount = (uint)(info.GetHeader().GetLayerMode() > 0u ? (int)encoder.coder.GetLayerCount() : 1);
		PacketIterator[] iterators = PacketIterator.Create(encoder.coder, info, componentIndex, mode);
		if (mode == PacketMode.Single)
		{
			// Single mode walks only the iterator at iteratorIndex, limited by rangeStart and
			// rangeEnd.
			PacketIterator.Initialize(iterators, info, (int)componentIndex, (uint)iteratorIndex, (int)rangeStart, rangeEnd, mode);
			PacketIterator iterator = iterators[iteratorIndex];
			while (PacketIterator.MoveNext(iterator))
			{
				if (iterator.GetLayerIndex() < layerLimit)
				{
					// WritePacket adds to written, so it is cleared before each packet; offset and
					// capacity then move by exactly that packet's size.
					written = 0u;
					if (!WritePacket(componentIndex, tileState, component, iterator, output, (int)offset, ref written, (int)capacity, settings))
					{
						return false;
					}

					capacity -= written;
					offset += written;
				}
			}
		}
		else
		{
			// Other modes go layer by layer and, inside each layer, over the passes,
			// re-initialising the iterator with the layer in the range-start argument.
			for (uint layer = 0u; layer < layerCount; layer++)
			{
				for (int pass = 0; pass < passCount; pass++)
				{
					PacketIterator iterator = iterators[pass];
					PacketIterator.Initialize(iterators, info, (int)componentIndex, (uint)pass, (int)layer, rangeEnd, mode);
					while (PacketIterator.MoveNext(iterator))
					{
						if (iterator.GetLayerIndex() < layerLimit)
						{
							written = 0u;
							if (!WritePacket(componentIndex, tileState, component, iterator, output, (int)offset, ref written, (int)capacity, settings))
							{
								return false;
							}

							capacity -= written;
							offset += written;
						}
					}
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Writes one packet: optional start marker, header bits, optional header end marker and the code-block bytes.
	/// </summary>
	private static bool WritePacket(uint componentIndex, ColorTransformState tileState, ImageState component, PacketIterator iterator, IList<byte> output, int start, ref uint written, int capacity, RasterizerSettings settings)
	{
		int position = 0;
		uint componentNumber = iterator.GetComponentIndex();
		uint resolutionNumber = iterator.GetResolutionIndex();
		uint layer = iterator.GetLayerIndex();
		uint precinctIndex = iterator.GetPrecinctIndex();
		LayerRecord componentRecord = tileState.Segments()[componentNumber];
		ColorEntry2 resolution = componentRecord.GetEntries()[resolutionNumber];
		Resolution[] bands;

		// Bit 2 of the component version asks for a start-of-packet marker: bytes FF 91, length 00
		// 04, then the checksum high byte first, 6 bytes in all.
		if ((component.Version() & 2u) > 0u)
		{
			output[start] = (byte)255;
			output[start + 1] = (byte)145;
			output[start + 2] = (byte)0;
			output[start + 3] = (byte)4;
			output[start + 4] = (byte)(tileState.Checksum() >> 8);
			output[start + 5] = (byte)tileState.Checksum();
			position += 6;
			capacity -= 6;
		}

		// A precinct's state is reset on its layer-0 packet. Both tag trees are cleared and
		// included passes are zeroed. The secondary tree is loaded with each block's missing bit
		// planes, magnitude bits minus bit-plane count, e.g. 10 - 7 = 3.
		if (layer <= 0u)
		{
			bands = resolution.GetBands();
			for (int band = 0; band < resolution.GetBandCount(); band++)
			{
				ImageMetadata precinct = bands[band].GetPrecincts()[precinctIndex];
				BlockLattice.Reset(precinct.Primary());
				BlockLattice.Reset(precinct.Secondary());
				uint blockCount = precinct.Offset() * precinct.Length();
				for (int i = 0; i < blockCount; i++)
				{
					CodeBlock block = precinct.Palettes()[i];
					block.SetIncludedPasses(0u);
					BlockLattice.Relink(precinct.Secondary(), i, bands[band].GetMagnitudeBits() - (int)block.GetBitPlaneCount());
				}
			}
		}

		BitWriter5 writer = new BitWriter5();
		BitWriter5.Initialize(writer, output, start + position, capacity);
		// The leading 1 bit marks the packet as non-empty; this code never writes an empty packet
		// header.
		BitWriter5.WriteBits(writer, 1, 1);

		bands = resolution.GetBands();
		for (int band = 0; band < resolution.GetBandCount(); band++)
		{
			ImageMetadata precinct = bands[band].GetPrecincts()[precinctIndex];
			uint blockCount = precinct.Offset() * precinct.Length();
			CodeBlock[] blocks = precinct.Palettes();
			for (int i = 0; i < blockCount; i++)
			{
				JpegSegmentInfo layerInfo = blocks[i].GetLayer((int)layer);
				// Blocks that first contribute in this layer get the layer number in the primary
				// tree before any traversal, so the inclusion codes see their final values.
				if (blocks[i].GetIncludedPasses() == 0u && layerInfo.GetWidth() > 0u)
				{
					BlockLattice.Relink(precinct.Primary(), i, (int)layer);
				}
			}

			for (int i = 0; i < blockCount; i++)
			{
				CodeBlock block = blocks[i];
				JpegSegmentInfo layerInfo = block.GetLayer((int)layer);
				uint lengthIncrement = 0u;
				uint segmentPasses = 0u;
				uint segmentLength = 0u;

				// A block not yet included codes its inclusion through the primary tree with
				// threshold layer + 1. An already included block spends one bit on whether this
				// layer adds passes.
				if (block.GetIncludedPasses() <= 0u)
				{
					BlockLattice.Traverse(writer, precinct.Primary(), i, (int)layer + 1);
				}
				else
				{
					BitWriter5.WriteBits(writer, layerInfo.GetWidth() == 0u ? 0 : 1, 1);
				}

				if (layerInfo.GetWidth() > 0u)
				{
					// On first inclusion the length bits start at 3 and the secondary tree is
					// coded in full (threshold 999).
					if (block.GetIncludedPasses() <= 0u)
					{
						block.SetLengthBits(3u);
						BlockLattice.Traverse(writer, precinct.Secondary(), i, 999);
					}

					WritePassCount(writer, layerInfo.GetWidth());
					// Width is this layer's pass count for the block, so passes run from the
					// already included count up to endPass.
					uint endPass = block.GetIncludedPasses() + layerInfo.GetWidth();

					for (int pass = (int)block.GetIncludedPasses(); pass < endPass; pass++)
					{
						PassInfo passInfo = block.GetPass(pass);
						segmentPasses++;
						segmentLength += passInfo.GetLength();
						// A segment ends at a terminated pass or at the last pass, and its length
						// must fit in lengthBits + Log2(passes) bits. If Log2 gives 6 for 100
						// bytes and 0 for one pass with 3 length bits, needed is 6 + 1 - 3 = 4.
						if (passInfo.GetTerminated() > 0u || pass == endPass - 1u)
						{
							int needed = (int)(IntMath2.Log2((int)segmentLength) + 1 - (block.GetLengthBits() + IntMath2.Log2((int)segmentPasses)));
							lengthIncrement = (uint)IntMath2.Max((int)lengthIncrement, needed);
							segmentLength = 0u;
							segmentPasses = 0u;
						}
					}

					// The largest increment is written once and added to the length bits before
					// any length is emitted, so the second loop uses the enlarged width.
					WriteLengthIncrement(writer, (int)lengthIncrement);
					block.SetLengthBits(block.GetLengthBits() + lengthIncrement);

					// Same segmentation as the loop above, now writing each segment length in that
					// bit width.
					for (int pass = (int)block.GetIncludedPasses(); pass < endPass; pass++)
					{
						PassInfo passInfo = block.GetPass(pass);
						segmentPasses++;
						segmentLength += passInfo.GetLength();
						if (passInfo.GetTerminated() > 0u || pass == endPass - 1u)
						{
							BitWriter5.WriteBits(writer, (int)segmentLength, (int)(block.GetLengthBits() + IntMath2.Log2((int)segmentPasses)));
							segmentLength = 0u;
							segmentPasses = 0u;
						}
					}
				}
			}
		}

		// The bit writer's byte count moves position and capacity past the header.
		BitWriter5.FlushBits(writer);
		int headerLength = BitWriter5.GetBytesWritten(writer);
		position += headerLength;
		capacity -= headerLength;

		// Bit 4 of the version adds the FF 92 end-of-header marker.
		if ((component.Version() & 4u) > 0u)
		{
			output[position + start] = (byte)255;
			output[position + start + 1] = (byte)146;
			position += 2;
			capacity -= 2;
		}

		// Bodies follow the same band and block order as the header, so each length matches its
		// data. Height is the byte length of this layer's data.
		bands = resolution.GetBands();
		for (int band = 0; band < resolution.GetBandCount(); band++)
		{
			ImageMetadata precinct = bands[band].GetPrecincts()[precinctIndex];
			uint blockCount = precinct.Offset() * precinct.Length();
			CodeBlock[] blocks = precinct.Palettes();
			for (int i = 0; i < blockCount; i++)
			{
				CodeBlock block = blocks[i];
				JpegSegmentInfo layerInfo = block.GetLayer((int)layer);
				if (layerInfo.GetWidth() > 0u)
				{
					if (layerInfo.GetHeight() > capacity)
					{
						return false;
					}

					ArrayHelper2.Copy<byte>(layerInfo.GetData(), 0L, output, start + position, (int)layerInfo.GetHeight());
					// Included passes grow only here, after the header has used the old value; the
					// block's next packet depends on this.
					block.SetIncludedPasses(block.GetIncludedPasses() + layerInfo.GetWidth());
					position += (int)layerInfo.GetHeight();
					capacity -= (int)layerInfo.GetHeight();
				}
			}
		}

		// Position counts every byte of the packet, markers included.
		written += (uint)position;
		return true;
	}

	/// <summary>
	/// Writes the length increment as a run of ones closed by a zero.
	/// </summary>
	private static void WriteLengthIncrement(BitWriter5 writer, int increment)
	{
		// Unary code: an increment of 2 writes 1 1 0, and zero or a negative value writes a single
		// 0.
		while (--increment >= 0)
		{
			BitWriter5.WriteBits(writer, 1, 1);
		}

		BitWriter5.WriteBits(writer, 0, 1);
	}

	/// <summary>
	/// Writes the number of coding passes.
	/// </summary>
	private static void WritePassCount(BitWriter5 writer, uint passes)
	{
		// Codewords: 1 -> 0; 2 -> 10; 3-5 -> 11 then 2 bits; 6-36 -> 1111 then 5 bits (480 is
		// 111100000); 37-164 -> nine 1s then 7 bits (65408). For example, 7 passes writes 480 | 1
		// in 9 bits. Counts above 164 write nothing.
		if (passes == 1u)
		{
			BitWriter5.WriteBits(writer, 0, 1);
			return;
		}

		if (passes == 2u)
		{
			BitWriter5.WriteBits(writer, 2, 2);
			return;
		}

		if (passes <= 5u)
		{
			BitWriter5.WriteBits(writer, 12 | ((int)passes - 3), 4);
			return;
		}

		if (passes <= 36u)
		{
			BitWriter5.WriteBits(writer, 480 | ((int)passes - 6), 9);
			return;
		}

		if (passes <= 164u)
		{
			BitWriter5.WriteBits(writer, 65408 | ((int)passes - 37), 16);
		}
	}

	/// <summary>
	/// The parameterless constructor leaves both fields null, so EncodeBlock builds its encoder
	/// through this factory.
	/// </summary>
	public static CodeBlockEncoder Create(TileCoder coder, DocumentInfo documentInfo)
	{
		CodeBlockEncoder encoder = new CodeBlockEncoder();
		encoder.coder = coder;
		encoder.documentInfo = documentInfo;
		return encoder;
	}
}
