/*
 * Prepares diagram files for watermarking through Aspose.Diagram. SetSource detects the file
 * format of the new stream, maps it to the program's FileType and marks the loader as not loaded.
 * LoadContent2 later resolves the load options and builds a DiagramContent wired to a watermark
 * strategy registry. The detected format is cached in a field that SetSource clears, so each new
 * source is detected afresh.
 */
using GalnoRas.Watermark;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents.Diagram;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Diagram;
using GalnoRas.Watermark.Watermarks;

#pragma warning disable
internal sealed class DiagramContentLoader : WatermarkLoader<DiagramContent>
{
    private Aspose.Diagram.FileFormatInfo fileFormatInfo;

    private Aspose.Diagram.FileFormatInfo GetFileFormatInfo()
    {
        // Detection runs at most once per source. The stream is rewound first so the detector
        // reads from the beginning.
        if (fileFormatInfo == null)
        {
            GetCurrentSource().SeekToStart();
            fileFormatInfo = Aspose.Diagram.FileFormatUtil.DetectFileFormat(GetCurrentSource().GetBaseStream());
        }
        return fileFormatInfo;
    }

    /// <summary>
    /// The copy starts with no source and no cached format.
    /// </summary>
    public override IContentLoader Clone() => new DiagramContentLoader();

    protected override DiagramContent LoadContent2(
      LoadOptions loadOptions,
      WatermarkerSettings settings)
    {
        DiagramLoadOptions diagramLoadOptions = GetLoadOptions(loadOptions, settings);
        GetCurrentSource().SeekToStart();
        // Image and text watermarks on diagram pages get default handlers, and then three content
        // handlers are added in this order.
        WatermarkStrategyRegistry<ContentKind> registry = new WatermarkStrategyRegistry<ContentKind>().RegisterDefaultStrategy<ImageWatermark, DiagramPage>(default(ContentKind), new ImageWatermarkHandler(), true).RegisterDefaultStrategy<TextWatermark, DiagramPage>(default(ContentKind), new VisioTextWatermarker(), true).AddContentHandler(new DiagramPageSearcher()).AddContentHandler(new GroupHandler()).AddContentHandler(new DiagramWatermarkSearch());
        return new DiagramContent(GetCurrentSource(), registry, this.GetFileFormatInfo(), diagramLoadOptions, settings);
    }

    private static DiagramLoadOptions GetLoadOptions(LoadOptions loadOptions, WatermarkerSettings settings)
    {
        // Because of the exact type check, only a plain LoadOptions is converted, and it keeps
        // just its password. A DiagramLoadOptions is used as it is. Any other subclass is logged
        // and rejected with UnknownLoadOptionsTypeException.
        if (loadOptions.GetType() == typeof(LoadOptions))
            return new DiagramLoadOptions(loadOptions.Password);
        if (loadOptions is DiagramLoadOptions)
            return (DiagramLoadOptions)loadOptions;
        UnknownLoadOptionsTypeException ex = new UnknownLoadOptionsTypeException();
        settings.LogError(ex, "{0} is invalid as LoadOptions for DiagramContent.", new object[] { loadOptions.GetType().Name });
        throw ex;
    }

    public override void SetSource(StreamSlice source)
    {
        base.SetSource(source);
        fileFormatInfo = null;
        // Any exception during detection sets the file type to Unknown rather than failing
        // SetSource.
        try
        {
            SetFileType(ToFileType(this.GetFileFormatInfo().FileFormatType));
        }
        catch
        {
            SetFileType(FileType.Unknown);
        }
        SetLoaded(false);
    }

    public static FileType ToFileType(Aspose.Diagram.FileFormatType formatType)
    {
        // Thirteen Visio formats map one to one, and any other format yields Unknown.
        switch (formatType)
        {
            case Aspose.Diagram.FileFormatType.Vsdx:
                return FileType.VSDX;
            case Aspose.Diagram.FileFormatType.Vstx:
                return FileType.VSTX;
            case Aspose.Diagram.FileFormatType.Vssx:
                return FileType.VSSX;
            case Aspose.Diagram.FileFormatType.Vsd:
                return FileType.VSD;
            case Aspose.Diagram.FileFormatType.Vdx:
                return FileType.VDX;
            case Aspose.Diagram.FileFormatType.Vsx:
                return FileType.VSX;
            case Aspose.Diagram.FileFormatType.Vtx:
                return FileType.VTX;
            case Aspose.Diagram.FileFormatType.Vss:
                return FileType.VSS;
            case Aspose.Diagram.FileFormatType.Vst:
                return FileType.VST;
            case Aspose.Diagram.FileFormatType.Vdw:
                return FileType.VDW;
            case Aspose.Diagram.FileFormatType.Vsdm:
                return FileType.VSDM;
            case Aspose.Diagram.FileFormatType.Vssm:
                return FileType.VSSM;
            case Aspose.Diagram.FileFormatType.Vstm:
                return FileType.VSTM;
            default:
                return FileType.Unknown;
        }
    }
}
