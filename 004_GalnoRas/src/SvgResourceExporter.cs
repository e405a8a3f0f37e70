/*
 * Renders a page to SVG by saving the image with this object as the callback. The image and font
 * resources that the SVG writer hands back are written to resource streams, and their URLs are
 * returned to the writer. A fresh counter and holder are created for each page render and disposed
 * when its Save ends, so the callbacks rely on them only during that call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using SelneNo.FileFormats.Svg;
using SelneNo.ImageOptions;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal sealed class SvgResourceExporter : SvgPageRenderer3, ISvgResourceKeeperCallback
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ImageContainer image;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private KeyOccurrenceCounter? resourceCounter;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ResourceHolder? resourceHolder;

    private ImageContainer GetImage() => image;

    protected override void __nb1ac763a6aded08980dd3515(int pageNumber, Stream output)
    {
        // Both fields are assigned inside the using blocks, so they are valid only while Save runs
        // and are disposed as soon as it ends.
        using (resourceCounter = new KeyOccurrenceCounter())
        {
            using (resourceHolder = new ResourceHolder(new ReleaseResourceStream(ReleaseResource)))
            {
                SvgOptions ims = CreateSvgOptions();
                GetImage().bjxc().Save(output, ims);
            }
        }
    }

    private SvgOptions CreateSvgOptions() => new SvgOptions
    {
        Callback = this
    };

    public string OnImageResourceReady(byte[] data, SvgImageType type, string sourcePath, ref bool skipResource)
    {
        String? extension = Path.GetExtension(sourcePath);
        // The count for this extension is taken per resource so that each resource of the same
        // kind is loaded as a separate entry.
        int resourceType = resourceCounter.Increment(extension);

        // Image resources always pass true here, whereas fonts pass whatever IsEmbeddableExtension
        // decides for their extension.
        Resource resource = LoadResourcePage(extension, resourceType, true);
        Stream destStream = CreateStream(1, resource);
        String? fileUrl = CreateResourceUrl(1, resource);

        // The image bytes are written immediately. The returned URL is what the SVG will
        // reference.
        StreamHelpers2.WriteAll(destStream, data);
        resourceHolder.AddResource(1, resource, destStream);
        return fileUrl;
    }

    public void OnFontResourceReady(FontStoringArgs args)
    {
        // When fonts are excluded, the writer is told to store nothing and no resource is created.
        if (htmlOptions.ExcludeFonts)
        {
            args.FontStoreType = FontStoreType.None;
            return;
        }

        String? extension = Path.GetExtension(args.SourceFontFileName);
        int resourceType = resourceCounter.Increment(extension);

        Resource resource = LoadResourcePage(extension, resourceType, IsEmbeddableExtension(extension));
        Stream destStream = CreateStream(1, resource);
        String? fileUrl = CreateResourceUrl(1, resource);

        resourceHolder.AddResource(1, resource, destStream);

        // The font stream stays open for the writer to fill, because DisposeStream is false. The
        // holder takes care of it afterwards.
        args.FontStoreType = FontStoreType.Stream;
        args.DisposeStream = false;
        args.DestFontStream = destStream;
        args.FontFileUri = fileUrl;
    }

    public string OnSvgDocumentReady(byte[] data, String sourcePath)
    {
        // The finished SVG bytes are decoded as UTF-8 and returned as text.
        return Encoding.UTF8.GetString(data);
    }
}
