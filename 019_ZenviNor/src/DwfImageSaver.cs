/*
 * Saves a DWF image after first merging extra content into its package, then writes the package
 * entries as an archive to the output stream. Export reads the merge mode from the DwfOptions and
 * runs one of three routines. The raster-overlay routine draws a source picture at quarter opacity
 * onto each chosen page. The page routines copy pages from another loaded file. The DGN routine
 * converts any loadable file to DWF in memory and appends its pages. Any routine that reports
 * failure makes Export throw ImageSaveException before anything is written. The size and unit
 * methods return fixed answers that do not depend on the image.
 */
using System;
using System.Globalization;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Dwf;
using ZenviNor.ImageOptions;

internal sealed class DwfImageSaver : IImageExporter
{
    public Type GetImageType()
    {
        return typeof(DwfImage);
    }

    public void Export(Image image, Stream stream, ImageOptionsBase exportOptions)
    {
        this.Export(image, stream, exportOptions, Rectangle.Empty);
    }

    public void Export(Image image, Stream stream, ImageOptionsBase exportOptions, Rectangle bounds)
    {
        // The image and options are expected to be DwfImage and DwfOptions; both casts give null
        // for other types.
        DwfImage dwfImage = image as DwfImage;
        DwfOptions dwfOptions = exportOptions as DwfOptions;
        if (dwfOptions.MergeOptions == null)
            throw new ImageSaveException(ResourceStrings2.GetString(-923304579));

        // An unknown merge type throws here, and nothing is written to the stream.
        switch (dwfOptions.MergeOptions.MergeType)
        {
            case DwfMergeType.AddRasterOverlay:
                if (!
                    this.MergeRasterOverlay(dwfImage, dwfOptions.MergeOptions)
                )
                    throw new ImageSaveException(ResourceStrings2.GetString(-923304641));

                break;
            case DwfMergeType.AddPages:
                if (!this.MergePages(dwfImage, dwfOptions.MergeOptions))
                    throw new ImageSaveException(ResourceStrings2.GetString(-923304222));

                break;
            case DwfMergeType.AddDgnFile:
                if (!this.MergeDgnFile(dwfImage, dwfOptions.MergeOptions))
                    throw new ImageSaveException(ResourceStrings2.GetString(-923304242));
                break;
            default:
                throw new ImageSaveException(ResourceStrings2.GetString(-923304265));
        }

        // The order is merge, then prepare, then list the entries, so the entries written are
        // taken after the package has been changed and prepared.
        dwfImage.GetPackage().PrepareForSave(exportOptions);
        var files = dwfImage.GetPackage().GetEntries();
        // DwfxOptions selects ArchiveWriter3; every other options type is written with
        // ZipArchiveWriter.
        if (exportOptions is DwfxOptions)
        {
            using (ArchiveWriter3 dwfx = new ArchiveWriter3())
            {
                foreach (var pair in files)
                {
                    // Each entry stream is rewound before it is handed over, because the merge or
                    // prepare steps may have left it at its end. Null streams are passed through
                    // as they are.
                    if (pair.Value != null)
                        pair.Value.Seek(0L, global::System.IO.SeekOrigin.Begin);
                    dwfx.AddEntry(pair.Key, null, pair.Value);
                }
                dwfx.Save(stream);
            }
        }
        else
        {
            using (var package = new ZipArchiveWriter())
            {
                foreach (var pair in files)
                {
                    if (pair.Value != null)
                        pair.Value.Seek(0L, global::System.IO.SeekOrigin.Begin);
                    package.AddNewEntry(pair.Key, null, pair.Value);
                }
                package.Save(stream);
            }
        }
    }

