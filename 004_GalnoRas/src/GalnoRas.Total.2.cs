/*
 * Collects several small internal helpers used by the signature, watermark, conversion, editor and
 * search code. The largest one takes a held image and rasterizes it to PNG in memory, page by page
 * for CDR and CMX vector files and as a whole for other formats. Each PNG stream goes to a barcode
 * search, and the signatures it finds are added to a search result. Another class reads and writes
 * a certificate chain framed by 24-bit big-endian length prefixes. The rest adapt diagram page
 * size and margins, resolve fonts against a shared locked private font collection, copy help and
 * status settings between form field models, list plain-text extensions for indexing, and write an
 * HTML page with its resources attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using GalnoRas.Editor.Words.FieldManagement;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Holds one image set through SetImage and, when visited, searches it for barcode signatures;
/// Image() returns whatever was last set, or null before any SetImage call.
/// </summary>
internal sealed class CachedImageSource : SearchResultWalker, IImageHolder
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SelneNo.Image cachedImage;

    [SpecialName]
    public SelneNo.Image Image()
    {
        return cachedImage;
    }

    [SpecialName]
    public void SetImage(SelneNo.Image image)
    {
        cachedImage = image;
    }

    /// <summary>
    /// Produces a System.Drawing image by passing this holder to ImageSignature3.LoadDrawingImage.
    /// </summary>
    public System.Drawing.Image RenderImage(bool render)
    {
        return ImageSignature3.LoadDrawingImage(this);
    }

    internal override void OnPrepare()
    {
        // Registers the shared ImageSaver instance from TypeCache as the content handler before
        // any visit runs.
        SetContentHandler(TypeCache<ImageSaver>.GetOrCreate());
    }

    /// <summary>
    /// Branches on the document format: CDR and CMX images are split into the pages chosen by the
    /// parameters' loader, while any other format is rasterized once as page 1. Each PNG stream is
    /// set on the parameters and searched through a new active SearchContext3, and each non-empty
    /// result list is appended to searchResult.Signatures. Progress is raised once at the end,
    /// whichever branch ran.
    /// </summary>
    internal override void Visit(SearchResult searchResult, SearchOptions options, SignatureSearchParameters parameters, BarcodeVerifier2.SearchHandler handler)
    {
        SelneNo.Image sourceImage = Image();
        TypeCache<ConfigVerifier>.GetOrCreate().SetValue(sourceImage, true);
        if (GetDocumentFormat() == DocumentFormat2.Cdr)
        {
            SelneNo.FileFormats.Cdr.CdrImage cdrImage = (SelneNo.FileFormats.Cdr.CdrImage) sourceImage;
            // The loader receives the page count and returns 1-based page numbers to process; a
            // null or empty list skips both the search and the log for this image.
            List<int> list = parameters.GetLoader().Invoke(cdrImage.Pages.Length);
            if (list != null && list.Count > 0)
            {
                foreach (int pageNumber in list)
                {
                    // Page numbers are 1-based, so page 3 reads Pages[2].
                    SelneNo.FileFormats.Cdr.CdrImagePage cdrImagePage = (SelneNo.FileFormats.Cdr.CdrImagePage) cdrImage.Pages[pageNumber - 1];
                    // Page size for rasterization comes from the page's own width and height, so
                    // each page renders at its native size.
                    SelneNo.ImageOptions.PngOptions pngOptions = new SelneNo.ImageOptions.PngOptions()
                    {
                        VectorRasterizationOptions = new SelneNo.ImageOptions.CdrRasterizationOptions()
                        {
                            PageSize = (SelneNo.SizeF) new SelneNo.Size(cdrImagePage.Width, cdrImagePage.Height)
                        }
                    };
                    // The search runs inside the using block, before this page's stream is
                    // disposed.
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        cdrImagePage.Save(memoryStream, pngOptions);
                        parameters.SetStream(memoryStream);
                        SearchContext3 context = new SearchContext3(options, parameters, pageNumber, handler, FileType.CDR);
                        context.IsActive(true);
                        List<BaseSignature> baseSignatureList = BarcodeVerifier2.SearchBarcodes(context);
                        if (baseSignatureList.Count > 0)
                            searchResult.Signatures.AddRange(baseSignatureList);
                    }
                }
                // Logs how many pages were processed, e.g. 3 when the loader returned pages 1, 4
                // and 5.
                LogSearchResult(options, list.Count);
            }
        }
        else if (GetDocumentFormat() == DocumentFormat2.Cmx)
        {
            SelneNo.FileFormats.Cmx.CmxImage cmxImage = (SelneNo.FileFormats.Cmx.CmxImage) sourceImage;
            // Same page selection as the CDR branch, using the CMX page and rasterization types.
            List<int> list = parameters.GetLoader().Invoke(cmxImage.Pages.Length);
            if (list != null && list.Count > 0)
            {
                foreach (int pageNumber in list)
                {
                    SelneNo.FileFormats.Cmx.CmxImagePage cmxImagePage = (SelneNo.FileFormats.Cmx.CmxImagePage) cmxImage.Pages[pageNumber - 1];
                    SelneNo.ImageOptions.PngOptions pngOptions = new SelneNo.ImageOptions.PngOptions()
                    {
                        VectorRasterizationOptions = new SelneNo.ImageOptions.CmxRasterizationOptions()
                        {
                            PageSize = (SelneNo.SizeF) new SelneNo.Size(cmxImagePage.Width, cmxImagePage.Height)
                        }
                    };
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        cmxImagePage.Save(memoryStream, pngOptions);
                        parameters.SetStream(memoryStream);
                        SearchContext3 context = new SearchContext3(options, parameters, pageNumber, handler, FileType.CMX);
                        context.IsActive(true);
                        List<BaseSignature> baseSignatureList = BarcodeVerifier2.SearchBarcodes(context);
                        if (baseSignatureList.Count > 0)
                            searchResult.Signatures.AddRange(baseSignatureList);
                    }
                }
                LogSearchResult(options, list.Count);
            }
        }
        else
        {
            // For formats other than CDR and CMX, the file type for the search context is derived
            // from the image itself.
            FileType fileType = TransparentSignatureRenderer.GetFileTypeFromImage(sourceImage);
            using (MemoryStream memoryStream = new MemoryStream())
            {
                sourceImage.Save(memoryStream, new SelneNo.ImageOptions.PngOptions());
                parameters.SetStream(memoryStream);
                SearchContext3 context = new SearchContext3(options, parameters, 1, handler, fileType);
                context.IsActive(true);
                List<BaseSignature> baseSignatureList = BarcodeVerifier2.SearchBarcodes(context);
                if (baseSignatureList.Count > 0)
                    searchResult.Signatures.AddRange(baseSignatureList);
            }
            // Non-paged images log a page count of 0.
            LogSearchResult(options, 0);
        }
        RaiseProcessProgress();
    }
}

/// <summary>
/// List of certificate entries with a wire form: a 24-bit total length, then each entry as a 24-bit
/// length followed by its bytes.
/// </summary>
internal sealed class CertificateChain
{
    internal CertificateEntry2[] certificates;

    public CertificateChain(CertificateEntry2[] certs)
    {
        if (certs == null)
            throw new ArgumentNullException(nameof (certs));
        certificates = certs;
    }

    /// <summary>
    /// Shared instance returned by Read when the total length is zero.
    /// </summary>
    public static readonly CertificateChain Empty = new CertificateChain(new CertificateEntry2[0]);

    internal static CertificateChain Read(Stream input)
    {
        // Total bytes of all entries including their 3-byte length prefixes; the loop subtracts 3
        // + length per entry, so two entries of 100 and 200 bytes start at 306 and end at 0.
        int remaining = BigEndianIO.ReadInt24(input);
        if (remaining == 0)
            return CertificateChain.Empty;
        IList list = EnvironmentHelpers.NewList();
        int length;
        for (; remaining > 0; remaining -= 3 + length)
        {
            length = BigEndianIO.ReadInt24(input);
            byte[] data = new byte[length];
            BigEndianIO.ReadFully(data, input);
            // Each entry is parsed from its own read-only buffer, so bytes left after the parsed
            // object can be detected.
            MemoryStream memoryStream = new MemoryStream(data, false);
            PdfObject asn1Object = PdfObject.ReadFromStream(memoryStream);
            list.Add(CertificateEntry2.GetInstance(asn1Object));
            // Rejects an entry whose declared length is longer than what the parsed object
            // consumed.
            if (memoryStream.Position < memoryStream.Length)
                throw new ArgumentException("Sorry, there is garbage data left after the certificate");
        }
        CertificateEntry2[] entries = new CertificateEntry2[list.Count];
        for (int i = 0; i < list.Count; ++i)
            entries[i] = (CertificateEntry2) list[i];
        return new CertificateChain(entries);
    }

    /// <summary>
    /// Writes a 24-bit length of totalLength + 3, then a 24-bit totalLength, then each encoding
    /// through WriteByteArrayWithIntLength; one 100-byte encoding gives 106, then 103, then the
    /// encoding.
    /// </summary>
    internal void Write(Stream output)
    {
        IList encodings = EnvironmentHelpers.NewList();
        int totalLength = 0;
        foreach (CertificateEntry2 certificate in certificates)
        {
            byte[] encoded = certificate.GetBytes("DER");
            encodings.Add(encoded);
            // Each entry counts 3 extra bytes for its length prefix.
            totalLength += encoded.Length + 3;
        }
        BigEndianIO.WriteInt24(totalLength + 3, output);
        BigEndianIO.WriteInt24(totalLength, output);
        foreach (byte[] encoded in encodings)
            BigEndianIO.WriteByteArrayWithIntLength(encoded, output);
    }

    /// <summary>
    /// Returns a shallow copy of the array, so callers cannot replace entries held by this chain.
    /// </summary>
    public CertificateEntry2[] GetCertificates()
    {
        return (CertificateEntry2[]) certificates.Clone();
    }

    public bool IsEmpty()
    {
        return certificates.Length == 0;
    }
}

/// <summary>
/// Maps protection level codes 0 to 3 to display names; codes outside that range have no entry
/// here.
/// </summary>
internal sealed class ProtectionLevelNames : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> names = new Dictionary<int, string>()
    {
        {
            0,
            "Standard"
        },
        {
            1,
            "Low"
        },
        {
            2,
            "Strong"
        },
        {
            3,
            "Off"
        }
    };
}

/// <summary>
/// Exposes a diagram page's size and margins through PageMarginsBase by reading the wrapped page on
/// each call; both unit accessors report points.
/// </summary>
internal sealed class DiagramPageAdapter : PageMarginsBase
{
    private readonly GalnoRas.Watermark.Contents.Diagram.DiagramPage page;

    public DiagramPageAdapter(GalnoRas.Watermark.Contents.Diagram.DiagramPage page)
    {
        this.page = page;
    }

    [SpecialName]
    public override double PageWidth()
    {
        return page.Width;
    }

    [SpecialName]
    public override double PageHeight()
    {
        return page.Height;
    }

    [SpecialName]
    public override double LeftMargin()
    {
        return page.LeftMargin;
    }

    [SpecialName]
    public override double RightMargin()
    {
        return page.RightMargin;
    }

    [SpecialName]
    public override double TopMargin()
    {
        return page.TopMargin;
    }

    [SpecialName]
    public override double BottomMargin()
    {
        return page.BottomMargin;
    }

    [SpecialName]
    public override GalnoRas.Watermark.UnitOfMeasurement MeasureUnit()
    {
        return GalnoRas.Watermark.UnitOfMeasurement.Point;
    }

    [SpecialName]
    public override LengthUnit GetLayoutSettings()
    {
        return LengthUnit.Point;
    }
}

/// <summary>
/// All access to the shared private font collection goes through LockObject, because fonts are
/// added and searched from static members that any thread may call.
/// </summary>
internal static class FontLoader
{
    private static readonly object LockObject = new object();

    private static readonly System.Drawing.Text.PrivateFontCollection fontCollection = new System.Drawing.Text.PrivateFontCollection();

    private static System.Drawing.Text.PrivateFontCollection GetFontCollection()
    {
        return fontCollection;
    }

    public static void AddFontFile2(string fontFile)
    {
        lock (LockObject)
        {
            GetFontCollection().AddFontFile(fontFile);
        }
    }

    private static System.Drawing.Font CreateFont(string familyName, float size, System.Drawing.FontStyle style)
    {
        // Prefers the first loaded family whose lower-cased name starts with the lower-cased
        // familyName, so "open" matches a loaded "Open Sans"; with no match it creates a font by
        // name. Size is in pixels.
        lock (LockObject)
            return !GetFontCollection().Families.Any(family => family.Name.ToLower().StartsWith(familyName.ToLower())) ? new System.Drawing.Font(familyName, size, style, System.Drawing.GraphicsUnit.Pixel) : new System.Drawing.Font(GetFontCollection().Families.First(family => family.Name.ToLower().StartsWith(familyName.ToLower())), size, style, System.Drawing.GraphicsUnit.Pixel);
    }

    public static System.Drawing.Font ToDrawingFont(GalnoRas.Conversion.Options.Convert.Font font)
    {
        // Bold and Italic combine into one style, so a font with both flags gets Bold | Italic.
        System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
        if (font.Bold)
            style |= System.Drawing.FontStyle.Bold;
        if (font.Italic)
            style |= System.Drawing.FontStyle.Italic;
        return FontLoader.CreateFont(font.FamilyName, font.Size, style);
    }

    /// <summary>
    /// Returns a one-element array holding the platform's special Fonts folder.
    /// </summary>
    public static string[] GetSystemFontFolders()
    {
        return new string[1]
        {
            Environment.GetFolderPath(Environment.SpecialFolder.Fonts)
        };
    }
}

internal abstract class FormFieldHelper
{
    /// <summary>
    /// Builds a CSS string for the form field's font through WordCssConverter and default
    /// HtmlSerializerSettings.
    /// </summary>
    protected static string GetFontName(FormFieldDto formFieldDto)
    {
        CssDeclarationBlock css = WordCssConverter.ConvertFont(formFieldDto.GetFormField().Font);
        IStringAttributes settings = new HtmlSerializerSettings();
        return css.ToCssString(settings);
    }

    /// <summary>
    /// Copies help text, status text, locale and enabled state from the document's form field onto
    /// the editor model, with Readonly set to the inverse of Enabled. Throws when the dto carries
    /// no form field.
    /// </summary>
    protected static T ApplyHelpSettings<T>(FormFieldDto formFieldDto, T formField) where T : class, IFormField
    {
        if (!formFieldDto.HasFormField())
            throw new ArgumentNullException("formFieldDto");

        HelpText helpText = new HelpText();
        helpText.Text = formFieldDto.GetFormField().HelpText;
        helpText.UseOwn = formFieldDto.GetFormField().OwnHelp;

        HelpText statusText = new HelpText();
        statusText.Text = formFieldDto.GetFormField().StatusText;
        statusText.UseOwn = formFieldDto.GetFormField().OwnStatus;

        formField.HelpText = helpText;
        formField.LocaleId = formFieldDto.GetField().LocaleId;
        formField.Readonly = !formFieldDto.GetFormField().Enabled;
        formField.StatusText = statusText;
        return formField;
    }

    /// <summary>
    /// Works in the reverse direction of ApplyHelpSettings and writes the edited model back into
    /// the document field. Help and status text are stored only when UseOwn is set, and are cleared
    /// to empty otherwise.
    /// </summary>
    protected static T MergeEditedField<T>(FormFieldAdapter adapter) where T : class, IFormField
    {
        if (!adapter.HasAllFields())
            throw new ArgumentNullException("formField");
        if (adapter.GetEditorFormField() == null)
            throw new ArgumentNullException("EditedFormField");

        var edited = adapter.GetEditorFormField();
        // The field is updated only when the locale actually changed.
        if (edited.LocaleId != adapter.GetField().LocaleId)
        {
            adapter.GetField().LocaleId = edited.LocaleId;
            adapter.GetField().Update(false);
        }

        var formField = adapter.GetFormField();
        formField.OwnHelp = edited.HelpText.UseOwn;
        formField.HelpText = edited.HelpText.UseOwn ? edited.HelpText.Text : string.Empty;

        formField.OwnStatus = edited.StatusText.UseOwn;
        formField.StatusText = edited.StatusText.UseOwn ? edited.StatusText.Text : string.Empty;

        formField.Enabled = !edited.Readonly;
        // Returns the edited model cast to T, which is null when the model is not a T.
        return edited as T;
    }
}

/// <summary>
/// Registers .md and .txt files for indexing; extracting fields by path or stream throws
/// NotSupportedException, so callers go through CreateField instead.
/// </summary>
internal sealed class PlainTextFieldExtractor : IFieldIndexer, GalnoRas.Search.Common.IFieldExtractor
{
    /// <summary>
    /// Gets supported file name extensions.
    /// </summary>
    /// <returns>Array of file name extensions.</returns>
    public string[] Extensions
    {
        get
        {
            // Builds a new array on every read, so a caller that changes it does not affect later
            // reads.
            return new string[2] { ".md", ".txt" };
        }
    }

    public GalnoRas.Search.Common.DocumentField[] GetFields(string filePath)
    {
        throw new NotSupportedException();
    }

    public GalnoRas.Search.Common.DocumentField[] GetFields(Stream document)
    {
        throw new NotSupportedException();
    }

    public IDocumentHandle CreateField(ISearchIndex index, SearchIndexOptions indexOptions, GalnoRas.Search.Common.Document document, string key)
    {
        return new SearchDocumentAdapter(document);
    }
}

internal sealed class ResourceRenderer : HtmlPageRenderer2
{
    private readonly ViewInfoBuilder2 viewInfoBuilder;

    private ViewInfoBuilder2 GetViewInfoBuilder()
    {
        return viewInfoBuilder;
    }

    /// <summary>
    /// Attaches the stream factory, resource catalog and resource name provider to the page builder
    /// first, so resources are in place when the page is written with the embed and responsive
    /// options.
    /// </summary>
    protected internal override void WritePage(
        int pageNumber,
        Stream output)
    {
        PageBuilder2 pageBuilder = GetViewInfoBuilder().GetDocument();
        pageBuilder.SetResources(StreamFactory(), resourceCatalog, resourceNameProvider);
        GetViewInfoBuilder().GetDocument().WritePage(pageNumber, output, htmlOptions.EmbedResources(), htmlOptions.RenderResponsive);
    }
}
