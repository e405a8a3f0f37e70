/*
 * Loads a JPEG 2000 image from a stream container in two passes. The first pass starts at the
 * beginning of the stream: Jpeg2000Reader.chxx reports the codec, and the reader's decoder fills a
 * tile through a buffered reader, throwing Jpeg2000CustomException on failure. The second pass
 * rewinds and, for Jp2 only, walks the boxes to collect XMP metadata and color-spec bytes before
 * Jpeg2000Image.cvhh builds the image.
 */
using SelneNo;
using SelneNo.FileFormats.Jpeg2000;
using SelneNo.ImageLoadOptions;
using SelneNo.Xmp;

internal sealed class Jpeg2000Loader : MemoryManagedItem, IImageLoader
{
    public Image Load(StreamContainer s, LoadOptions opts)
    {
        return LoadImage(s, opts);
    }

    private Image LoadImage(StreamContainer s, LoadOptions opts)
    {
        var tile = new Jpeg2000Tile();
        s.Seek(0L, SeekOrigin.Begin);
        Jpeg2000Reader.chxx(s.Stream, true, out Jpeg2000Codec codec);

        var stream = s.Stream;
        var bufferedReader = new BufferedStreamReader(stream, 1048576L);
        var reader = new Jpeg2000Reader(stream, MemoryMgr, opts);
        // The decoder fills tile by reference; a false result stops loading before any raster
        // loader is made.
        if (!reader.GetDecoder().__n7e8197945458a1b5c19beaeb(bufferedReader, reader.GetDecoder().abtm(), ref tile))
        {
            throw new Jpeg2000CustomException(StringDecoder.DecodeString(312994859));
        }

        var rasterLoader = new Jpeg2000RasterLoader(tile, bufferedReader, reader);
        // The stream is rewound again because the earlier reads moved it. Codecs other than Jp2
        // skip the box scan and keep a null XMP packet.
        s.Seek(0L, SeekOrigin.Begin);
        stream = s.Stream;

        XmpPacketWrapper xmp = null;
        if (codec == Jpeg2000Codec.Jp2)
        {
            while (stream.Position < stream.Length)
            {
                var source = dwj.arsg(stream);
                if (source != null)
                {
                    var box = source.brov(stream);

                    if (box is XmpMetadataBlock xmpBlock)
                    {
                        xmp = XmpPacketWrapper.cxnv(xmpBlock.GetPayload3());
                    }

                    if (box is Jpeg2000ColorSpec colorSpec)
                    {
                        var data = colorSpec.GetStream();
                        // Color-spec bytes go into the tile only if it has no raw data yet, so the
                        // first such box wins.
                        if (tile.GetRawData() == null && data != null)
                        {
                            var bytes = new byte[data.Length];
                            data.Read(bytes, 0, bytes.Length);
                            tile.SetRawData(bytes);
                            tile.SetDataLength((uint)bytes.Length);
                        }
                    }
                }
            }
        }

        var image = Jpeg2000Image.cvhh(tile, reader.GetDecoder().abtm().Comments, xmp, codec, reader.GetDecoder(), rasterLoader);
        // The raster loader was built before the image existed, so it gets its Image only now.
        rasterLoader.Image = image;

        // Null options skip both steps, and only Jpeg2000LoadOptions are handed to the raster
        // loader.
        if (opts != null)
        {
            if (opts.VentureLicense != null)
            {
                image.__n2b78658c7cac2abb00703677(opts.VentureLicense);
            }

            if (opts is Jpeg2000LoadOptions jpeg2000Options)
            {
                rasterLoader.LoadOptions = jpeg2000Options;
            }
        }

        return image;
    }
}
