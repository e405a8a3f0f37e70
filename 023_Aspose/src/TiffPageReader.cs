/*
 * Reads every image directory in a TIFF byte source into a multi-frame image. ReadPages detects
 * the byte order, then ReadImages walks the chain of directories and builds a TiffDirectory for
 * each page. It estimates strip byte counts that are missing or zero, and creates either a
 * decodable TiffImage or a placeholder when the compression is unsupported.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class TiffPageReader : FileReaderBase
{
	public BindingSource ReadPages(ByteSource source, DecodeOptions options)
	{
		ArrayReader reader = CreateSource(source);
		TiffImage[] images = this.ReadImages(source, reader, options);
		return CreateCollection(images);
	}

	protected BindingSource CreateCollection(TiffImage[] images)
	{
		return new MultiFrameImage(images);
	}

	protected ArrayReader CreateSource(ByteSource source)
	{
		ByteOrder byteOrder = ArrayReader.ReadMarker(source);
		return Codecs.CreateStreamReader(source, byteOrder, false);
	}

	protected TiffDirectory CreateEntries(IfdEntry[] entries)
	{
		return new TiffDirectory(entries);
	}

	/// <summary>
	/// Estimates strip byte counts when the first count is zero or no count tag exists, and stores
	/// them back into the directory. Tiled images, and strips whose first offset is zero, are left
	/// untouched.
	/// </summary>
	private static void FillStripByteCounts(TiffDirectory directory, ArrayReader reader, long directoryOffset, long nextOffsetPosition)
	{
		if (directory.HasTiles())
		{
			return;
		}

		ulong[] byteCounts;
		ulong[] offsets = directory.GetUInt64Values(FieldKind2.StripOffsets);
		if (offsets == null)
		{
			// Falls back to the JPEG interchange-format offset and saves it as StripOffsets.
			offsets = directory.GetUInt64Values(FieldKind2.JpegInerchangeFormat);
			if (offsets == null)
			{
				throw new ResultException(ResourceStrings.GetString(-1405832167));
			}

			directory.SetStripOffsets(offsets);
		}

		if (offsets[0] == 0)
		{
			return;
		}

		byteCounts = directory.GetUInt64Values(FieldKind2.StripByteCounts);
		if (byteCounts == null)
		{
			byteCounts = directory.GetUInt64Values(FieldKind2.JpegInterchangeFormatLength);
			if (byteCounts == null)
			{
				byteCounts = new ulong[offsets.Length];
			}
			else
			{
				directory.SetStripByteCounts(byteCounts);
			}
		}

		if (byteCounts[0] == 0)
		{
			long stripSize;
			// The next-directory pointer marks where this page's data ends. A value of zero, or
			// one past the file length, means the end of the file.
			long endOffset = reader.ReadUInt32Offset(nextOffsetPosition);
			if (endOffset == 0L || endOffset > reader.Length())
			{
				endOffset = reader.Length();
			}

			if (directory.GetCompression() != TiffCompression.None)
			{
				// Compressed strips are taken to fill the space between the end of this
				// directory's entries and values and endOffset. For example, directory offset 8,
				// count bytes 2, ten 12-byte entries, align 4 and 66 data bytes give 200. With
				// endOffset 1200, each strip gets 1000, or 333 when the planar configuration has 3
				// samples.
				stripSize = directoryOffset + reader.GetCountBytes() + (directory.EntryCount() * reader.GetStrideBytes()) + reader.GetAlignBytes();
				foreach (IfdEntry entry in directory.GetEntriesEnumerable())
				{
					stripSize += (long)entry.GetDataSize(reader.GetAlignBytes());
				}

				stripSize = endOffset - stripSize;
				if (directory.GetPlanarConfig() == PlanarMode.Second)
				{
					stripSize /= directory.GetSamplesPerPixel();
				}

				int index = 0;
				for (; index < byteCounts.Length; index++)
				{
					byteCounts[index] = (uint)stripSize;
				}

				index--;
				// Clips the last strip so it ends at endOffset, or sets it to 0 if the strip
				// starts beyond endOffset.
				if ((long)(offsets[index] + byteCounts[index]) > endOffset)
				{
					byteCounts[index] = offsets[index] < (ulong)endOffset ? (ulong)endOffset - offsets[index] : 0UL;
				}
			}
			else
			{
				int stripIndex;
				uint rowSize = TiffPageReader.GetRowByteCount(directory);
				uint rowsPerStrip = (uint)BufferWiper.GetRowsPerStrip(directory);
				for (stripIndex = 0; stripIndex < byteCounts.Length; stripIndex++)
				{
					byteCounts[stripIndex] = rowSize * rowsPerStrip;
				}
			}

			directory.SetStripByteCounts(byteCounts);
		}
	}

	/// <summary>
	/// Computes the bytes in one row, rounding bits up to whole bytes. Width 10 with 3 samples of 8
	/// bits gives 30, and width 10 at 1 bit gives 2. Only the first BitsPerSample value is used.
	/// </summary>
	private static uint GetRowByteCount(TiffDirectory directory)
	{
		uint rowSize;
		ushort[] bitsPerSample = directory.GetBitsPerSample();
		if (bitsPerSample == null || bitsPerSample.Length == 0)
		{
			throw new ResultException(ResourceStrings.GetString(-1405832105));
		}

		if (directory.GetPlanarConfig() == PlanarMode.First)
		{
			if (directory.GetPhotometric() == PhotometricInterpretation.Ycbcr)
			{
				IfdEntry subSampling = directory.FindEntry(FieldKind2.YcbcrSubSampling);
				if (subSampling == null)
				{
					subSampling = new ShortEntry(FieldKind2.YcbcrSubSampling);
					subSampling.SetValue(new ushort[] { 2 });
				}

				if (!(subSampling.ElementSize() is ushort[]))
				{
					throw new ResultException(ResourceStrings.GetString(-1405831762));
				}

				ushort[] factors = (ushort[])subSampling.ElementSize();
				if (factors.Length == 0)
				{
					throw new ResultException(ResourceStrings.GetString(-1405831933));
				}

				ushort factor = factors[0];
				if (factor == 0)
				{
					throw new ResultException(ResourceStrings.GetString(-1405831837));
				}

				// For YCbCr, the width is rounded up to whole blocks, and each block adds two
				// chroma bytes. With width 101, factor 2 and 8 bits, this gives 102 + 2*51 = 204.
				// A missing subsampling entry counts as factor 2.
				long blocks = (directory.GetImageWidth() + (factor - 1)) / factor;
				if (blocks > int.MaxValue)
				{
					blocks = 0L;
				}

				rowSize = (uint)blocks * factor;
				rowSize = ((rowSize * bitsPerSample[0]) + 7) / 8;
				return rowSize + (2 * (rowSize / factor));
			}

			rowSize = directory.GetImageWidth() * directory.GetSamplesPerPixel();
		}
		else
		{
			rowSize = directory.GetImageWidth();
		}

		return (rowSize * bitsPerSample[0] + 7) / 8;
	}

	private TiffImage[] ReadImages(ByteSource source, ArrayReader reader, DecodeOptions options)
	{
		long offset;
		System.Collections.Generic.List<TiffImage> images = new System.Collections.Generic.List<TiffImage>();
		try
		{
			// The offset starts at the header's pointer to the first directory. At the top of each
			// pass it names a pointer position, not a directory.
			offset = ((ByteLayout)reader).GetFirstOffsetPosition();
			do
			{
				offset = reader.ReadUInt32Offset(offset);
				if (offset >= reader.Length())
				{
					break;
				}

				if (offset > 0L)
				{
					// Lenient reading is switched on only for this directory read and is restored
					// in finally.
					reader.SetThrowOnInvalid(false);
					TiffReader.ReadResult result;
					try
					{
						result = TiffReader.ReadDirectoryAt(reader, options, offset);
					}
					finally
					{
						reader.SetThrowOnInvalid(true);
					}

					IfdEntry[] entries = result.entries;
					if (entries.Length == 0)
					{
						break;
					}

					TiffDirectory directory = this.CreateEntries(entries);
					directory.SetByteOrder(((ByteLayout)reader).GetByteOrder());
					TiffReader.DirectoryGroups groups = TiffReader.ReadDirectoryGroups(entries, reader, offset, options);
					ColorSpace colorSpace = TiffReader.ExtractXmp(entries);
					long directoryOffset = offset;
					// Moves offset to this directory's next-directory pointer, just past its count
					// and entries. A zero pointer read on the next pass ends the loop.
					offset += (reader.GetStrideBytes() * result.count) + reader.GetCountBytes();
					TiffPageReader.FillStripByteCounts(directory, reader, directoryOffset, offset);
					int height = (int)directory.GetImageLength();
					int width = (int)directory.GetImageWidth();
					// A negative BinarySearch result means the compression is not in the supported
					// list, so the page becomes a placeholder.
					if (directory.GetTag(FieldKind2.Compression) && TiffReader.GetSupportedTags().BinarySearch(directory.GetCompression()) < 0)
					{
						TiffImage placeholder = this.CreatePlaceholderImage(source, options, entries, images.Count, width, height);
						images.Add(placeholder);
					}
					else
					{
						TiffDecodeContext context = new TiffDecodeContext(directory, width, height, source.GetStream(), options);
						TiffImage image = new TiffImage(directory, width, height, context);
						context.Image = image;
						// Metadata groups are attached only when the directory groups have entries
						// or the orientation value is above 1.
						if (groups.HasEntries() || (ushort)directory.GetOrientation() > 1)
						{
							EntryGroups newGroups = new EntryGroups();
							newGroups.SetMainEntries(groups.GetMainEntries());
							newGroups.SetExifEntries(groups.GetExifEntries());
							newGroups.SetGpsEntries(groups.GetGpsEntries());
							newGroups.IsBigEndian = ((ByteLayout)reader).GetByteOrder() == ByteOrder.BigEndian;
							newGroups.SetOrientation((OrientationValue)directory.GetOrientation());
							EntryGroups imageGroups = newGroups;
							image.SetTarget(imageGroups);
						}

						image.SetHeader(colorSpace);
						images.Add(image);
					}
				}
			}
			while (offset > 0L);
		}
		catch (Exception ex)
		{
			// An InvalidDataException passes through unchanged. Anything else becomes a
			// CacheException whose message ends with the original one.
			if (ex is InvalidDataException)
			{
				throw;
			}

			throw new CacheException(ResourceStrings.GetString(-1405831487) + ex.Message);
		}

		return images.ToArray();
	}

	/// <summary>
	/// Builds the image from the directory and its dimensions alone, with no decode context.
	/// </summary>
	private TiffImage CreatePlaceholderImage(ByteSource source, DecodeOptions options, IfdEntry[] entries, int index, int width, int height)
	{
		return new TiffImage(this.CreateEntries(entries), width, height);
	}
}
