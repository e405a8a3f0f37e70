/*
 * Writes TIFF tags by walking the tag sequence from an Encoder and, for each tag, calling the one
 * ITagHandler method assigned to it. WriteTags requires non-null options. When map checking is on,
 * which the two shorter constructors choose, any tag for which options.d returns true is skipped.
 * The handler methods take no arguments, so the handler must already hold whatever each one
 * writes. Tags in the sequence that have no case cause no call and no error.
 */
using System;
using System.Text;

internal sealed class TagWriter
{
    /// <summary>
    /// This is required and set once at construction, and every tag write goes through it.
    /// </summary>
    private ITagHandler dataRetriever;
    /// <summary>
    /// This supplies the tag order, and it is never null after construction.
    /// </summary>
    private Encoder sortStrategy;

    /// <summary>
    /// Map checking is turned on, and the default tag source is used.
    /// </summary>
    public TagWriter(ITagHandler dataRetriever)
        : this(dataRetriever, true)
    { }

    public TagWriter(ITagHandler dataRetriever, bool mapCheck)
        : this(dataRetriever, null, mapCheck)
    { }

    public TagWriter(ITagHandler dataRetriever, Encoder sortStrategy, bool mapCheck)
    {
        // Only the handler is checked for null, because a null encoder is replaced below.
        if (dataRetriever == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596808103));
        }
        _mapCheck = mapCheck;
        this.dataRetriever = dataRetriever;
        // A null encoder falls back to a new DefaultTagSource.
        this.sortStrategy = sortStrategy ?? new DefaultTagSource();
    }

    /// <summary>
    /// Every constructor chains to the three-argument one, which overwrites this initial value.
    /// </summary>
    private bool _mapCheck = true;

    public void WriteTags(CompressionOptions options)
    {
        // options is checked even when map checking is off and it would not be consulted.
        if (options == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596808106));
        }

        // Each element is cast to TiffTag. The order, and any repeats, come only from the encoder,
        // so a tag listed twice is written twice.
        foreach (TiffTag t in sortStrategy.ctiFd())
        {
            // When _mapCheck is false, every tag in the sequence reaches the switch.
            if (_mapCheck && options.d(t))
                continue;
            // The order of the cases here has no effect on output order. Each case makes exactly
            // one handler call and then breaks.
            switch (t)
            {
                case TiffTag.SubFileType:
                    dataRetriever.btiFd();
                    break;
                case TiffTag.OsubfileType:
                    dataRetriever.btiFv();
                    break;
                case TiffTag.ImageWidth:
                    dataRetriever.btiFc();
                    break;
                case TiffTag.ImageLength:
                    dataRetriever.btiFt();
                    break;
                case TiffTag.BitsPerSample:
                    dataRetriever.btiFn();
                    break;
                case TiffTag.Compression:
                    dataRetriever.btiFB();
                    break;
                case TiffTag.Photometric:
                    dataRetriever.btiFb();
                    break;
                case TiffTag.Thresholding:
                    dataRetriever.btiFm();
                    break;
                case TiffTag.CellWidth:
                    dataRetriever.btiFO();
                    break;
                case TiffTag.CellLength:
                    dataRetriever.btiFu();
                    break;
                case TiffTag.FillOrder:
                    dataRetriever.btiFg();
                    break;
                case TiffTag.DocumentName:
                    dataRetriever.btiFe();
                    break;
                case TiffTag.ImageDescription:
                    dataRetriever.btiFN();
                    break;
                case TiffTag.Make:
                    dataRetriever.btiFY();
                    break;
                case TiffTag.Model:
                    dataRetriever.btiFM();
                    break;
                // StripOffsets and StripByteCounts are separate calls, so the sequence must list
                // both, and options must allow both, for both to be written.
                case TiffTag.StripOffsets:
                    dataRetriever.btiFT();
                    break;
                case TiffTag.Orientation:
                    dataRetriever.btiFK();
                    break;
                case TiffTag.SamplesPerPixel:
                    dataRetriever.btiFI();
                    break;
                case TiffTag.RowsPerStrip:
                    dataRetriever.btiFV();
                    break;
                case TiffTag.StripByteCounts:
                    dataRetriever.btiFU();
                    break;
                case TiffTag.MinSampleValue:
                    dataRetriever.btiFX();
                    break;
                case TiffTag.MaxSampleValue:
                    dataRetriever.btiFF();
                    break;
                // Xresolution, Yresolution and ResolutionUnit are three independent calls, and
                // with map checking on, options can suppress any one of them alone.
                case TiffTag.Xresolution:
                    dataRetriever.btiFj();
                    break;
                case TiffTag.Yresolution:
                    dataRetriever.btiFp();
                    break;
                case TiffTag.PlanarConfig:
                    dataRetriever.btiFy();
                    break;
                case TiffTag.PageName:
                    dataRetriever.btiFs();
                    break;
                case TiffTag.Xposition:
                    dataRetriever.btiFA();
                    break;
                case TiffTag.Yposition:
                    dataRetriever.btiFr();
                    break;
                case TiffTag.FreeOffsets:
                    dataRetriever.btiFL();
                    break;
                case TiffTag.FreeByteCounts:
                    dataRetriever.btiFi();
                    break;
                case TiffTag.GrayResponseUnit:
                    dataRetriever.btiFf();
                    break;
                case TiffTag.GrayResponseCurve:
                    dataRetriever.btiFQ();
                    break;
                case TiffTag.T4Options:
                    dataRetriever.btiFa();
                    break;
                case TiffTag.T6Options:
                    dataRetriever.btiFH();
                    break;
                case TiffTag.ResolutionUnit:
                    dataRetriever.btiFw();
                    break;
                case TiffTag.PageNumber:
                    dataRetriever.btiFz();
                    break;
                case TiffTag.ColorResponseUnit:
                    dataRetriever.btiFl();
                    break;
                case TiffTag.TransferFunction:
                    dataRetriever.btiFx();
                    break;
                case TiffTag.Software:
                    dataRetriever.btiFk();
                    break;
                case TiffTag.DateTime:
                    dataRetriever.btiFS();
                    break;
                case TiffTag.Artist:
                    dataRetriever.btiFR();
                    break;
                case TiffTag.HostComputer:
                    dataRetriever.btiFP();
                    break;
                case TiffTag.Predictor:
                    dataRetriever.btiFE();
                    break;
                case TiffTag.WhitePoint:
                    dataRetriever.btiFq();
                    break;
                case TiffTag.PrimaryChromaticities:
                    dataRetriever.btiFD();
                    break;
                // ColorMap is written whenever the sequence and options allow it, and nothing here
                // looks at Photometric first.
                case TiffTag.ColorMap:
                    dataRetriever.btiFh();
                    break;
                case TiffTag.HalftoneHints:
                    dataRetriever.btiFC();
                    break;
                // The tile tags sit beside the strip tags. This writer does not choose between the
                // two layouts; the sequence and options decide which are written.
                case TiffTag.TileWidth:
                    dataRetriever.btiFW();
                    break;
                case TiffTag.TileLength:
                    dataRetriever.btiFo();
                    break;
                case TiffTag.TileOffsets:
                    dataRetriever.btiFJ();
                    break;
                case TiffTag.TileByteCounts:
                    dataRetriever.btiFG();
                    break;
                case TiffTag.BadFaxLines:
                    dataRetriever.btiFZ();
                    break;
                case TiffTag.CleanFaxData:
                    dataRetriever.btiFd3();
                    break;
                case TiffTag.ConsecutiveBadFaxLines:
                    dataRetriever.btiFv3();
                    break;
                // SubIfd is dispatched like any other tag, and no nested directory handling
                // happens in this method.
                case TiffTag.SubIfd:
                    dataRetriever.btiFc3();
                    break;
                case TiffTag.InkSet:
                    dataRetriever.btiFt3();
                    break;
                case TiffTag.InkNames:
                    dataRetriever.btiFn3();
                    break;
                case TiffTag.NumberOfInks:
                    dataRetriever.btiFB3();
                    break;
                case TiffTag.DotRange:
                    dataRetriever.btiFb3();
                    break;
                case TiffTag.TargetPrinter:
                    dataRetriever.btiFm3();
                    break;
                case TiffTag.ExtraSamples:
                    dataRetriever.btiFO3();
                    break;
                case TiffTag.SampleFormat:
                    dataRetriever.btiFu3();
                    break;
                case TiffTag.SminSampleValue:
                    dataRetriever.btiFg3();
                    break;
                case TiffTag.SmaxSampleValue:
                    dataRetriever.btiFe3();
                    break;
                case TiffTag.TransferRange:
                    dataRetriever.btiFN3();
                    break;
                case TiffTag.ClipPath:
                    dataRetriever.btiFY3();
                    break;
                case TiffTag.Xclippathunits:
                    dataRetriever.btiFM3();
                    break;
                case TiffTag.Yclippathunits:
                    dataRetriever.btiFT3();
                    break;
                case TiffTag.Indexed:
                    dataRetriever.btiFK3();
                    break;
                // The JPEG-related tags each have their own call, and none depends on the
                // Compression tag having been written.
                case TiffTag.JpegTables:
                    dataRetriever.btiFI3();
                    break;
                case TiffTag.OpiProxy:
                    dataRetriever.btiFV3();
                    break;
                case TiffTag.JpegProc:
                    dataRetriever.btiFU3();
                    break;
                case TiffTag.JpegInerchangeFormat:
                    dataRetriever.btiFX3();
                    break;
                case TiffTag.JpegInterchangeFormatLength:
                    dataRetriever.btiFF3();
                    break;
                case TiffTag.JpegRestartInterval:
                    dataRetriever.btiFj3();
                    break;
                case TiffTag.JpegLosslessPredictors:
                    dataRetriever.btiFp3();
                    break;
                case TiffTag.JpegPointTransform:
                    dataRetriever.btiFy3();
                    break;
                case TiffTag.JpegQTables:
                    dataRetriever.btiFs3();
                    break;
                case TiffTag.JpegDCtables:
                    dataRetriever.btiFA3();
                    break;
                case TiffTag.JpegACtables:
                    dataRetriever.btiFr3();
                    break;
                // The three YCbCr tags are independent calls, so any subset can be written.
                case TiffTag.YcbcrCoefficients:
                    dataRetriever.btiFL3();
                    break;
                case TiffTag.YcbcrSubSampling:
                    dataRetriever.btiFi3();
                    break;
                case TiffTag.YcbcrPositioning:
                    dataRetriever.btiFf3();
                    break;
                case TiffTag.ReferenceBlackWhite:
                    dataRetriever.btiFQ3();
                    break;
                // XmlPacket, PhotoshopResources, IccProfile and the other block-style tags go
                // through the same no-argument handler calls as the numeric ones.
                case TiffTag.XmlPacket:
                    dataRetriever.btiFa3();
                    break;
                case TiffTag.OpiImageid:
                    dataRetriever.btiFH3();
                    break;
                case TiffTag.Refpts:
                    dataRetriever.btiFw3();
                    break;
                case TiffTag.PhotoshopResources:
                    dataRetriever.btiFz3();
                    break;
                case TiffTag.Copyright:
                    dataRetriever.btiFl3();
                    break;
                case TiffTag.IccProfile:
                    dataRetriever.btiFx3();
                    break;
                // ExifIfdPointer is the last handled tag. A TiffTag value that is not listed
                // leaves the switch without any call.
                case TiffTag.ExifIfdPointer:
                    dataRetriever.btiFk3();
                    break;
            }
        }
    }
}
