/*
 * Converts presentations with Aspose.Slides and translates between its SaveFormat and LoadFormat
 * enums, file extensions, the program's FileFormat values, and the integer codes and boxed format
 * ids that the DocumentConverter3 base works with. SavePresentation loads a source, runs a
 * PresentationValidator configured from the context, then saves to the destination stream. For
 * HTML with a save folder it uses HtmlOptions with a LinkEmbedController. The sentinel
 * NoSaveFormat marks an unmatched format and becomes int.MinValue as a code, while a format that
 * can't be loaded becomes a null format id. Loading and loader setup go through ResourceLoader5's
 * invoker.
 */
using System;
using System.Diagnostics;
using Aspose.Slides;
using Aspose.Slides.Export;

internal sealed partial class PresentationExporter : DocumentConverter3
{
    /// <summary>
    /// Static initializers run in textual order, so this instance is created before LoaderState is
    /// assigned.
    /// </summary>
    internal static PresentationExporter Instance = new PresentationExporter();

    /// <summary>
    /// Sentinel for no matching format; ToCode turns it into int.MinValue and ToLoadFormat sends it
    /// to Unknown.
    /// </summary>
    private const SaveFormat NoSaveFormat = (SaveFormat)(-1);

    /// <summary>
    /// Computed once, when the type is initialized, by CreateLoaderState.
    /// </summary>
    private static readonly object LoaderState = CreateLoaderState();

    /// <summary>
    /// Three packed pairs that BitPacker.ReadHighBits uses to pick the ExportMode from the context
    /// options in SavePresentation.
    /// </summary>
    private static readonly long[] ExportModeMasks = new long[] { BitPacker.PackInts(1, 1), BitPacker.PackInts(2, 4), BitPacker.PackInts(4, 8) };

    /// <summary>
    /// Save returns nothing, so the result comes from ValidateAll alone; the presentation is
    /// disposed when the using block ends, after saving.
    /// </summary>
    protected override bool SavePresentation(StreamSource4 source, StreamWrapper destination, DocumentAssemblyContext context, object loadOptions, int code)
    {
        using (var document = LoadPresentation(source, loadOptions, context.GetUserData()))
        {
            var validator = new PresentationValidator();
            // The mode is set and the type cache filled before the validator is attached and
            // ValidateAll runs.
            validator.SetMode((ExportMode)BitPacker.ReadHighBits((int)context.GetOptions(), ExportModeMasks));
            foreach (Type type in context.GetCollection())
            {
                validator.GetCache().Add(type);
            }
            DocumentConverter3.AttachValidator(context, validator);
            // The document is saved even when validation returns false.
            var success = validator.ValidateAll(document, context.GetValues(), context.GetNames());

            // The code is cast straight back to SaveFormat, the reverse of ToCode for a real
            // format.
            var format = FromCode(code);
            // HtmlOptions with a LinkEmbedController around the context are used only for HTML
            // with a non-empty save folder path; HTML without a folder, and every other format,
            // uses the plain Save overload.
            if (format == SaveFormat.Html && !string.IsNullOrEmpty(context.GetSaveFolderPath()))
            {
                var options = new HtmlOptions(new LinkEmbedController(context));
                document.Save(destination.GetStream(), format, options);

                return success;
            }

            document.Save(destination.GetStream(), format);

            return success;
        }
    }

    /// <summary>
    /// Unlike SavePresentation, this method does not dispose the loaded presentation; it hands it
    /// to TableShapeEnumerator.
    /// </summary>
    protected override SequenceCursor CreateResult(StreamSource4 source, object loadOptions, object userData)
    {
        return new TableShapeEnumerator(LoadPresentation(source, loadOptions, userData));
    }

