/*
 * Writes a binary output record by record through a RecordWriter5, with an ArchiveHeaderWriter
 * tracking entry offsets and a TiffWriter2 writing image tags. Callers set the document, save
 * options and writer first. WriteFileHeader then creates the chunk writer and
 * WriteDocumentProperties creates the header writer, and the later steps rely on both. Each
 * entry-writing step after the file header calls PatchEntryOffset before writing its entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex.Saving;

internal class ImageExporter2
{
	private SaveContext document;

	private HtmlSaveOptions saveOptions;

	private RecordWriter5 writer;

	private ArchiveHeaderWriter chunkWriter;

	private TiffWriter2 headerWriter;

	public ImageExporter2()
	{
	}

	/// <summary>
	/// Splits the text into blocks of at most maxPathLength encoded bytes without splitting a
	/// character across encoder calls. Each round copies the bytes carried over from the previous
	/// round and fills the remaining space. If a character did not fit, that one character (or
	/// surrogate pair) is encoded into up to four bytes past the limit, and any bytes beyond
	/// maxPathLength become the next round's carry. Example with UTF-8, limit 4 and "ab€c": round
	/// one holds a, b and two of the euro sign's three bytes, and round two holds the carried byte
	/// and c.
	/// </summary>
	internal static List<ByteDataBlock> EncodeChunks(string recordText, Encoding encoding, int maxPathLength, bool padSingleByte)
	{
		int index;
		byte[] buffer;
		byte[] bytes;
		char[] chars = recordText.ToCharArray();
		List<ByteDataBlock> list = new List<ByteDataBlock>();
		int num = 0;
		// The three spare bytes take the overflow of a character that straddles the limit. Index
		// is below the limit before that write, so four bytes always fit.
		byte[] array = new byte[maxPathLength + 4 - 1];
		Encoder encoder = encoding.GetEncoder();
		byte[] array2 = (buffer = new byte[0]);
		// Empty text yields an empty list.
		while (num < chars.Length)
		{
			index = 0;
			Array.Copy(buffer, 0, array, index, buffer.Length);
			index += buffer.Length;
			encoder.Convert(chars, num, chars.Length - num, array, index, maxPathLength - index, flush: true, out var charsUsed, out var bytesUsed, out var _);
			num += charsUsed;
			index += bytesUsed;
			if (num < chars.Length && index < maxPathLength)
			{
				// A high surrogate is encoded together with its low half.
				int count2 = (char.IsHighSurrogate(chars[num]) && num + 1 < chars.Length) ? 2 : 1;
				encoder.Convert(chars, num, count2, array, index, 4, flush: true, out var charsUsed2, out var bytesUsed2, out var _);
				num += charsUsed2;
				index += bytesUsed2;
			}
			int num3 = Math.Min(index, maxPathLength);
			// With padSingleByte set, the block's bytes come from Lz77Compressor.Compress over the
			// first num3 work bytes instead of a plain copy.
			if (padSingleByte)
			{
				bytes = Lz77Compressor.Compress(array, num3);
			}
			else
			{
				bytes = new byte[num3];
				Array.Copy(array, bytes, bytes.Length);
			}
			if (index > maxPathLength)
			{
				buffer = new byte[index - maxPathLength];
				Array.Copy(array, maxPathLength, buffer, 0, buffer.Length);
			}
			else
			{
				buffer = array2;
			}
			ByteDataBlock block = new ByteDataBlock(bytes, buffer);
			list.Add(block);
		}
		return list;
	}

	/// <summary>
	/// Changes the given options in place: no folders or aliases, no Base64 images or fonts, no
	/// round-trip data, form fields exported as text, and UTF-8 without a byte-order mark.
	/// </summary>
	protected static void ApplyDefaultOptions(HtmlSaveOptions saveOptions)
	{
		saveOptions.ImagesFolder = string.Empty;
		saveOptions.ImagesFolderAlias = string.Empty;
		saveOptions.FontsFolder = string.Empty;
		saveOptions.FontsFolderAlias = string.Empty;
		saveOptions.ResourceFolder = string.Empty;
		saveOptions.ResourceFolderAlias = string.Empty;
		saveOptions.ExportImagesAsBase64 = false;
		saveOptions.ExportFontsAsBase64 = false;
		saveOptions.ExportDropDownFormFieldAsText = true;
		saveOptions.ExportTextInputFormFieldAsText = true;
		saveOptions.ExportRoundtripInformation = false;
		saveOptions.Encoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
	}

	protected static List<EmbeddedSegment> CollectEmbeddedImages(ItemStore2 store)
	{
		List<EmbeddedSegment> list = new List<EmbeddedSegment>();
		foreach (BinaryResourceBase item in store.GetItems())
		{
			// Keeps items whose bzrz() starts with one table string, except the one equal to a
			// second string, and only when they are EmbeddedSegment instances. Store order is
			// kept.
			if (item.bzrz().StartsWith(StringTable2.Lookup(-2076437747), StringComparison.Ordinal) && item.bzrz() != StringTable2.Lookup(-2076875184) && item is EmbeddedSegment segment)
			{
				list.Add(segment);
			}
		}
		return list;
	}

	protected static List<EmbeddedSegment> CollectImagesByName(ItemStore2 store)
	{
		List<EmbeddedSegment> list = new List<EmbeddedSegment>();
		foreach (BinaryResourceBase item in store.GetItems())
		{
			if (item.bzrz() == StringTable2.Lookup(-2076318610) && item is EmbeddedSegment segment)
			{
				list.Add(segment);
			}
		}
		return list;
	}

	protected void WriteFileHeader(int maxWidth)
	{
		string fileName = Path.GetFileName(Document().SourceDocument.fcvk());
		ChunkWriter(new ArchiveHeaderWriter(Writer()));
		ChunkWriter().WriteHeader(fileName, Clock.Now(), maxWidth);
	}

	protected void WriteDocumentProperties(int width, int height, int bitsPerChannel, int imgType)
	{
		// Must follow WriteFileHeader, and the TiffWriter2 created here is then used by
		// WriteSignature and WriteBitmapHeader.
		ChunkWriter().PatchEntryOffset();
		HeaderWriter(new TiffWriter2(Writer(), SaveOptions().Encoding));
		// The last argument is a fixed table string only when ExportGeneratorName is set, and
		// otherwise it is empty.
		HeaderWriter().WriteImageInfo(width, height, bitsPerChannel, imgType, Document().SourceDocument.BuiltInDocumentProperties.Title, Document().SourceDocument.BuiltInDocumentProperties.Author, Document().SourceDocument.BuiltInDocumentProperties.Subject, SaveOptions().ExportGeneratorName ? StringTable2.Lookup(-2076419888) : string.Empty);
	}

	protected void WriteChunks(List<CursorPosition2> positions)
	{
		foreach (CursorPosition2 position in positions)
		{
			ChunkWriter().PatchEntryOffset();
			position.epnw(Writer());
		}
	}

	protected void WriteChunks(List<ByteDataBlock> blocks)
	{
		foreach (ByteDataBlock block in blocks)
		{
			ChunkWriter().PatchEntryOffset();
			block.WriteTo(Writer());
		}
	}

	protected void WriteChunks(List<EmbeddedSegment> segments)
	{
		foreach (EmbeddedSegment segment in segments)
		{
			ChunkWriter().PatchEntryOffset();
			using MemoryStream memoryStream = segment.CreateStream();
			// Only Length bytes of GetBuffer() are written, because the underlying buffer can be
			// larger than the data.
			Writer().dtei(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
		}
	}

	protected void WriteImageStreams(List<EmbeddedSegment> segments)
	{
		foreach (EmbeddedSegment segment in segments)
		{
			using MemoryStream memoryStream = segment.CreateStream();
			WriteImageStream(memoryStream);
		}
	}

	protected void WriteSignature()
	{
		// The entry index is read before PatchEntryOffset and passed to WritePhotometric. The
		// constants after the tag calls are written exactly as given.
		int entryIndex = ChunkWriter().GetEntryIndex();
		ChunkWriter().PatchEntryOffset();
		HeaderWriter().WritePhotometric(entryIndex);
		HeaderWriter().WriteStripOffsets(1);
		Writer().dtei(1179404627u);
		Writer().dtei(8u);
		Writer().dtei(4259840u);
		Writer().dtei(0u);
		Writer().dtei(uint.MaxValue);
		Writer().dtei(65539u);
		Writer().dtei(3u);
		Writer().dtei(1u);
		Writer().dtei(uint.MaxValue);
	}

	protected void WriteBitmapHeader(int dataSize)
	{
		// As in WriteSignature, the entry index is taken before patching, here for
		// WriteBitsPerSample. dataSize is the only variable value among the constants.
		int entryIndex = ChunkWriter().GetEntryIndex();
		ChunkWriter().PatchEntryOffset();
		HeaderWriter().WriteBitsPerSample(entryIndex);
		HeaderWriter().WriteCompression(1);
		Writer().dtei(1178814803u);
		Writer().dtei(20u);
		Writer().dtei(16u);
		Writer().dtei(2u);
		Writer().dtei(0u);
		Writer().dtei((uint)dataSize);
		Writer().dtei(0u);
		Writer().dtei(40u);
		Writer().dtei(0u);
		Writer().dtei(40u);
		Writer().dtei(8u);
		Writer().dtei(65537u);
		Writer().dtei(0u);
	}

	protected void WriteEndMarker()
	{
		ChunkWriter().PatchEntryOffset();
		Writer().dtei(3918400778u);
	}

	private void WriteImageStream(MemoryStream stream)
	{
		ChunkWriter().PatchEntryOffset();
		Writer().dtei(1179602516u);
		// The recorded length is that of the stream as passed in, while the bytes written last
		// come from DecompressStreamToBytes in Deflate mode.
		uint value = (uint)stream.Length;
		Writer().dtei(value);
		Writer().dtei(1u);
		Writer().dtei(24u);
		Writer().dtei(0u);
		Writer().dtei(24u);
		byte[] bytes = CompressionHelper.DecompressStreamToBytes(stream, BufferMode.Deflate);
		Writer().dtei(bytes);
	}

	protected SaveContext Document()
	{
		return document;
	}

	protected void Document(SaveContext value)
	{
		document = value;
	}

	protected HtmlSaveOptions SaveOptions()
	{
		return saveOptions;
	}

	protected void SaveOptions(HtmlSaveOptions value)
	{
		saveOptions = value;
	}

	protected RecordWriter5 Writer()
	{
		return writer;
	}

	protected void Writer(RecordWriter5 value)
	{
		writer = value;
	}

	protected ArchiveHeaderWriter ChunkWriter()
	{
		return chunkWriter;
	}

	protected void ChunkWriter(ArchiveHeaderWriter value)
	{
		chunkWriter = value;
	}

	protected TiffWriter2 HeaderWriter()
	{
		return headerWriter;
	}

	protected void HeaderWriter(TiffWriter2 value)
	{
		headerWriter = value;
	}
}
