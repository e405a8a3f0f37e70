using Aspose.Svg;
using Aspose.Svg.DataTypes;
using Aspose.Svg.Dom;
using Aspose.Svg.Rendering.Image;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Contracts;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

internal sealed class SvgDocumentLoader : ArchiveDocumentBase<SVGDocument>
{
    private const string Namespace = "http://www.w3.org/2000/svg";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Configuration configuration;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<string> customFolders;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="loader">Conversion loader</param>
    /// <param name="customFolders">Folders, containing custom fonts</param>
    /// <param name="converter">Converter</param>
    internal SvgDocumentLoader(ConversionLoader loader, List<string> customFolders, IConverter converter)
            : base(loader, converter)
    {
        // A null folder list becomes an empty list, so GetFontFolders can always call Union on it.
        this.customFolders = customFolders ?? new List<string>();
        configuration = new Configuration();
    }

    /// <summary>
    /// Creates SVG image document
    /// </summary>
    public override void LoadDocument()
    {
        // Font folders must be set on the configuration before it is passed to the loader, because
        // the document is created with that configuration.
        ConfigureFonts();
        SVGDocument document = LoaderFactory2.LoadSvgDocument((Stream)GetSourceStream(), configuration);
        Document = document;
    }

    /// <summary>
    /// Extracts SVG metadata
    /// </summary>
    /// <returns>Document info</returns>
    [SpecialName]
    public override IDocumentInfo CreateDocumentInfo()
    {
        FileType fileType = GetFileType();
        IDocumentInfo docInfo =
            new SvgDocumentInfo(fileType, GetSize());
        return docInfo;
    }

    /// <summary>
    /// Gets SVG graphic image page count
    /// </summary>
    /// <returns>Page count</returns>
    [SpecialName]
    public override int PageCount()
    {
        return 1;
    }

    /// <summary>
    /// Returns document width in pixels
    /// </summary>
    /// <returns>Width</returns>
    public float GetRootWidth()
    {
        return GetDocument().RootElement.Width.BaseVal.Value;
    }

    /// <summary>
    /// Returns document height in pixels
    /// </summary>
    /// <returns>Height</returns>
    public float GetRootHeight()
    {
        return GetDocument().RootElement.Height.BaseVal.Value;
    }

    /// <summary>
    /// Resizes document to the output dimensions, proportionally scaling
    /// document content
    /// </summary>
    /// <param name="targetWidth">Expected width</param>
    /// <param name="targetHeight">Expected height</param>
    public void ResizeCanvas(float targetWidth, float targetHeight)
    {
        SVGSVGElement rootElement = GetDocument().RootElement;
        // The new root is written with invariant culture, so the decimal separator is always a dot
        // (12.5, never "12,5").
        SVGSVGElement resultElement = (SVGSVGElement)GetDocument().CreateElementNS(Namespace, "svg");
        resultElement.SetAttribute("width", targetWidth.ToString(CultureInfo.InvariantCulture));
        resultElement.SetAttribute("height", targetHeight.ToString(CultureInfo.InvariantCulture));
        SVGGElement rootGroup = (SVGGElement)GetDocument().CreateElementNS(Namespace, "g");
        SVGMatrix matrix;
        SVGTransform transformer = rootElement.CreateSVGTransform();
        matrix = rootElement.CreateSVGMatrix();
        // These are scale factors from the current size to the target size. For example, a root
        // width of 200 with a target of 100 gives A = 0.5. A zero root width or height produces a
        // non-finite factor.
        matrix.A = targetWidth / rootElement.Width.BaseVal.Value;
        matrix.D = targetHeight / rootElement.Height.BaseVal.Value;
        transformer.SetMatrix(matrix);
        rootGroup.Transform.BaseVal.AppendItem(transformer);
        // The children are copied with ToList first, because AppendChild moves each child out of
        // rootElement.Children while the loop runs.
        foreach (Element child in rootElement.Children.ToList())
        {
            rootGroup.AppendChild(child);
        }
        resultElement.AppendChild(rootGroup);
        // The old root is removed before the new one is appended, because a document holds a
        // single root element.
        GetDocument().RemoveChild(rootElement);
        GetDocument().AppendChild(resultElement);
    }

    /// <summary>
    /// Defines SVG editor and quavalior settings for rendering document
    /// </summary>
    private void ConfigureFonts()
    {
        FontsSettings fontsSettings =
            configuration.GetService<Aspose.Svg.Services.IUserAgentService>().FontsSettings;
        fontsSettings.SetFontsLookupFolders(GetFontFolders());
    }

    /// <summary>
    /// Returns font folders for SVG document with custom properties
    /// </summary>
    /// <returns>Array of font folders</returns>
    private string[] GetFontFolders()
    {
        // Custom folders come first in the result, and a folder listed in both sources appears
        // only once.
        return customFolders.Union(FontLoader.GetSystemFontFolders()).ToArray();
    }

    protected override void Dispose(bool disposing)
    {
        // This loader created the configuration, so it disposes it here.
        configuration.Dispose();
        base.Dispose(disposing);
    }
}
