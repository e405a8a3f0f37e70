/*
 * Drives the writing of TIFF directory tags: it walks the tags an ITiffTagSource yields and, for
 * each one, calls the matching no-argument method on a TiffFrameBase worker. The constructor fixes
 * the worker, the source and a flag. WriteTags then uses the passed TiffImageOptions only to ask
 * whether a tag is already present, never to supply values, so whatever each hook writes comes
 * from the worker's own state. Tags reach the worker in the order the source returns them, and
 * tags the switch does not list are passed over without effect.
 */
using ZenviNor.FileFormats.Tiff.Enums;

/// <summary>
/// Represents tag writer instance.
/// </summary>
internal sealed class TiffTagWriter
{
    /// <summary>
    /// Tags worker instance
    /// </summary>
    private TiffFrameBase worker;

    /// <summary>
    /// Tags set.
    /// </summary>
    private ITiffTagSource tagSource;

    /// <summary>
    /// Expand sample value flag
    /// </summary>
    private bool expandSampleValues = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffTagWriter"/> class.
    /// </summary>
    /// <param name="worker">The tag value set.</param>
    /// <param name="set">The tags set.</param>
    /// <param name="expandSampleValueFlag">The expand Sample Value Flag.</param>
    public TiffTagWriter(TiffFrameBase worker, ITiffTagSource set, bool expandSampleValueFlag)
    {
        // The worker is the target of every call in WriteTags, so a null one is rejected here
        // rather than failing on the first listed tag.
        if (worker == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923769656));
        }

        // This assignment always replaces the field's initializer value of true, so WriteTags sees
        // the value passed in. True makes it skip tags the directory already has, and false makes
        // it call the hook for every listed tag.
        this.expandSampleValues = expandSampleValueFlag;
        this.worker = worker;
        // A null set is allowed and falls back to a new DefaultTagSource, so tagSource is never
        // null after construction.
        this.tagSource = set ?? new DefaultTagSource();
    }

    /// <summary>
    /// Writes the content of the image file directory.
    /// </summary>
    /// <param name="ifd">The image file directory.</param>
    public void WriteTags(TiffImageOptions ifd)
    {
        // This check runs before the loop, so a null directory throws before any worker method has
        // run and nothing is half written.
        if (ifd == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923769635));
        }

        // The source decides both which tags are handled and in what order. If it yields a tag
        // twice, the matching hook runs once per occurrence, subject to the skip check below.
        foreach (TiffTags current in this.tagSource.GetTags())
        {
            TiffTags tag = current;

            // With the flag set, a tag that HasTag reports as already in the directory is skipped.
            // For example, if the directory already holds ImageWidth, its hook is not called,
            // while a missing ImageLength still gets its hook. With the flag cleared, HasTag is
            // never consulted because the && stops at its first operand.
            if (this.expandSampleValues && ifd.HasTag(tag))
            {
                continue;
            }

            // Each case maps one tag to one worker method and passes no arguments. A tag with no
            // case here does nothing, so supporting another tag means adding a case that calls its
            // worker method. An exception from any hook ends the loop, and the hooks already
            // called stay in effect.
            switch (tag)
            {
                // SubFileType and OsubfileType go to separate hooks, so a source that lists both
                // makes two calls.
                case TiffTags.SubFileType:
                    this.worker.Hook01();
                    break;
                case TiffTags.OsubfileType:
                    this.worker.Hook02();
                    break;
                // Width and length have their own hooks and are called independently of each
                // other; nothing here checks that both are listed.
                case TiffTags.ImageWidth:
                    this.worker.Hook03();
                    break;
                case TiffTags.ImageLength:
                    this.worker.Hook04();
                    break;
                // This oddly named call, like the others in this switch, is reached only through
                // its one tag, so the case label is the only link between the tag and the method.
                case TiffTags.BitsPerSample:
                    this.worker.__n3e6eb02802542525d7dfede5();
                    break;
                case TiffTags.Compression:
                    this.worker.Hook06();
                    break;
                case TiffTags.Photometric:
                    this.worker.Hook07();
                    break;
                case TiffTags.Thresholding:
                    this.worker.Hook08();
                    break;
                case TiffTags.CellWidth:
                    this.worker.__nb62373f0fcefd9eec85dd61c();
                    break;
                case TiffTags.CellLength:
                    this.worker.Hook10();
                    break;
                case TiffTags.FillOrder:
                    this.worker.Hook11();
                    break;
                case TiffTags.DocumentName:
                    this.worker.Hook12();
                    break;
                case TiffTags.ImageDescription:
                    this.worker.Hook13();
                    break;
                case TiffTags.Make:
                    this.worker.Hook14();
                    break;
                case TiffTags.Model:
                    this.worker.Hook15();
                    break;
                // StripOffsets and StripByteCounts are handled in separate cases, so the order of
                // their calls follows the source's order, not the order of this switch.
                case TiffTags.StripOffsets:
                    this.worker.Hook16();
                    break;
                case TiffTags.Orientation:
                    this.worker.__nadff89b6d355e7266e726b25();
                    break;
                case TiffTags.SamplesPerPixel:
                    this.worker.Hook18();
                    break;
                case TiffTags.RowsPerStrip:
                    this.worker.Hook19();
                    break;
                case TiffTags.StripByteCounts:
                    this.worker.Hook20();
                    break;
                case TiffTags.MinSampleValue:
                    this.worker.Hook21();
                    break;
                case TiffTags.MaxSampleValue:
                    this.worker.Hook22();
                    break;
                // X and Y resolution, and ResolutionUnit further down, are separate cases. Each is
                // written only if the source lists it and, with the flag set, only if the
                // directory lacks it.
                case TiffTags.Xresolution:
                    this.worker.Hook23();
                    break;
                case TiffTags.Yresolution:
                    this.worker.Hook24();
                    break;
                case TiffTags.PlanarConfig:
                    this.worker.Hook25();
                    break;
                case TiffTags.PageName:
                    this.worker.Hook26();
                    break;
                case TiffTags.Xposition:
                    this.worker.Hook27();
                    break;
                case TiffTags.Yposition:
                    this.worker.Hook28();
                    break;
                case TiffTags.FreeOffsets:
                    this.worker.Hook29();
                    break;
                case TiffTags.FreeByteCounts:
                    this.worker.Hook30();
                    break;
                case TiffTags.GrayResponseUnit:
                    this.worker.Hook31();
                    break;
                case TiffTags.GrayResponseCurve:
                    this.worker.Hook32();
                    break;
                case TiffTags.T4Options:
                    this.worker.__n316fc5feced4289e80b80b64();
                    break;
                case TiffTags.T6Options:
                    this.worker.Hook34();
                    break;
                case TiffTags.ResolutionUnit:
                    this.worker.Hook35();
                    break;
                case TiffTags.PageNumber:
                    this.worker.Hook36();
                    break;
                case TiffTags.ColorResponseUnit:
                    this.worker.Hook37();
                    break;
                case TiffTags.TransferFunction:
                    this.worker.Hook38();
                    break;
                case TiffTags.Software:
                    this.worker.Hook39();
                    break;
                case TiffTags.DateTime:
                    this.worker.Hook40();
                    break;
                case TiffTags.Artist:
                    this.worker.__nafa0c884858cddb9781f1db4();
                    break;
                case TiffTags.HostComputer:
                    this.worker.__n21cee10a75f00c46aded7093();
                    break;
                case TiffTags.Predictor:
                    this.worker.Hook43();
                    break;
                case TiffTags.WhitePoint:
                    this.worker.Hook44();
                    break;
                case TiffTags.PrimaryChromaticities:
                    this.worker.Hook45();
                    break;
                case TiffTags.ColorMap:
                    this.worker.Hook46();
                    break;
                case TiffTags.HalftoneHints:
                    this.worker.Hook47();
                    break;
                // The tile tags, like the strip tags, are four separate cases whose call order is
                // set by the source.
                case TiffTags.TileWidth:
                    this.worker.Hook48();
                    break;
                case TiffTags.TileLength:
                    this.worker.Hook49();
                    break;
                case TiffTags.TileOffsets:
                    this.worker.Hook50();
                    break;
                case TiffTags.TileByteCounts:
                    this.worker.Hook51();
                    break;
                case TiffTags.BadFaxLines:
                    this.worker.Hook52();
                    break;
                case TiffTags.CleanFaxData:
                    this.worker.Hook53();
                    break;
                case TiffTags.ConsecutiveBadFaxLines:
                    this.worker.Hook54();
                    break;
                case TiffTags.SubIfd:
                    this.worker.Hook55();
                    break;
                case TiffTags.InkSet:
                    this.worker.__nd3a124bbb1148bf5cf1edef1();
                    break;
                case TiffTags.InkNames:
                    this.worker.Hook57();
                    break;
                case TiffTags.NumberOfInks:
                    this.worker.Hook58();
                    break;
                case TiffTags.DotRange:
                    this.worker.Hook59();
                    break;
                case TiffTags.TargetPrinter:
                    this.worker.Hook60();
                    break;
                case TiffTags.ExtraSamples:
                    this.worker.Hook61();
                    break;
                case TiffTags.SampleFormat:
                    this.worker.Hook62();
                    break;
                case TiffTags.SminSampleValue:
                    this.worker.Hook63();
                    break;
                case TiffTags.SmaxSampleValue:
                    this.worker.Hook64();
                    break;
                case TiffTags.TransferRange:
                    this.worker.Hook65();
                    break;
                case TiffTags.ClipPath:
                    this.worker.__nbce23c8de71cb3a25490c7c1();
                    break;
                case TiffTags.Xclippathunits:
                    this.worker.Hook67();
                    break;
                case TiffTags.Yclippathunits:
                    this.worker.Hook68();
                    break;
                case TiffTags.Indexed:
                    this.worker.Hook69();
                    break;
                // Each JPEG-related tag reaches its own worker method. This switch does not look
                // at Compression to decide whether these tags apply.
                case TiffTags.JpegTables:
                    this.worker.Hook70();
                    break;
                case TiffTags.OpiProxy:
                    this.worker.Hook71();
                    break;
                case TiffTags.JpegProc:
                    this.worker.Hook72();
                    break;
                case TiffTags.JpegInerchangeFormat:
                    this.worker.__nb463a670bbebac80f86c3d56();
                    break;
                case TiffTags.JpegInterchangeFormatLength:
                    this.worker.Hook74();
                    break;
                case TiffTags.JpegRestartInterval:
                    this.worker.__n2ececb8325e4a97a574fa91f();
                    break;
                case TiffTags.JpegLosslessPredictors:
                    this.worker.Hook76();
                    break;
                case TiffTags.JpegPointTransform:
                    this.worker.Hook77();
                    break;
                case TiffTags.JpegQTables:
                    this.worker.Hook78();
                    break;
                case TiffTags.JpegDCtables:
                    this.worker.Hook79();
                    break;
                case TiffTags.JpegACtables:
                    this.worker.__nd37fb2dc281dcee082f3b43e();
                    break;
                case TiffTags.YcbcrCoefficients:
                    this.worker.Hook81();
                    break;
                case TiffTags.YcbcrSubSampling:
                    this.worker.Hook82();
                    break;
                case TiffTags.YcbcrPositioning:
                    this.worker.Hook83();
                    break;
                case TiffTags.ReferenceBlackWhite:
                    this.worker.__n3b932e74e63420bebd8dd1d4();
                    break;
                // Metadata blocks such as XmlPacket, PhotoshopResources, IccProfile and the Exif
                // pointer are dispatched the same way as plain value tags, with no special
                // handling here.
                case TiffTags.XmlPacket:
                    this.worker.__n6d86ae9e91657dedfa3e9e65();
                    break;
                case TiffTags.OpiImageid:
                    this.worker.Hook86();
                    break;
                case TiffTags.Refpts:
                    this.worker.Hook87();
                    break;
                case TiffTags.PhotoshopResources:
                    this.worker.__n147eec56f2a1fa504f5cabad();
                    break;
                case TiffTags.Copyright:
                    this.worker.Hook89();
                    break;
                case TiffTags.IccProfile:
                    this.worker.Hook90();
                    break;
                // The switch has no default branch, so an unmatched tag neither throws nor records
                // anything.
                case TiffTags.ExifIfdPointer:
                    this.worker.__nfda821ddee76a7564393708f();
                    break;
            }
        }
    }
}
