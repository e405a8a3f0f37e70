/*
 * Loads a JPEG stream that starts at a given offset in a TIFF file. If the loader fails for lack
 * of data and found no SOS marker, it builds a scan from the TIFF tiles and loads again. The
 * rebuilt scan is a DRI segment followed by every tile's bytes, with RST markers between the
 * tiles. It is inserted into the original stream at the JPEG Huffman table offset and loaded as a
 * second stream. The context owns both streams and the image, and it disposes all of them if
 * loading fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Jpeg.Constants;
using SelneNo.FileFormats.Tiff.FileManagement;

/// <summary>
/// Represents class that contains segmented jpeg stream with tables and filled jpeg stream with merged tables and other markers skipping huffman data.
/// </summary>
internal sealed class JpegRecoveryContext : IDisposable
{
    private JpegImage image;
    private StreamContainer segmentedStream;
    private StreamContainer filledStream;

    /// <summary>
    /// Private, so instances come only from Load2.
    /// </summary>
    private JpegRecoveryContext()
    { }

    public JpegImage GetImage()
    {
        return image;
    }

    public void SetImage(JpegImage value)
    {
        image = value;
    }

    public StreamContainer GetStream()
    {
        return segmentedStream;
    }

    public void SetStream(StreamContainer value)
    {
        segmentedStream = value;
    }

    public StreamContainer GetSplitStream()
    {
        return filledStream;
    }

    public void SetSplitStream(StreamContainer value)
    {
        filledStream = value;
    }

    public static JpegRecoveryContext Load2(LoadContext context, TiffStreamReader streamReader, long tableOffset)
    {
        JpegRecoveryContext result = new JpegRecoveryContext();
        JpegImageLoader2 loader = new JpegImageLoader2();
        loader.SetOwner(context.Owner.GetMemoryTracker());
        try
        {
            result.SetStream(streamReader.ToStreamContainer(tableOffset));
            try
            {
                // The first attempt loads the table stream as it is. It succeeds when that stream
                // already holds complete scan data.
                result.SetImage((JpegImage)loader.Load(result.GetStream(), null));
                return result;
            }
            catch (FrameworkException fe)
            {
                var ie = fe.InnerException;
                if (ie is JpegLoadException)
                {
                    var jpegException = (JpegLoadException)fe.InnerException;
                    // Recovery is tried only for a JPEG error of reason NotEnoughData with no SOS
                    // marker found. Every other failure is rethrown unchanged.
                    if (jpegException.Reason == JpegLoadException.ErrorReason.NotEnoughData)
                    {
                        Dictionary<JpegMarkers, List<int>> currentMarkers = loader.GetMarkerPositions();
                        List<int> sosMarkers = JpegImageLoader2.GetMarkerOffsets(JpegMarkers.SOS, currentMarkers);
                        if (sosMarkers == null || sosMarkers.Count == 0)
                        {
                            // FillJpegHuffman returns null when the TIFF lacks tile width, table
                            // offset, tile offsets or byte counts. The original exception is then
                            // rethrown.
                            result.SetSplitStream(FillJpegHuffman(result.GetStream(), JpegMarkers.SOS, jpegException.GetTiles(), context, streamReader));
                            if (result.GetSplitStream() != null)
                            {
                                result.SetImage((JpegImage)new JpegImageLoader2().Load(result.GetSplitStream(), null));
                                return result;
                            }
                        }
                    }
                }
                throw;
            }
        }
        catch
        {
            // On any failure the partly built context is disposed before the exception goes on.
            result.Dispose();
            throw;
        }
    }

    public void Dispose()
    {
        // Disposal order is split stream, then base stream, then image. Each is set to null so a
        // second Dispose does nothing.
        if (GetSplitStream() != null)
        {
            GetSplitStream().Dispose();
            SetSplitStream(null);
        }

        if (GetStream() != null)
        {
            GetStream().Dispose();
            SetStream(null);
        }
        if (GetImage() != null)
        {
            GetImage().Dispose();
            SetImage(null);
        }
    }

    private static StreamContainer FillJpegHuffman(StreamContainer stream, JpegMarkers marker,
        NibbleRecord[] scanTiles, LoadContext tiff, TiffStreamReader reader)
    {
        SplitStreamContainer result = null;
        if (marker == JpegMarkers.SOS
            && tiff.TileWidth() != 0
            && tiff.JpegHuffmanTableOffset() != 0
            && tiff.TileOffsets != null
            && tiff.TileByteCounts != null)
        {
            var segmentStream = new StreamContainer(new MemoryStream(), true);
            var segmentWriter = new TiffBigEndianStreamWriter(segmentStream);
            int maxTileSizeX = 1;
            int maxTileSizeY = 1;

            // The largest value of each component's two nibbles is kept, starting at 1, so the
            // tile counts below never divide by zero.
            if (scanTiles != null)
            {
                foreach (var scanComponent in scanTiles)
                {
                    maxTileSizeX = Math.Max((int)scanComponent.NibblesHigh(), maxTileSizeX);
                    maxTileSizeY = Math.Max((int)scanComponent.NibblesLow(), maxTileSizeY);
                }
            }

            // Counts 8-pixel blocks scaled by the largest nibble. For example, width 1000 with a
            // maximum of 2 gives DivideRoundUp(1000, 16) = 63.
            int tilesCountX = MathHelper.DivideRoundUp(tiff.ImageWidth(), maxTileSizeX * 8);
            int tilesCountY = MathHelper.DivideRoundUp(tiff.ImageLength(), maxTileSizeY * 8);
            // Without a TIFF restart interval, the interval is every tile in the image. With one,
            // the TIFF value is used.
            int mcuCount = tiff.RestartInterval() == 0 ? tilesCountX * tilesCountY : tiff.RestartInterval();
            // JPEG DRI segment: marker FF DD, length 4, then the interval as a big-endian 16-bit
            // value. Only its low 16 bits are kept.
            byte[] scanHeader = new byte[] { 0xff, 0xdd, 0x00, 0x04, (byte)(mcuCount >> 8), (byte)(mcuCount) };
            segmentWriter.Write(scanHeader);

            // RST0 to RST7 restart markers. The JPEG standard requires them to cycle in this
            // order.
            List<byte[]> chunkStarters = new List<byte[]>();
            chunkStarters.Add(new byte[] { 0xff, 0xd0 });
            chunkStarters.Add(new byte[] { 0xff, 0xd1 });
            chunkStarters.Add(new byte[] { 0xff, 0xd2 });
            chunkStarters.Add(new byte[] { 0xff, 0xd3 });
            chunkStarters.Add(new byte[] { 0xff, 0xd4 });
            chunkStarters.Add(new byte[] { 0xff, 0xd5 });
            chunkStarters.Add(new byte[] { 0xff, 0xd6 });
            chunkStarters.Add(new byte[] { 0xff, 0xd7 });
            {
                var currentChunkStarter = 0;
                ulong[] tileOffsets = tiff.TileOffsets;
                ulong[] tileByteCounts = tiff.TileByteCounts;
                int tileCount = tileOffsets.Length;
                using (var streamContainer = reader.ToStreamContainer(0L))
                for (int i = 0; i < tileCount; i++)
                {
                    ulong readed;
                    var dataOffset = tileOffsets[i];
                    var dataLen = tileByteCounts[i];
                    ulong streamLength = (ulong)streamContainer.Length;
                    // Rejects a tile that does not fit in the stream before allocating its buffer.
                    // The subtraction form avoids overflow in offset plus length.
                    if (dataLen > int.MaxValue || dataOffset > streamLength || dataLen > streamLength - dataOffset)
                    {
                        throw new FrameworkException(string.Format("Tile data at offset {0} with length {1} exceeds the stream length {2}", dataOffset, dataLen, streamLength), new SelneNo.CoreExceptions.ImageLoadException("Tiff tile read error"));
                    }
                    byte[] buffer = new byte[dataLen];

                    // The position and the read must stay together under the container's lock so
                    // another reader cannot move the position between them.
                    lock (streamContainer.SyncRoot)
                    {
                        streamContainer.Position = (long)dataOffset;
                        readed = (ulong)streamContainer.Read(buffer, 0, (int)dataLen);
                        if (dataLen != readed)
                        {
                            throw new FrameworkException(string.Format("Tile bytes read {0} instead of expected {1}", readed, dataLen), new SelneNo.CoreExceptions.ImageLoadException("Tiff tile read error"));
                        }
                    }

                    segmentWriter.Write(buffer);
                    // No restart marker follows the last tile. The marker index still moves on
                    // each tile and wraps from 7 to 0.
                    if (i != tileCount - 1)
                    {
                        segmentWriter.Write(chunkStarters[currentChunkStarter]);
                    }

                    currentChunkStarter = currentChunkStarter == 7 ? 0 : currentChunkStarter + 1;
                }

                result = new SplitStreamContainer(stream, true);
                // The built scan goes in at the Huffman table offset, and the original stream
                // stays the base of the split container.
                result.Insert(tiff.JpegHuffmanTableOffset(), segmentStream, true);
            }
        }
        return result;
    }
}
