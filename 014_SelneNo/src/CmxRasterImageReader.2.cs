/*
 * Reads a compressed object stream. It checks a signature at a fixed offset and inflates the rest
 * with Deflate into a temporary-file-backed stream, which is handed to the state together with
 * unit settings for its reader. It then walks the records in a loop. Each record begins with a
 * four-byte tag and a flag byte. The tag selects a handler from ObjectTypeRegistry that reads its
 * own body and reports through GetOffset where the next record starts. Unknown tags trigger a
 * forward scan for the next known tag. The encoding members throw NotSupportedException.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.IO;
using global::System.IO.Compression;
using global::SelneNo.CoreExceptions;
using global::SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class CmxRasterImageReader : CmxRecordReader, IEncoder<List<CmxRasterImage>>
{
    public void ReadImage(StreamFilterState state)
    {
        // The header step must run first, since the record loop reads from the stream that it
        // installs; the filter is reset once the records are done.
        ReadHeader(state);
        LoadObjectsAndProperties(state);
        state.ResetFilter();
    }

    public static void ReadHeader(StreamFilterState state)
    {
        Stream cmxObjStream = GetFileContents(state);
        state.ApplyFilter(cmxObjStream, 0L);

        state.SetActive(true);
        state.GetReader().awtu(ColorModelType.Inch);
        state.GetReader().awtw(0.000003937008f);
    }

    private void LoadObjectsAndProperties(StreamFilterState state)
    {
        ObjectTypeRegistry factory = new ObjectTypeRegistry();
        // Stops once five bytes or fewer remain, the size of a tag plus a flag byte.
        while ((state.GetStream().Length - state.GetStream().Position) > 5)
        {
            // Record start; LoadChunk moves it when it had to scan past unknown bytes.
            long currentPos = state.GetStream().Position;
            RecordHandler chunk = LoadChunk(factory, state, ref currentPos);

            if (chunk == null)
            {
                return;
            }

            chunk.ReadRecord(state);
            // The next record is found from the record start plus the handler's offset, not from
            // what ReadRecord consumed, e.g. start 100 with offset 88 resumes at 188.
            state.GetStream().Position = (currentPos + chunk.GetOffset());
        }
    }

    private static Stream GetFileContents(StreamFilterState state)
    {
        const int UncompressedContentHeaderLength = 48;
        const int UncompressedContentsSignature = 1711935090;
        const int UncompressedContentsVersion = 9;

        // Seeks to byte 44, the last four bytes of the 48-byte header, reads the signature there,
        // then skips 9 more bytes, so inflation starts at byte 57.
        int offset = UncompressedContentHeaderLength - 4;
        state.GetStream().Seek(offset, SeekOrigin.Begin);

        int callLength = state.GetReader().ReadInt32();
        // A mismatched value throws ImageLoadException before any decompression.
        if (callLength != UncompressedContentsSignature)
        {
            throw new ImageLoadException(StringTable.GetString(1522912353));
        }

        offset = UncompressedContentsVersion;
        state.GetStream().Seek(offset, SeekOrigin.Current);

        TempFileBackedStream dataStream = new TempFileBackedStream(1 << 24, null);
        try
        {
            DeflateStream deflateStream = new DeflateStream(state.GetStream(), CompressionMode.Decompress);
            using (deflateStream)
            {
                GeneralUtils.CopyStream(deflateStream, dataStream);
            }
        }
        catch
        {
            dataStream.Dispose();
            throw;
        }

        dataStream.Position = 0;

        return dataStream;
    }

    /// <summary>
    /// A known tag is followed directly by its flag byte. For an unknown tag GetChunk scans
    /// forward, and on success currentPos is set five bytes back from the flag byte, the start of
    /// the found record. A null return ends the record loop.
    /// </summary>
    private RecordHandler LoadChunk(ObjectTypeRegistry factory, StreamFilterState state, ref long currentPos)
    {
        int chunkTag = state.GetReader().ReadInt32();
        RecordHandler chunk = factory.CreateObject(chunkTag);
        if (chunk == null)
        {
            chunk = GetChunk(state, factory);
            if (chunk != null)
            {
                chunk.SetFlags(state.GetReader().ReadByte());
                currentPos = state.GetStream().Position - 5;
            }
        }
        else
        {
            chunk.SetFlags(state.GetReader().ReadByte());
        }

        return chunk;
    }

    /// <summary>
    /// Tries tags at successive positions, moving the candidate start forward by at most one byte
    /// per miss, and returns null once five bytes or fewer lie beyond startPos.
    /// </summary>
    private RecordHandler GetChunk(StreamFilterState state, ObjectTypeRegistry factory)
    {
        long startPos = state.GetStream().Position;
        while ((state.GetStream().Length - startPos) > 5)
        {
            int chunkTag = state.GetReader().ReadInt32();
            RecordHandler chunk = factory.CreateObject(chunkTag);
            if (chunk != null)
            {
                return chunk;
            }

            state.GetStream().Position = startPos++;
        }

        return null;
    }

    /// <summary>
    /// Only decoding is available; all three encoding entry points throw NotSupportedException.
    /// </summary>
    public void Encode(StreamFilterState state, List<CmxRasterImage> rasterImages)
    {
        throw new NotSupportedException();
    }

    public void EncodeWithQuality(StreamFilterState state, List<CmxRasterImage> rasterImages, byte numberOfLayers, int pageIndex)
    {
        throw new NotSupportedException();
    }

    public void EncodeWithTag(StreamFilterState state, List<CmxRasterImage> rasterImages, ushort objectID)
    {
        throw new NotSupportedException();
    }
}
