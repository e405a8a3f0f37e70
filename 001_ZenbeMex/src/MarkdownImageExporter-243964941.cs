/*
 * Turns shapes into Markdown image syntax in two steps. ExportShape or ExportShapeWithFallback
 * first records the current shape and its resource name and registers them with the ImageWriter.
 * BuildImageMarkdown then reads those two fields to produce either inline image text or a
 * reference link. The calls must run in that order for the same shape, because the shared fields
 * hold only the most recent one. Resource-saving and image-saving callbacks from the options are
 * merged into a single image callback for the shape exporter.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed partial class MarkdownImageExporter
{
    internal MarkdownImageExporter(string fileName, ZenbeMex.Saving.MarkdownSaveOptions saveOptions, ImageWriter refs)
    {
        this.options = saveOptions;
        this.imageWriter = refs;

        // Without a resource callback, the image callback is used directly. Otherwise the adapter
        // runs the resource callback first and the image callback after it.
        this.imageSavingCallback = options.ResourceSavingCallback == null
            ? options.ImageSavingCallback
            : new ResourceSavingCallbackAdapter(options.ResourceSavingCallback, options.ImageSavingCallback);

        ImageStorageOptions imageNamingProvider = new ImageStorageOptions(fileName, null, this.options.ImagesFolder, this.options.ImagesFolderAlias, string.Empty,
            false, this.imageSavingCallback);

        this.shapeExporter = new ShapeImageExporter(imageNamingProvider, this.options.ExportImagesAsBase64, null);
    }

    internal bool ExportShape(ShapeBase shape)
    {
        if (!FloatingShapeVisitor.IsTopLevelVisible(shape))
            return false;

        // Set before the export is attempted, so it changes even when the method then returns
        // false.
        this.currentShape = shape;
        TextLayoutEntry shapeRenderer = this.shapeExporter.ExportShape(shape, options.GetImageOptions());
        if (shapeRenderer == null)
            return false;

        ResourceSavingCallbackAdapter shapeSavingWrapper = this.imageSavingCallback as ResourceSavingCallbackAdapter;
        // When the resource callback produced arguments, the file name it chose takes precedence
        // over the text of the exported entry.
        this.resourceName = shapeSavingWrapper != null && shapeSavingWrapper.HasResourceArgs()
            ? shapeSavingWrapper.GetResourceFileName()
            : shapeRenderer.GetText();

        this.imageWriter.RegisterImage(this.currentShape, this.resourceName);

        return true;
    }

    internal bool ExportShapeWithFallback(Shape shape)
    {
        if (!FloatingShapeVisitor.IsTopLevelVisible(shape))
            return false;

        // With no loading callback and no usable image bytes, the shape is not rendered. Instead a
        // data-loss warning is raised, and the source path itself becomes the resource name.
        if (shape.Document.ResourceLoadingCallback == null && !HasRealImageBytes(shape))
        {
            this.currentShape = shape;
            WarningReporter2.Warn(shape.Document.WarningCallback, WarningType.DataLossCategory, WarningSource.Image,
                string.Format(StringTable2.Lookup(-2076251868), shape.ImageData.SourceFullName));

            this.resourceName = shape.ImageData.SourceFullName;

            this.imageWriter.RegisterImage(this.currentShape, this.resourceName);

            return true;
        }

        return ExportShape((ShapeBase) shape);
    }

    /// <summary>
    /// Embedded image data counts as present. A link-only image counts only if its linked resource,
    /// opened through the document, has at least one byte. A null image, a document of another
    /// type, or any exception while opening or reading all give false.
    /// </summary>
    private static bool HasRealImageBytes(Shape shape)
    {
        if (shape.ImageData == null)
            return false;

        if (!shape.ImageData.IsLinkOnly)
            return true;

        Document document = shape.Document as Document;
        if (document != null)
        {
            try
            {
                using (System.IO.Stream stream = ByteArrayHelper2.OpenResourceFromDocument(shape.ImageData.SourceFullName, document))
                {
                    return stream.Length > 0;
                }
            }
            catch
            {
                // ignored
            }
        }

        return false;
    }

    internal string BuildImageMarkdown()
    {
        string link = this.imageWriter.GetReferenceLink(this.currentShape, this.resourceName);
        string title = (!string.IsNullOrEmpty(this.GetImageTitle()))
            ? string.Format(StringTable2.Lookup(-2076251885), this.GetImageTitle())
            : string.Empty;

        string renderedResource = this.options.ExportImagesAsBase64 ? this.resourceName : UriPathHelper.NormalizeUri(this.resourceName);
        // Inline output is chosen when the options ask for inline links or when the writer does
        // not accept the reference.
        bool renderAsInline = this.options.LinkExportMode == ZenbeMex.Saving.MarkdownLinkExportMode.Inline ||
                              !this.imageWriter.AddReference(this.resourceName, this.GetImageTitle());

        string imageAltText = MarkdownHelpers.EncodeHtmlEntities(this.currentShape.AlternativeText, StringTable2.Lookup(-2076937034));
        string shapeCode = string.Format(StringTable2.Lookup(-2076251890), StringTable2.Lookup(-2076248908), imageAltText,
            StringTable2.Lookup(-2076913842), '(', renderedResource, title, ')');

        if (!renderAsInline)
        {
            // In reference mode, only the link is written when the alt text is empty or when the
            // link, with its first and last characters dropped, equals the alt text. Otherwise
            // both the alt text and the link are written.
            shapeCode = (imageAltText == string.Empty)
                        || (link != string.Empty && link.Substring(1, link.Length - 2) == this.currentShape.AlternativeText)
                ? string.Format(StringTable2.Lookup(-2076251779), link)
                : string.Format(StringTable2.Lookup(-2076913381), StringTable2.Lookup(-2076248908), imageAltText,
                    StringTable2.Lookup(-2076913842), link);
        }

        return shapeCode;
    }

    private string GetImageTitle()
    {
        Shape shape = this.currentShape as Shape;
        return shape != null ? shape.ImageData.Title : this.currentShape.Title;
    }

    private readonly ShapeImageExporter shapeExporter;
    private readonly ImageWriter imageWriter;
    private readonly ZenbeMex.Saving.MarkdownSaveOptions options;
    private ShapeBase currentShape;
    private string resourceName;
    private readonly ZenbeMex.Saving.IImageSavingCallback imageSavingCallback;

    private sealed partial class ResourceSavingCallbackAdapter : ZenbeMex.Saving.IImageSavingCallback
    {
        internal ResourceSavingCallbackAdapter(ZenbeMex.Saving.IResourceSavingCallback resourceSavingCallback, ZenbeMex.Saving.IImageSavingCallback imageSavingCallback)
        {
            this.resourceSavingCallback = resourceSavingCallback;
            this.innerImageCallback = imageSavingCallback;
        }

        /// <summary>
        /// Passes the image arguments to the resource callback as resource arguments, then copies
        /// back the chosen file name, stream and keep-open flag. The inner image callback runs
        /// last, so it sees those choices.
        /// </summary>
        public void ImageSaving(ZenbeMex.Saving.ImageSavingArgs args)
        {
            if (this.resourceSavingCallback != null)
            {
                this.resourceArgs = new ZenbeMex.Saving.ResourceSavingArgs(args.Document, args.ImageFileName, string.Empty);
                this.resourceSavingCallback.ResourceSaving(this.resourceArgs);
                args.ImageFileName = this.resourceArgs.ResourceFileName;
                args.ImageStream = this.resourceArgs.ResourceStream;
                args.KeepImageStreamOpen = this.resourceArgs.KeepResourceStreamOpen;
            }

            if (this.innerImageCallback != null)
                this.innerImageCallback.ImageSaving(args);
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ZenbeMex.Saving.ResourceSavingArgs resourceArgs;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ZenbeMex.Saving.IResourceSavingCallback resourceSavingCallback;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ZenbeMex.Saving.IImageSavingCallback innerImageCallback;
    }
}
