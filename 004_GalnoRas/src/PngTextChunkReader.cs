/*
 * Extracts textual metadata from a PNG stream by decoding tEXt, zTXt and iTXt chunks into chunk
 * objects. ReadAllChunks runs one pass per chunk type. Each pass seeks to a chunk's data, then
 * walks its bytes with a shared index that the null-terminated string helper moves past each
 * terminator. Keywords and tEXt/zTXt text are read as Latin-1 and iTXt text as UTF-8, while
 * compressed text goes through ReadCompressedString. A malformed or undecodable compressed chunk
 * is logged and skipped, and the remaining chunks are still read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Metadata.Formats.Image;

/// <summary>
/// Reads PNG text chunks from a stream.
/// </summary>
internal sealed class PngTextChunkReader : PngMetadataReader
{
    /// <summary>
    /// PNG keywords and tEXt/zTXt text are Latin-1. iTXt text is decoded as UTF-8
    /// further down.
    /// </summary>
    private readonly Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");

    internal PngTextChunkReader(Stream stream) : base(stream)
    {
    }

    /// <summary>
    /// Reads the text chunks.
    /// </summary>
    /// <returns>Text chunks.</returns>
    public PngTextChunk[] ReadAllChunks()
    {
        // All three passes append to the same list, so the array is grouped by type: every tEXt
        // chunk first, then zTXt, then iTXt.
        List<PngTextChunk> chunks = new List<PngTextChunk>();
        ReadUncompressedTextChunks(chunks);
        ReadCompressedTextChunks(chunks);
        ReadInternationalTextChunks(chunks);
        return chunks.ToArray();
    }

    /// <summary>
    /// Reads the uncompressed text chunks: tEXt
    /// </summary>
    /// <param name="chunks">Collection of chunks.</param>
    private void ReadUncompressedTextChunks(IList<PngTextChunk> chunks)
    {
        byte[] chunkData = null;
        foreach (RecordHeader6 chunk in ReadChunksNamed("tEXt"))
        {
            chunkData = ReadChunkData(chunk);
            int index = 0;

            // The keyword comes first. The text then runs to the next zero byte or to the end of
            // the data, so a missing terminator still yields the remaining bytes.
            var textChunk = new PngTextChunk(ReadNullTerminatedString(chunkData, ref index));
            textChunk.SetText(ReadNullTerminatedString(chunkData, ref index));
            chunks.Add(textChunk);
        }
    }

    /// <summary>
    /// Reads the compressed text chunks: zTXt
    /// </summary>
    /// <param name="chunks">Collection of chunks.</param>
    private void ReadCompressedTextChunks(IList<PngTextChunk> chunks)
    {
        byte[] chunkData = null;
        foreach (RecordHeader6 chunk in ReadChunksNamed("zTXt"))
        {
            chunkData = ReadChunkData(chunk);
            int index = 0;

            var textChunk = new PngCompressedTextChunk(ReadNullTerminatedString(chunkData, ref index));
            // At least one byte for the compression method must follow the keyword. For example,
            // data "Title\0" leaves index 6 with length 6, so the chunk is skipped.
            if (index >= chunkData.Length)
            {
                GalnoRas.Metadata.Logging.Logging.LogWarning("ReadCompressedTextChunks Error");
                continue;
            }
            textChunk.StoreCompressionMethod((PngCompressionMethod)chunkData[index++]);

            try
            {
                // A non-Zlib method makes ReadCompressedString throw. That failure, like any
                // decompression failure, drops only this chunk.
                textChunk.SetText(ReadCompressedString(chunkData, index, latin1, textChunk.CompressionMethod));
            }
            catch
            {
                GalnoRas.Metadata.Logging.Logging.LogWarning("ReadCompressedTextChunks Error");
                continue;
            }

            chunks.Add(textChunk);
        }
    }

    /// <summary>
    /// Reads the international text chunks: iTXt
    /// </summary>
    /// <param name="chunks">Collection of chunks.</param>
    private void ReadInternationalTextChunks(IList<PngTextChunk> chunks)
    {
        byte[] chunkData = null;
        foreach (RecordHeader6 chunk in ReadChunksNamed("iTXt"))
        {
            chunkData = ReadChunkData(chunk);
            int index = 0;

            var textChunk = new PngInternationalTextChunk(ReadNullTerminatedString(chunkData, ref index));
            // Two bytes, the compression flag and the method, must follow the keyword, so index +
            // 1 must still fall inside the data.
            if (index + 1 >= chunkData.Length)
            {
                GalnoRas.Metadata.Logging.Logging.LogWarning("ReadInternationalTextChunks Error");
                continue;
            }
            // Only a flag byte of exactly 1 marks the text as compressed. The method byte is
            // stored either way.
            textChunk.StoreIsCompressed(chunkData[index++] == 1);
            textChunk.StoreCompressionMethod((PngCompressionMethod)chunkData[index++]);
            textChunk.StoreLanguage(ReadNullTerminatedString(chunkData, ref index));
            textChunk.StoreTranslatedKeyword(ReadNullTerminatedString(chunkData, ref index));
            if (textChunk.IsCompressed)
            {
                try
                {
                    textChunk.SetText(ReadCompressedString(chunkData, index, Encoding.UTF8, textChunk.CompressionMethod));
                }
                catch
                {
                    GalnoRas.Metadata.Logging.Logging.LogWarning("ReadInternationalTextChunks Error");
                    continue;
                }
            }
            else
            {
                textChunk.SetText(ReadNullTerminatedString(chunkData, ref index, Encoding.UTF8));
            }

            chunks.Add(textChunk);
        }
    }

    /// <summary>
    /// Reads the chunk data.
    /// </summary>
    /// <param name="chunk">PNG chunk description.</param>
    private byte[] ReadChunkData(RecordHeader6 chunk)
    {
        Stream data = ActiveStream();
        // Seeking from the beginning makes each read independent of where earlier reads left the
        // stream.
        data.Seek(chunk.GetTotalSize(), SeekOrigin.Begin);
        return GetConverter().ReadBytes(ActiveStream(), chunk.GetEntryCount());
    }

    private string ReadNullTerminatedString(byte[] data, ref int index)
    {
        return ReadNullTerminatedString(data, ref index, latin1);
    }

    private string ReadNullTerminatedString(byte[] data, ref int index, Encoding encoding)
    {
        int start = index;
        while (index < data.Length && data[index] != 0)
        {
            index += 1;
        }

        int length = index - start;
        var bytes = Subarray(data, start, length);
        // This skips the terminator. When no terminator was found, the index ends one past the
        // data length, which the later length checks treat as exhausted.
        index += 1;
        return encoding.GetString(bytes);
    }

    private byte[] Subarray(byte[] data, int start, int length)
    {
        byte[] array = new byte[length];
        if (length > 0)
        {
            Array.Copy(data, start, array, 0, length);
        }

        return array;
    }

    private string ReadCompressedString(byte[] data, int start, Encoding encoding, PngCompressionMethod compressionMethod)
    {
        if (compressionMethod != PngCompressionMethod.Zlib)
        {
            throw new GalnoRas.Metadata.Exceptions.InvalidFormatException("Unrecognized compression method");
        }

        // When no bytes follow the header, the result is an empty string and nothing is
        // decompressed.
        if (data.Length > start)
        {
            byte[] buffer = ZlibDecompressor.Decompress(Subarray(data, start, data.Length - start));
            return encoding.GetString(buffer);
        }
        return string.Empty;
    }
}