    /// <summary>
    /// Packs this exporter, the source, the load options and the user data into a four-slot array
    /// for ResourceLoader5's invoker, and casts what it returns to IPresentation.
    /// </summary>
    private IPresentation LoadPresentation(StreamSource4 source, object loadOptions, object userData)
    {
        var args = new object[4];
        args[0] = this;
        args[1] = source;
        args[2] = loadOptions;
        args[3] = userData;
        return (IPresentation)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetResourceStream(), "h41+/R@'JH", args);
    }

    /// <summary>
    /// Detects the format from the stream content through PresentationInfo.LoadFormat. For example,
    /// a Ppt95 file maps to NoSaveFormat, so ToFormatId returns null, while a Pptx file yields the
    /// boxed int of SaveFormat.Pptx.
    /// </summary>
    protected override object ReadFormat(SeekableStreamWrapper source)
    {
        var factory = PresentationFactory.Instance;

        return ToFormatId(ToSaveFormat(factory.GetPresentationInfo(source.GetStream()).LoadFormat));
    }

    /// <summary>
    /// Example: ".pdf" gives SaveFormat.Pdf, which has no LoadFormat, so the result is null;
    /// ".pptx" gives a boxed SaveFormat.Pptx.
    /// </summary>
    protected override object ReadFormatFromPath(string extension)
    {
        return ToFormatId(GetSaveFormat(extension));
    }

    internal override int GetSaveFormatId(GalnoRas.Assembly.FileFormat saveFormat)
    {
        return ToCode(ToSaveFormat(saveFormat));
    }

    /// <summary>
    /// Example: ".docx" matches no case, becomes NoSaveFormat and returns int.MinValue.
    /// </summary>
    internal override int GetSaveFormatIdFromPath(string extension)
    {
        return ToCode(GetSaveFormat(extension));
    }

    /// <summary>
    /// Expects a boxed int, as ToFormatId produces.
    /// </summary>
    protected override int GetSaveFormatIdFromObject(object formatId)
    {
        return ToCode(FromFormatId(formatId));
    }

    /// <summary>
    /// A format gets an id, boxed as its int value, only if ToLoadFormat maps it to a known
    /// LoadFormat; output-only formats and NoSaveFormat give null.
    /// </summary>
    private static object ToFormatId(SaveFormat value)
    {
        if (ToLoadFormat(value) == LoadFormat.Unknown)
        {
            return null;
        }

        return (int)value;
    }

    private static SaveFormat FromFormatId(object value)
    {
        return (SaveFormat)(int)value;
    }

    private static int ToCode(SaveFormat value)
    {
        if (value == NoSaveFormat)
        {
            return int.MinValue;
        }

        return (int)value;
    }

    private static SaveFormat FromCode(int code)
    {
        return (SaveFormat)code;
    }

    /// <summary>
    /// Maps only the formats that can be read back as input; Pdf, Xps, Tiff, Html and any other
    /// value fall to Unknown.
    /// </summary>
    private static LoadFormat ToLoadFormat(SaveFormat value)
    {
        switch (value)
        {
            case SaveFormat.Ppt:
                return LoadFormat.Ppt;
            case SaveFormat.Pps:
                return LoadFormat.Pps;
            case SaveFormat.Pot:
                return LoadFormat.Pot;
            case SaveFormat.Pptx:
                return LoadFormat.Pptx;
            case SaveFormat.Pptm:
                return LoadFormat.Pptm;
            case SaveFormat.Potx:
                return LoadFormat.Potx;
            case SaveFormat.Potm:
                return LoadFormat.Potm;
            case SaveFormat.Ppsx:
                return LoadFormat.Ppsx;
            case SaveFormat.Ppsm:
                return LoadFormat.Ppsm;
            case SaveFormat.Odp:
                return LoadFormat.Odp;
            case SaveFormat.Otp:
                return LoadFormat.Otp;
            case SaveFormat.Pdf:
            case SaveFormat.Xps:
            case SaveFormat.Tiff:
            case SaveFormat.Html:
            default:
                return LoadFormat.Unknown;
        }
    }

    /// <summary>
    /// Ppt95 and any unlisted load format have no save counterpart and yield NoSaveFormat.
    /// </summary>
    private static SaveFormat ToSaveFormat(LoadFormat value)
    {
        switch (value)
        {
            case LoadFormat.Ppt:
                return SaveFormat.Ppt;
            case LoadFormat.Pps:
                return SaveFormat.Pps;
            case LoadFormat.Pot:
                return SaveFormat.Pot;
            case LoadFormat.Potm:
                return SaveFormat.Potm;
            case LoadFormat.Potx:
                return SaveFormat.Potx;
            case LoadFormat.Pptx:
                return SaveFormat.Pptx;
            case LoadFormat.Pptm:
                return SaveFormat.Pptm;
            case LoadFormat.Ppsx:
                return SaveFormat.Ppsx;
            case LoadFormat.Ppsm:
                return SaveFormat.Ppsm;
            case LoadFormat.Odp:
                return SaveFormat.Odp;
            case LoadFormat.Otp:
                return SaveFormat.Otp;
            case LoadFormat.Ppt95:
            default:
                return NoSaveFormat;
        }
    }

    /// <summary>
    /// The extension must include the leading dot, and matching ignores case, so ".PPTX" gives
    /// Pptx; input that fails TextUtilities.HasText returns NoSaveFormat before ToLowerInvariant is
    /// reached.
    /// </summary>
    private static SaveFormat GetSaveFormat(string extension)
    {
        if (!TextUtilities.HasText(extension))
        {
            return NoSaveFormat;
        }

        switch (extension.ToLowerInvariant())
        {
            case ".ppt":
                return SaveFormat.Ppt;
            case ".pot":
                return SaveFormat.Pot;
            case ".pps":
                return SaveFormat.Pps;
            case ".pptx":
                return SaveFormat.Pptx;
            case ".ppsx":
                return SaveFormat.Ppsx;
            case ".odp":
                return SaveFormat.Odp;
            case ".otp":
                return SaveFormat.Otp;
            case ".pptm":
                return SaveFormat.Pptm;
            case ".ppsm":
                return SaveFormat.Ppsm;
            case ".potx":
                return SaveFormat.Potx;
            case ".potm":
                return SaveFormat.Potm;
            case ".pdf":
                return SaveFormat.Pdf;
            case ".xps":
                return SaveFormat.Xps;
            case ".htm":
            case ".html":
            case ".xhtml":
                return SaveFormat.Html;
            case ".tif":
            case ".tiff":
                return SaveFormat.Tiff;
            default:
                return NoSaveFormat;
        }
    }

    /// <summary>
    /// Program formats outside the presentation, PDF, XPS, HTML and TIFF set, such as Markdown or
    /// Eml, map to NoSaveFormat.
    /// </summary>
    private static SaveFormat ToSaveFormat(GalnoRas.Assembly.FileFormat value)
    {
        switch (value)
        {
            case GalnoRas.Assembly.FileFormat.Ppt:
                return SaveFormat.Ppt;
            case GalnoRas.Assembly.FileFormat.Pps:
                return SaveFormat.Pps;
            case GalnoRas.Assembly.FileFormat.Pptx:
                return SaveFormat.Pptx;
            case GalnoRas.Assembly.FileFormat.Ppsx:
                return SaveFormat.Ppsx;
            case GalnoRas.Assembly.FileFormat.Odp:
                return SaveFormat.Odp;
            case GalnoRas.Assembly.FileFormat.Pptm:
                return SaveFormat.Pptm;
            case GalnoRas.Assembly.FileFormat.Ppsm:
                return SaveFormat.Ppsm;
            case GalnoRas.Assembly.FileFormat.Potx:
                return SaveFormat.Potx;
            case GalnoRas.Assembly.FileFormat.Potm:
                return SaveFormat.Potm;
            case GalnoRas.Assembly.FileFormat.Pdf:
                return SaveFormat.Pdf;
            case GalnoRas.Assembly.FileFormat.Xps:
                return SaveFormat.Xps;
            case GalnoRas.Assembly.FileFormat.Html:
                return SaveFormat.Html;
            case GalnoRas.Assembly.FileFormat.Tiff:
                return SaveFormat.Tiff;
            case GalnoRas.Assembly.FileFormat.Pot:
                return SaveFormat.Pot;
            case GalnoRas.Assembly.FileFormat.Otp:
                return SaveFormat.Otp;
            case GalnoRas.Assembly.FileFormat.Markdown:
            case GalnoRas.Assembly.FileFormat.MsgAscii:
            case GalnoRas.Assembly.FileFormat.MsgUnicode:
            case GalnoRas.Assembly.FileFormat.Eml:
            case GalnoRas.Assembly.FileFormat.Emlx:
            case GalnoRas.Assembly.FileFormat.Rtf:
            case GalnoRas.Assembly.FileFormat.Text:
            case GalnoRas.Assembly.FileFormat.Xml:
            case GalnoRas.Assembly.FileFormat.Xaml:
            case GalnoRas.Assembly.FileFormat.XamlPackage:
            case GalnoRas.Assembly.FileFormat.Mhtml:
            case GalnoRas.Assembly.FileFormat.OpenXps:
            default:
                return NoSaveFormat;
        }
    }

    /// <summary>
    /// Hands this exporter and the builder to ResourceLoader5's invoker and uses no return value.
    /// </summary>
    protected override void InvokeLoader(ByteBuilder builder)
    {
        var args = new object[2];
        args[0] = this;
        args[1] = builder;
        ResourceLoader5.GetInvoker().InvokeVoid(ResourceLoader5.GetResourceStream(), "7@^!AR@'JH", args);
    }

    /// <summary>
    /// Calls the invoker with no argument array and keeps whatever it returns.
    /// </summary>
    private static object CreateLoaderState()
    {
        return ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetResourceStream(), "5Fe@;R@'JF", null);
    }

    /// <summary>
    /// Reads and writes static PresentationValidator state, so the setting is shared by every
    /// exporter rather than held per instance.
    /// </summary>
    protected override bool ExtendedMode
    {
        get
        {
            return PresentationValidator.IsEnabled();
        }
        set
        {
            PresentationValidator.SetEnabled(value);
        }
    }

    private sealed partial class LinkEmbedController : ILinkEmbedController
    {
        /// <summary>
        /// The context that SavePresentation passes in for HTML export.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DocumentAssemblyContext context;

        /// <summary>
        /// Starts empty and holds strings keyed by int.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IntKeyDictionary<string> buffer = new IntKeyDictionary<string>();

        internal LinkEmbedController(DocumentAssemblyContext context)
        {
            this.context = context;
        }
    }
}
