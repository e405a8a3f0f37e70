/*
 * Gathers unrelated internal helpers that each stand alone and share no state. Some load or
 * convert documents: mail and storage loaders, image-to-PDF page writing, Visio page swapping and
 * slide thumbnails. Others model parsed content, such as a CSS height constraint and an HTML embed
 * element that moves its typed fields to and from a named attribute collection. The rest adapt or
 * route objects: a tar entry exposed as file info, a shape splitter, a dispatcher that hands a
 * document to a per-type processor, and a factory that picks an argument-binding wrapper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

internal static class ObjectWrapperFactory
{
    internal static ArgumentBinding Create(Type type, object value, bool isArray, bool isScoped, object state)
    {
        return ObjectWrapperFactory.CreateCore(type, value, isArray, isScoped, state);
    }
    /// <summary>
    /// Checks run in a fixed priority, so a non-null value wins over the flags; for example value
    /// "x" with isArray true yields a ValueWrapper. Only when value is null do isArray, then
    /// isScoped, decide, and with all three unset a plain ArgumentBinding is returned.
    /// </summary>
    private static ArgumentBinding CreateCore(Type type, object value, bool isArray, bool isScoped, object state)
    {
        if (value != null)
        {
            return new ValueWrapper(type, value);
        }
        else if (isArray)
        {
            return new ArrayWrapper(type);
        }
        else if (isScoped)
        {
            return new ScopedWrapper(type, state);
        }
        else
        {
            return new ArgumentBinding(type);
        }
    }
    private sealed class ValueWrapper : ArgumentBinding
    {
        private readonly object value;
        internal ValueWrapper(Type type, object value) : base(type)
        {
            this.value = value;
        }
    }
    private sealed class ArrayWrapper : ArgumentBinding
    {
        /// <summary>
        /// Built from the array's element type, so for int[] this maps int.
        /// </summary>
        private readonly TypeMapping elementMapping;
        internal ArrayWrapper(Type type) : base(type)
        {
            this.elementMapping = new TypeMapping(type.GetElementType());
        }
    }
    private sealed class ScopedWrapper : ArgumentBinding
    {
        private readonly object state;
        internal ScopedWrapper(Type type, object state) : base(type)
        {
            this.state = state;
        }
    }
}

internal sealed class ImageToPdfConverter : ConversionJob
{
    /// <summary>
    /// Pairs the types ImageLoader7 can load with PDF as the target, through PairFileTypes.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(ImageLoader7.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.PdfFileType.Pdf });
    /// <summary>
    /// Always throws, so page-by-page output is not available from this converter.
    /// </summary>
    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default)
    {
        throw new NotSupportedException("Saving psd by page is not supported.");
    }
    /// <summary>
    /// Produces a one-page PDF sized in pixels to the bitmap, with zero margins and a crop box
    /// matching that size, so the image fills the page with no border.
    /// </summary>
    private static void WriteImageAsPdf(Stream output, Stream image)
    {
        using (DraneZo.Document pdf = LoaderFactory2.CreatePdfDocument())
        {
            using (DraneZo.Page page = pdf.Pages.Add())
            {
                page.Background = DraneZo.Color.Transparent;
                DraneZo.Image pdfImage = new DraneZo.Image();
                // Rewinds first so the PDF image reads the data from its start even if the caller
                // left the stream at its end.
                image.Seek(0, SeekOrigin.Begin);
                pdfImage.ImageStream = image;
                page.Paragraphs.Add(pdfImage);
                using (Bitmap bitmap = LoaderFactory2.LoadBitmap(image))
                {
                    page.PageInfo.Width = (double)bitmap.Width;
                    page.PageInfo.Height = (double)bitmap.Height;
                    page.PageInfo.Margin.Bottom = 0;
                    page.PageInfo.Margin.Top = 0;
                    page.PageInfo.Margin.Left = 0;
                    page.PageInfo.Margin.Right = 0;
                    page.CropBox = new DraneZo.Rectangle(0, 0, (double)bitmap.Width, (double)bitmap.Height, true);
                }

                pdf.Save(output);
            }
        }
    }
}

internal sealed class VisioPageExtractor : DocumentMergerBase, IStreamTransform2
{
    public Stream SwapFirstAndLastSlide(Stream source, PageSize2 pageRange)
    {
        // Page numbers from pageRange are 1-based; width and height are read as the two page
        // numbers to swap.
        DiagramLoader3 loader = new DiagramLoader3(pageRange.GetPayload(), pageRange.GetName());
        using (VisioDocument document = new VisioDocument(source, loader, true))
        {
            // Ordering with Min and Max lets callers give the pair in either order; width 5 and
            // height 2 give first 2 and last 5.
            int first = System.Math.Min(pageRange.GetWidth(), pageRange.GetHeight());
            int last = System.Math.Max(pageRange.GetWidth(), pageRange.GetHeight());
            Aspose.Diagram.Page firstPage = document.resource.Pages[first - 1];
            Aspose.Diagram.Page lastPage = document.resource.Pages[last - 1];
            List<Aspose.Diagram.Page> reordered = new List<Aspose.Diagram.Page>();
            // Builds the new order by swapping the two pages and keeping the rest in place; with
            // six pages and first 2, last 5, the order becomes 1,5,3,4,2,6. When first equals
            // last, that page goes back into its own slot and the order is unchanged.
            for (int number = 1; number <= document.resource.Pages.Count; number++)
            {
                if (number == first)
                {
                    reordered.Add(lastPage);
                }
                else if (number == last)
                {
                    reordered.Add(firstPage);
                }
                else
                {
                    reordered.Add(document.resource.Pages[number - 1]);
                }
            }

            // Removes from the end backwards so each index still points at a page while the
            // collection shrinks.
            for (int index = document.resource.Pages.Count - 1; index >= 0; index--)
            {
                Aspose.Diagram.Page page = document.resource.Pages[index];
                document.resource.Pages.Remove(page);
            }

            for (int index = 0; index < reordered.Count; index++)
            {
                Aspose.Diagram.Page page = reordered[index];
                // Reassigns IDs as zero-based positions in the new order so they follow the page
                // sequence.
                page.ID = index;
                document.resource.Pages.Add(page);
            }

            DocumentMergerBase.ahdv(document.resource);
            // The first ahdv call works on the reordered diagram alone; the second, with the
            // payload, produces the stream that is returned.
            return DocumentMergerBase.ahdv(document.resource, pageRange.GetPayload());
        }
    }
}

/// <summary>
/// An immutable CSS height value whose kind byte selects the property: 0 for height, 1 for
/// min-height, 2 for max-height. Instances come only from the three Create methods, which validate
/// the length first.
/// </summary>
internal struct HeightConstraint : INamedEquatable, INamed, System.IEquatable<INamed>, System.IEquatable<HeightConstraint>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 length;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte kind;
    private HeightConstraint(CssLength2 length, byte kind)
    {
        this.length = length;
        this.kind = kind;
    }
    public bool IsMinimum()
    {
        return this.kind == 1;
    }
    public bool IsHidden()
    {
        return this.kind == 2;
    }
    private string GetPropertyName()
    {
        if (this.IsMinimum())
        {
            return "min-height";
        }
        else if (this.IsHidden())
        {
            // Kind 2 is the one reported by IsHidden and is written as max-height.
            return "max-height";
        }
        else
        {
            return "height";
        }
    }
    public string ShortName()
    {
        return this.length.ToString();
    }
    public string FullName()
    {
        // For example a length printing as "10px" with kind 1 gives "min-height: 10px".
        return this.GetPropertyName() + ": " + this.ShortName();
    }
    public bool Equals(INamed other)
    {
        if (other is HeightConstraint)
        {
            return this.Equals((HeightConstraint)other);
        }
        return false;
    }
    public bool Equals(HeightConstraint other)
    {
        return this.length.Equals(other.length) && this.kind == other.kind;
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // Rejects null and other types before unboxing, so only another HeightConstraint can
        // compare equal.
        return obj is HeightConstraint && this.Equals((HeightConstraint)obj);
    }
    public override int GetHashCode()
    {
        unchecked
        {
            // Multiplying by the prime 397 spreads the length hash before the kind is mixed in;
            // unchecked lets the product wrap instead of throwing on overflow.
            return (this.length.GetHashCode() * 397) ^ this.kind;
        }
    }
    /// <summary>
    /// Rejects lengths that aash flags, whose unit is None, or whose unit is Percent; every factory
    /// runs this before building the value, so no instance holds such a length.
    /// </summary>
    private static void Validate(CssLength2 value)
    {
        if (value.aash())
        {
            throw new System.ArgumentException("Value cannot be a unitless zero", "value");
        }
        if (value.aasi() == CssLength2.Unit.None)
        {
            throw new System.ArgumentException("Value cannot be a unitless quantity", "value");
        }
        if (value.aasi() == CssLength2.Unit.Percent)
        {
            throw new System.ArgumentException("Value cannot be a percentage", "value");
        }
    }
    public static HeightConstraint CreateHeight(CssLength2 value)
    {
        Validate(value);
        return new HeightConstraint(value, 0);
    }
    public static HeightConstraint CreateMinHeight(CssLength2 value)
    {
        Validate(value);
        return new HeightConstraint(value, 1);
    }
    public static HeightConstraint CreateMaxHeight(CssLength2 value)
    {
        Validate(value);
        return new HeightConstraint(value, 2);
    }
}

internal sealed class TarEntryItem : IFileInfo
{
    private Aspose.Zip.Tar.TarEntry entry;
    private long size;
    private long length;
    /// <summary>
    /// Size and stream length both start from the entry's Length; only the stream length can change
    /// later.
    /// </summary>
    internal TarEntryItem(Aspose.Zip.Tar.TarEntry entry)
    {
        this.SetEntry(entry);
        this.SetSize(entry.Length);
        this.SetLength(entry.Length);
    }
    internal Aspose.Zip.Tar.TarEntry GetEntry()
    {
        return this.entry;
    }
    private void SetEntry(Aspose.Zip.Tar.TarEntry entry)
    {
        this.entry = entry;
    }
    public string FileName()
    {
        return this.GetEntry().Name;
    }
    public string FilePath()
    {
        return string.Empty;
    }
    /// <summary>
    /// Returns the current UTC time at each call rather than a time stored with the entry.
    /// </summary>
    public DateTime Modified()
    {
        return System.DateTime.UtcNow;
    }
    public long Size()
    {
        return this.size;
    }
    private void SetSize(long size)
    {
        this.size = size;
    }
    public long StreamLength()
    {
        return this.length;
    }
    private void SetLength(long length)
    {
        this.length = length;
    }
    public Stream OpenStream()
    {
        // After opening, the stream length is replaced by the opened stream's own Length, so
        // StreamLength reflects the data actually read while Size keeps the entry's recorded
        // value.
        System.IO.Stream stream = this.GetEntry().Open();
        if (stream != null)
        {
            this.SetLength(stream.Length);
        }
        return stream;
    }
    /// <summary>
    /// Only drops this object's reference to the entry; nothing here removes data from the archive.
    /// </summary>
    public void Delete()
    {
        if (this.GetEntry() != null)
        {
            this.SetEntry(null);
        }
    }
}

internal sealed class FilterResolver : ShapeSplitterBase
{
    /// <summary>
    /// Shapes reach the base transformation only when acrl reports blrp or blrm; otherwise they
    /// pass through untouched.
    /// </summary>
    protected override AnnotationShape TransformShape(AnnotationShape shape)
    {
        if (this.acrl.blrp() || this.acrl.blrm())
        {
            return base.TransformShape(shape);
        }
        else
        {
            return shape;
        }
    }
    protected override void CollectSplits(System.Collections.Generic.List<AnnotationShape> splits, AnnotationShape shape)
    {
        // When acrm is set the outline is applied before adding; either way exactly one shape is
        // appended per call.
        if (this.acrm)
        {
            shape = StrokeOutlineBuilder.ApplyOutline(shape);
        }
        splits.Add(shape);
    }
    /// <summary>
    /// Grouping follows the same acrl check as TransformShape, so shapes skipped there are never
    /// grouped.
    /// </summary>
    protected override bool RequiresGrouping(AnnotationShape shape)
    {
        if (this.acrl.blrp() || this.acrl.blrm())
        {
            return base.RequiresGrouping(shape);
        }
        return false;
    }
}

internal sealed partial class ConverterDispatcher : IConvertProcessor
{
    public IConvertibleDocument Process(IConvertibleDocument document, GalnoRas.Conversion.Options.Convert.QuavaLioptions options, System.Threading.CancellationToken cancellationToken = default)
    {
        ConverterDispatcher.DispatchContext context = new ConverterDispatcher.DispatchContext();
        context.document = document;
        // Maps each known source type to the processor that handles it, and takes the first entry
        // accepted by context.ailp. The dictionary is built anew on every call.
        System.Collections.Generic.KeyValuePair<System.Type, IConvertProcessor> match = System.Linq.Enumerable.FirstOrDefault(new System.Collections.Generic.Dictionary<System.Type, IConvertProcessor>()
        {
            {
                typeof(SvgDocumentLoader),
                new PageDescriptionSizer()
            },
            {
                typeof(ImageFrameSource),
                new FinalizeStep()
            },
            {
                typeof(PdfPageStamper),
                new PdfPageLayoutApplier()
            },
            {
                typeof(WordDocumentProcessor),
                new PageMarginApplier()
            }
        }, context.ailp);
        // A default KeyValuePair has a null Key, so no match returns the input document
        // unprocessed.
        if (match.Key != null)
        {
            return match.Value.Process(context.document, options, cancellationToken);
        }
        return context.document;
    }
    private sealed partial class DispatchContext
    {
        public IConvertibleDocument document;
    }
}

internal sealed class SlideThumbnailRenderer : PreviewPageRenderer
{
    private readonly Aspose.Slides.Presentation presentation;
    private readonly System.Drawing.Imaging.ImageFormat imageFormat;
    private readonly float scaleX;
    private readonly float scaleY;
    public SlideThumbnailRenderer(GalnoRas.Redaction.Options.PreviewOptions options, Aspose.Slides.Presentation presentation) : base(options)
    {
        this.presentation = presentation;
        // BMP is the default; any other requested format gives PNG when asked for, otherwise JPEG.
        this.imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
        if (options.PreviewFormat != GalnoRas.Redaction.Options.PreviewOptions.PreviewFormats.BMP)
        {
            this.imageFormat = options.PreviewFormat == GalnoRas.Redaction.Options.PreviewOptions.PreviewFormats.PNG ? System.Drawing.Imaging.ImageFormat.Png : System.Drawing.Imaging.ImageFormat.Jpeg;
        }
        // Scale is the requested pixel size over the slide size; a slide 720 wide with
        // options.Width 1440 gives scaleX 2.0.
        this.scaleX = (float)(1.0 / this.presentation.SlideSize.Size.Width) * options.Width;
        this.scaleY = (float)(1.0 / this.presentation.SlideSize.Size.Height) * options.Height;
    }
    protected override void RenderPage(int pageNumber, System.IO.Stream output)
    {
        // pageNumber is 1-based, so page 1 renders Slides[0].
        using (System.Drawing.Image thumbnail = this.presentation.Slides[pageNumber - 1].GetThumbnail(this.scaleX, this.scaleY))
        {
            thumbnail.Save(output, this.imageFormat);
        }
    }
}

/// <summary>
/// Every loader rewinds the input to its start, so the stream must be seekable. A null options
/// argument is replaced with a new default instance, the guard is applied with a flag from the two
/// License fields, and then the library loads from the stream.
/// </summary>
internal static class MailLoaders
{
    internal static Aspose.Email.MailMessage LoadMessage(System.IO.Stream input, Aspose.Email.LoadOptions options)
    {
        input.Seek(0L, System.IO.SeekOrigin.Begin);
        // Messages fall back to MHTML load options when none are given.
        Aspose.Email.LoadOptions effectiveOptions = options ?? new Aspose.Email.MhtmlLoadOptions();
        bool licenseFlag = GalnoRas.Annotation.License.cskz || GalnoRas.Annotation.License.csky;
        LoadOptionsGuard.ApplyLoadOptions(effectiveOptions, licenseFlag);
        return Aspose.Email.MailMessage.Load(input, effectiveOptions);
    }
    internal static Aspose.Email.Storage.Pst.PersonalStorage LoadPersonalStorage(System.IO.Stream input, Aspose.Email.Storage.Pst.PersonalStorageLoadOptions options)
    {
        input.Seek(0L, System.IO.SeekOrigin.Begin);
        Aspose.Email.Storage.Pst.PersonalStorageLoadOptions effectiveOptions = options ?? new Aspose.Email.Storage.Pst.PersonalStorageLoadOptions();
        bool licenseFlag = GalnoRas.Annotation.License.cskz || GalnoRas.Annotation.License.csky;
        LoadOptionsGuard.ApplyLoadOptions(effectiveOptions, licenseFlag);
        return Aspose.Email.Storage.Pst.PersonalStorage.FromStream(input, effectiveOptions);
    }
    internal static Aspose.Email.Storage.Nsf.NotesStorageFacility LoadNotesStorage(System.IO.Stream input, Aspose.Email.Storage.Nsf.NsfLoadOptions options)
    {
        input.Seek(0L, System.IO.SeekOrigin.Begin);
        Aspose.Email.Storage.Nsf.NsfLoadOptions effectiveOptions = options ?? new Aspose.Email.Storage.Nsf.NsfLoadOptions();
        bool licenseFlag = GalnoRas.Annotation.License.cskz || GalnoRas.Annotation.License.csky;
        LoadOptionsGuard.ApplyLoadOptions(effectiveOptions, licenseFlag);
        return new Aspose.Email.Storage.Nsf.NotesStorageFacility(input, effectiveOptions);
    }
    internal static Aspose.Email.Storage.Mbox.MboxStorageReader LoadMboxReader(System.IO.Stream input, Aspose.Email.Storage.Mbox.MboxLoadOptions options)
    {
        input.Seek(0L, System.IO.SeekOrigin.Begin);
        Aspose.Email.Storage.Mbox.MboxLoadOptions effectiveOptions = options ?? new Aspose.Email.Storage.Mbox.MboxLoadOptions();
        bool licenseFlag = GalnoRas.Annotation.License.cskz || GalnoRas.Annotation.License.csky;
        LoadOptionsGuard.ApplyLoadOptions(effectiveOptions, licenseFlag);
        return new Aspose.Email.Storage.Mbox.MboxoStorageReader(input, effectiveOptions);
    }
}

internal sealed class EmbedElement2 : HtmlElementBase
{
    /// <summary>
    /// Values are kept in typed fields and copied into the attribute collection arvi by AddChild,
    /// and read back from attributes by ParseAttributes.
    /// </summary>
    public const string TagName = "embed";
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string source;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string mimeType;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort height;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort width;
    public override string ElementName()
    {
        return TagName;
    }
    public override ContentCategories ContentCategories()
    {
        return global::ContentCategories.Flow | global::ContentCategories.Phrasing | global::ContentCategories.Embedded | global::ContentCategories.Interactive;
    }
    protected internal override void AddChild(IStringAttributes attributes)
    {
        // Rewrites src whenever a source is held or arvi already has src, so an existing entry is
        // refreshed even when source is null.
        if (this.source != null || this.arvi.Contains("src"))
        {
            this.arvi.bebb("src", this.source);
        }
        // An empty MIME type removes a stored type attribute; a non-empty one is written, and with
        // neither the collection is left alone.
        if (TextDirectionAlt.bxfi(this.mimeType) && this.arvi.Contains("type"))
        {
            this.arvi.Remove("type");
        }
        else if (!TextDirectionAlt.bxfi(this.mimeType))
        {
            this.arvi.bebb("type", this.mimeType);
        }
        // Writes the width when positive or already present; a present attribute with width 0 is
        // rewritten as "0".
        if (this.width > 0 || this.arvi.Contains("width"))
        {
            this.arvi.bebb("width", this.width.ToString());
        }
        if (this.height > 0 || this.arvi.Contains("height"))
        {
            this.arvi.bebb("height", this.height.ToString());
        }
    }
    public override DocumentNode __n1ecfacae89305e9d8fee15be()
    {
        // The clone copies the four fields directly and passes the same four names to bebb along
        // with both contexts.
        EmbedElement2 clone = new EmbedElement2
        {
            source = this.source,
            mimeType = this.mimeType,
            height = this.height,
            width = this.width
        };
        NamedItemCollection2.bebb(this.GetContext(), clone.GetContext(), new string[] { "src", "type", "width", "height" });
        return clone;
    }
    internal string GetSource()
    {
        return this.source;
    }
    internal void SetSource(string value)
    {
        // Empty input per bxfi is stored as null, so only meaningful text is kept.
        this.source = TextDirectionAlt.bxfi(value) ? null : value;
    }
    internal string GetMimeType()
    {
        return this.mimeType;
    }
    internal void SetMimeType(string value)
    {
        this.mimeType = TextDirectionAlt.bxfi(value) ? null : value;
    }
    internal ushort GetWidth()
    {
        return this.width;
    }
    internal void SetWidth(ushort value)
    {
        this.width = value;
    }
    internal ushort GetHeight()
    {
        return this.height;
    }
    internal void SetHeight(ushort value)
    {
        this.height = value;
    }
    internal static EmbedElement2 ParseAttributes(NamedItemCollection2 attributes)
    {
        EmbedElement2 element = new EmbedElement2();
        // A null or empty collection yields an element with every field at its default.
        if (SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(attributes))
        {
            return element;
        }
        string source = attributes.bebe("src");
        if (source != null)
        {
            element.SetSource(source);
        }
        string mimeType = attributes.bebe("type");
        if (mimeType != null)
        {
            element.SetMimeType(mimeType);
        }
        // Accepts only whole numbers in the ushort range 1 to 65535, with surrounding spaces
        // allowed; " 300 " sets 300, while "0", "-5", "70000" or "50%" leave the width at 0.
        if (ushort.TryParse(attributes.bebe("width"), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out ushort parsedWidth) && parsedWidth > 0)
        {
            element.SetWidth(parsedWidth);
        }
        if (ushort.TryParse(attributes.bebe("height"), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out ushort parsedHeight) && parsedHeight > 0)
        {
            element.SetHeight(parsedHeight);
        }
        // Passes the four names already held in fields, with the source attributes and the
        // element's context, to bebb.
        NamedItemCollection2.bebb(attributes, element.GetContext(), new string[] { "src", "type", "width", "height" });
        return element;
    }
}