    private bool MergeRasterOverlay(DwfImage image, DwfMergeOptions options)
    {
        // Works only on packages of the format named by the first format key; any other package
        // makes Export throw.
        if (!image.GetPackage().IsFormat(ResourceStrings2.GetString(-923304740)))
            return false;

        var sourceInfo = new global::System.IO.FileInfo(options.SourcePath);
        if (!sourceInfo.Exists)
            return false;

        foreach (IDrawingSurface2 layout in image.GetPackage().GetPages())
        {
            var page = layout.GetTransform() as StreamAdapter;
            if (page == null)
                continue;

            string currentName = page.GetInnerStream().GetName() ?? string.Empty;

            // A null or empty DestinationPageNames list selects every page; otherwise names are
            // compared case-insensitively with the invariant culture.
            if (options.DestinationPageNames != null && options.DestinationPageNames.Length > 0)
            {
                bool match = false;
                foreach (var dname in options.DestinationPageNames)
                {
                    if (string.Compare(dname, currentName, global::System.StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        match = true;
                        break;
                    }
                }
                if (!match)
                    continue;
            }

            var rasterData = new MemoryStream();
            double w;
            double h;
            using (var sourceImg = new RasterImage3(sourceInfo.FullName))
            {
                w = sourceImg.GetWidth();
                h = sourceImg.GetHeight();
                // The canvas is widened or heightened to match the paper's aspect ratio. For a
                // 800x600 source on 297x210 paper, srcRatio 1.333 is below tgtRatio 1.414, so w
                // becomes about 848.6 and h stays 600.
                double srcRatio = w / h;
                double tgtRatio =
                    page.GetInnerStream().GetPaper().GetPaperWidth() / page.GetInnerStream().GetPaper().GetPaperHeight();
                if (srcRatio < tgtRatio)
                    w = tgtRatio * h;
                else
                    h = w / tgtRatio;

                // This is an identity 5x5 colour matrix except for the fourth diagonal entry,
                // 0.25, which scales the fourth (alpha) component to a quarter.
                var colorMatrix = new Matrix5(new float[][]
                {
                        new float[]{1f,0f,0f,0f,0f},
                        new float[]{0f,1f,0f,0f,0f},
                        new float[]{0f,0f,1f,0f,0f},
                        new float[]{0f,0f,0f,0.25f,0f},
                        new float[]{0f,0f,0f,0f,1f}
                });
                var imageAttrs = new GraphicsState2();
                imageAttrs.SetBrush(colorMatrix);

                // These are the destination upper-left, upper-right and lower-left corners, so the
                // source is drawn unscaled at the canvas origin; the padding added by the ratio
                // fix sits right or below.
                var points = new IntPoint[]
                {
                        new IntPoint(0,0),
                        new IntPoint(sourceImg.GetWidth(),0),
                        new IntPoint(0,sourceImg.GetHeight())
                };
                var srcRect = new IntRectangle(
                    0,
                    0,
                    sourceImg.GetWidth(),
                    sourceImg.GetHeight()
                );

                // The canvas size is truncated to whole pixels here.
                using (var bmp = new RasterImage3((int)w, (int)h))
                {
                    using (var g = RenderBridge.FromHandle(bmp))
                    {
                        g.Blit(sourceImg, points, srcRect, UnitKind.Pixel, imageAttrs);
                    }
                    // The canvas is encoded as PNG into rasterData, which is not disposed here
                    // because it is later given to image2d.
                    bmp.Write6(rasterData, ImageFormatId.GetPng());
                }
            }

            // A manifest item is created and added for the overlay. Its summary is formatted from
            // the layout name and the source file name.
            var overlayResource = layout.GetManifest().GetItems().CreateItem(ResourceStrings2.GetString(-923304311));
            overlayResource.WriteText(ResourceStrings2.GetString(-923304294));
            overlayResource.SetSummary(string.Format(ResourceStrings2.GetString(-923304331), layout.GetName(), sourceInfo.Name));
            overlayResource.SetTitle(ResourceStrings2.GetString(-923304377));
            layout.GetManifest().GetItems().Add(overlayResource);

            var image2d = new RectangleElement3(image.GetPackage().GetHeader());
            image2d.WriteText(overlayResource.GetText());
            image2d.SetSummary(overlayResource.GetSummary());
            image2d.SetTitle(overlayResource.GetTitle());
            // The label holds the paper-to-pixel scale on each axis, about 297 / 848.6 = 0.35 in
            // the earlier example. Invariant culture keeps the decimal point fixed whatever the
            // locale.
            image2d.SetLabel4(
                string.Format(
                    ResourceStrings2.GetString(-923304361),
                    (page.GetInnerStream().GetPaper().GetPaperWidth() / w).ToString(CultureInfo.InvariantCulture),
                    (page.GetInnerStream().GetPaper().GetPaperHeight() / h).ToString(CultureInfo.InvariantCulture)
                )
            );
            image2d.SetText(ResourceStrings2.GetString(-923326934));
            // The extent runs from 0,0 to the paper width and height, so the overlay covers the
            // whole sheet.
            image2d.SetName7(
                string.Format(
                    ResourceStrings2.GetString(-923304387),
                    0, 0,
                    page.GetInnerStream().GetPaper().GetPaperWidth().ToString(CultureInfo.InvariantCulture),
                    page.GetInnerStream().GetPaper().GetPaperHeight().ToString(CultureInfo.InvariantCulture)
                )
            );
            // The stored value is the byte length of the encoded PNG.
            image2d.SetValue(rasterData.Length.ToString(CultureInfo.InvariantCulture));
            // A new uppercased GUID gives each overlay element its own identifier.
            image2d.SetTitle3(global::System.Guid.NewGuid().ToString().ToUpper());
            image2d.SetStream(rasterData);

            // Makes sure at least one item container exists, so that index 0 below is valid.
            if (page.GetInnerStream().GetItems().Count <= 0)
                page.GetInnerStream().GetItems().Add(page.GetInnerStream().GetItems().CreateItem());

            page.GetInnerStream().GetItems()[0].Add(image2d);
        }

        // Returns true even when no page matched the filter or had a StreamAdapter transform.
        return true;
    }

    private bool MergePages(DwfImage image, DwfMergeOptions options)
    {
        // Tries the first format and then the second. If a format matches but its merge returns
        // false, the result falls through, and the method returns false once neither has
        // succeeded.
        if (image.GetPackage().IsFormat(ResourceStrings2.GetString(-923304740)) && this.MergeDwfPages(image, options)) return true;
        if (image.GetPackage().IsFormat(ResourceStrings2.GetString(-923304425)) && this.MergeDwfxPages(image, options)) return true;
        return false;
    }

    private bool MergeDwfPages(DwfImage image, DwfMergeOptions options)
    {
        // An empty SourcePath means there is nothing to merge, and this counts as success.
        if (string.IsNullOrEmpty(options.SourcePath))
            return true;

        var fileInfo = new global::System.IO.FileInfo(options.SourcePath);
        if (!fileInfo.Exists)
            return false;

        var loadedImage = ZenviNor.Image.Load(fileInfo.FullName);
        var sourceImage = loadedImage as DwfImage;
        if (sourceImage == null)
        {
            // Any loaded image that is not a DwfImage is disposed before failing, as is a DwfImage
            // of the wrong format below.
            if (loadedImage != null)
                loadedImage.Dispose();
            return false;
        }

        if (!sourceImage.GetPackage().IsFormat(ResourceStrings2.GetString(-923304740)))
        {
            sourceImage.Dispose();
            return false;
        }

        foreach (IDrawingSurface2 layout in sourceImage.GetPackage().GetPages())
        {
            var sourcePage = layout.GetTransform() as StreamAdapter;
            if (sourcePage == null)
                continue;

            string sourcePageName = sourcePage.GetInnerStream().GetName() ?? string.Empty;
            // The SourcePageNames filter works like the destination filter: null or empty takes
            // all pages, and otherwise names are matched case-insensitively.
            if (options.SourcePageNames != null && options.SourcePageNames.Length > 0)
            {
                bool greed = false;
                foreach (var wanted in options.SourcePageNames)
                {
                    if (string.Compare(wanted, sourcePageName, global::System.StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        greed = true;
                        break;
                    }
                }
                if (!greed)
                    continue;
            }
            // Each selected layout object from the source package is added to the target's page
            // collection.
            image.GetPackage().GetPageCollection().AddPage(layout);
        }

        return true;
    }

    private bool MergeDwfxPages(DwfImage image, DwfMergeOptions options)
    {
        if (string.IsNullOrEmpty(options.SourcePath))
            return true;

        var fileInfo = new global::System.IO.FileInfo(options.SourcePath);
        if (!fileInfo.Exists)
            return false;

        var loadedImage = ZenviNor.Image.Load(fileInfo.FullName);
        var sourceImage = loadedImage as DwfImage;
        if (sourceImage == null)
        {
            if (loadedImage != null)
                loadedImage.Dispose();
            return false;
        }

        if (!sourceImage.GetPackage().IsFormat(ResourceStrings2.GetString(-923304425)))
        {
            sourceImage.Dispose();
            return false;
        }

        foreach (IDrawingSurface2 layout in sourceImage.GetPackage().GetPages())
        {
            // Pages are picked by a DwfStreamAdapter transform, and their names come from its
            // writer, unlike the StreamAdapter path above.
            var page = layout.GetTransform() as DwfStreamAdapter;
            if (page == null)
                continue;

            string pageName = page.GetWriter().GetName() ?? string.Empty;
            if (options.SourcePageNames != null && options.SourcePageNames.Length > 0)
            {
                bool match = false;
                foreach (var wanted in options.SourcePageNames)
                {
                    if (string.Compare(wanted, pageName, global::System.StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        match = true;
                        break;
                    }
                }
                if (!match)
                    continue;
            }
            image.GetPackage().GetPageCollection().AddPage(layout);
        }

        return true;
    }

    private bool MergeDgnFile(DwfImage image, DwfMergeOptions options)
    {
        if (image.GetPackage().IsFormat(ResourceStrings2.GetString(-923304740)) && this.ImportDgnPages(image, options)) return true;
        // For the second format this always throws, and a failed import on the first format
        // returns false.
        if (image.GetPackage().IsFormat(ResourceStrings2.GetString(-923304425)))
            throw new Exception(ResourceStrings2.GetString(-923304422));
        return false;
    }

    private bool ImportDgnPages(DwfImage image, DwfMergeOptions options)
    {
        var fileInfo = new global::System.IO.FileInfo(options.SourcePath);
        if (!fileInfo.Exists)
            return false;

        DwfImage loadedDwf;
        // The source is loaded as any image type, saved as DWF 5.5 into memory, rewound and loaded
        // again, so its pages come back in the first package format.
        using (var fileStream = new global::System.IO.FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
        using (var img = ZenviNor.Image.Load(fileStream))
        {
            using (var memStream = new global::System.IO.MemoryStream())
            {
                ImageOptionsBase opts = new DwfOptions { TargetDwfInterface = DwfInterface.Dwf55 };
                img.Save(memStream, opts);
                memStream.Seek(0L, SeekOrigin.Begin);
                loadedDwf = ZenviNor.Image.Load(memStream) as DwfImage;
            }
        }

        if (loadedDwf == null)
            return false;
        if (!loadedDwf.GetPackage().IsFormat(ResourceStrings2.GetString(-923304740)))
            return false;
        int counter = 0;
        foreach (IDrawingSurface2 pl in loadedDwf.GetPackage().GetPages())
        {
            var p = pl.GetTransform() as StreamAdapter;
            if (p == null) continue;

            string dwgName;
            // The first page takes the file name, and later pages format the name with the
            // counter. The counter rises only for pages that have a StreamAdapter transform, so
            // the third such page gets counter 2.
            if (counter == 0)
            {
                dwgName = fileInfo.Name;
            }
            else
            {
                dwgName = string.Format(ResourceStrings2.GetString(-923324538), fileInfo.Name, counter);
            }
            p.GetInnerStream().SetName(dwgName);
            image.GetPackage().GetPageCollection().AddPage(pl);
            counter++;
        }
        return true;
    }

    public SizeF CalculateSize(PageSizingOptions pageSizingOptions, Image image, CadRasterizationOptions cadRasterizationOptions, ImageOptionsBase imageOptions, int pageIndex, IRasterizer scaleMatrix, SizeF centralizeDeltas)
    {
        // Ignores every argument except the rasterization page width and height.
        return new SizeF(cadRasterizationOptions.PageWidth, cadRasterizationOptions.PageHeight);
    }

    public UnitType GetUnitType(ImageOptionsBase exportOptions)
    {
        // Always reports millimetres, whatever the options.
        return UnitType.Millimeter;
    }
}
