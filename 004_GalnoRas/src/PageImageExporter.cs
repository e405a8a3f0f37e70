/*
 * Combines a list of page images into one output byte array, either as a grid on a single bitmap
 * or as a multipage TIFF, and renders CDR and CMX vector pages into multipage TIFF images.
 * ExportImages picks the layout, runs it and then disposes every input buffer. Both TIFF paths use
 * the same steps. First they measure the largest page. Then each page is rasterized, centered on a
 * blank canvas of that size and copied into a frame. The first page fills the TIFF's existing
 * active frame, and each later page gets a new frame that is appended.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

/// <summary />
internal static class PageImageExporter
{
    /// <summary>
    /// Raw enum value shared by every TIFF this class creates, so changing it affects the multipage
    /// export and both the CDR and the CMX conversion.
    /// </summary>
    private const SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat ExpectedTiffFormat = (SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat)18;

    /// <summary />
    internal static byte[] ExportImages(List<IStreamBuffer> images, ImageFormatInfo imageFormat, ExportImageSaveOptions options)
    {
        // Only a TIFF request with TiffMultipage set gives a multipage file; TIFF without it, and
        // every other format, goes to the grid layout saved in imageFormat.
        byte[] ret = null;

        if (options.FileFormat.Equals(ImageSaveFileFormat.Tiff))
        {
            if (options.TiffMultipage)
            {
                ret = ExportMultipageTiff(images);
            }
            else
            {
                ret = ExportImageGrid(images, imageFormat, options);
            }
        }
        else
        {
            ret = ExportImageGrid(images, imageFormat, options);
        }

        // The buffers are disposed here, once export has returned, so callers must not use them
        // afterwards; if an export throws, this loop is not reached.
        foreach (var audio in images)
        {
            audio.Dispose();
        }

        return ret;
    }

    /// <summary />
    private static byte[] ExportImageGrid(List<IStreamBuffer> images, ImageFormatInfo imageFormat, ExportImageSaveOptions options)
    {
        // Works in two passes: the first sizes the canvas from each buffer's Position() and
        // Length(), and the second draws the bitmaps. The layout only fits if these values match
        // the bitmap width and height.
        byte[] ret = null;
        int totalHeight = 0;
        int rowHeight = 0;
        int imageHeight = 0;
        int curTableRowWidth = 0;
        int tableWidth = 0;

        // Calculating canvas dimensions 
        int columnCount = Math.Max(options.PageColumns, 1);
        bool drawBorders = options.GetDrawBorders();
        var dashStyle = options.GetDashStyle();

        int space = options.GetSpaceWidth();
        // Without a configured color the pen is transparent, so borders leave the white background
        // showing.
        Color spaceColor = options.GetSpaceColor() ?? Color.Transparent;

        // calculate generation image sizes
        var tableColumn = 1;
        var imageIndex = 0;
        // Every image gets a padding of space on each side. Example: three 100×50 images, space 5,
        // two columns give rows 220 and 110 wide, each 60 high, so the canvas is 220×120.
        foreach (var graphicsImage in images)
        {
            curTableRowWidth += graphicsImage.Position() + (space * 2);
            imageHeight = graphicsImage.Length() + (space * 2);

            rowHeight = Math.Max(rowHeight, imageHeight);

            tableColumn++;
            imageIndex++;

            // The last image also closes a row, so a partly filled final row still counts toward
            // the width and height.
            if (tableColumn > columnCount || imageIndex == images.Count)
            {
                tableColumn = 1;
                tableWidth = Math.Max(tableWidth, curTableRowWidth);
                totalHeight += rowHeight;
                rowHeight = 0;
                curTableRowWidth = 0;
            }
        }

        // An empty list leaves the size at 0×0, which the Bitmap constructor rejects with an
        // ArgumentException.
        using (Bitmap resultImage = new Bitmap(tableWidth, totalHeight))
        {
            using (Graphics graph = Graphics.FromImage(resultImage))
            {
                graph.Clear(Color.White);

                // draw generation images
                Point point = new Point(space, space);
                // The pen width equals space, so each border line roughly fills the padding band
                // around an image.
                Pen pen = new Pen(spaceColor, space);
                if (dashStyle != DashStyle.Default)
                {
                    pen.DashPattern = DashStyleConverter.ToDashPattern(dashStyle);
                }

                tableColumn = 1;
                rowHeight = 0;

                // Cast throws InvalidCastException if any buffer is not an ImageWrapper2.
                foreach (ImageWrapper2 graphicsImage in images.Cast<ImageWrapper2>())
                {
                    Image cairoImage = graphicsImage.GetImage();
                    if (drawBorders)
                    {
                        // Corner points sit half a gap above and below the image, and each line is
                        // stretched by another half gap horizontally. Integer division applies, so
                        // space 5 gives an offset of 2.
                        var p1 = new SelneNo.Point(point.X, point.Y - (space / 2));
                        var p2 = new SelneNo.Point(point.X + cairoImage.Width,
                            point.Y - (space / 2));
                        var p3 = new SelneNo.Point(point.X,
                            point.Y + cairoImage.Height + (space / 2));
                        var p4 = new SelneNo.Point(point.X + cairoImage.Width,
                            point.Y + cairoImage.Height + (space / 2));

                        // Upper line
                        graph.DrawLine(pen,
                            p1.X - (space / 2),
                            p1.Y,
                            p2.X + (space / 2),
                            p2.Y);

                        // Left line
                        graph.DrawLine(pen,
                            p1.X - (space / 2),
                            p1.Y,
                            p3.X - (space / 2),
                            p3.Y);

                        // Right line
                        graph.DrawLine(pen,
                            p2.X + (space / 2),
                            p2.Y,
                            p4.X + (space / 2),
                            p4.Y);

                        // Bottom line
                        graph.DrawLine(pen,
                            p3.X - (space / 2),
                            p3.Y,
                            p4.X + (space / 2),
                            p4.Y);
                    }

                    // The image is drawn after its borders, so any pen overlap on its edges is
                    // painted over.
                    graph.DrawImage(cairoImage, point);

                    // Row height
                    imageHeight = cairoImage.Height + space;
                    // Height plus space here, plus the extra space added when a row ends, advances
                    // each row by height + 2×space, matching the first pass.
                    rowHeight = Math.Max(rowHeight, imageHeight);

                    tableColumn++;

                    // Row processing
                    if (tableColumn > columnCount)
                    {
                        // New row
                        tableColumn = 1;
                        // A new row starts at the left padding and below the tallest image of the
                        // previous row.
                        point.Y += rowHeight + space;
                        point.X = space;
                        rowHeight = 0;
                    }
                    else
                    {
                        // Image next column move
                        point.X += cairoImage.Width + (space * 2);
                    }
                }

                pen.Dispose();

                // Save to Stream
            }

            // Saving happens after the Graphics is disposed, so all drawing on the bitmap is
            // complete.
            using (MemoryStream stream = new MemoryStream())
            {
                resultImage.Save(stream, imageFormat.ToImageFormat());
                ret = stream.ToArray();
            }
        }

        return ret;
    }

    /// <summary />
    private static byte[] ExportMultipageTiff(List<IStreamBuffer> images)
    {
        // Every frame uses the size of the largest image, so smaller images are centered with a
        // blank margin.
        var maxHeight = 0;
        var maxWidth = 0;
        foreach (var image in images)
        {
            maxHeight = Math.Max(maxHeight, image.Length());
            maxWidth = Math.Max(maxWidth, image.Position());
        }

        // The TIFF is backed by a fresh memory stream rather than a file; the finished result is
        // written out separately below.
        var tiffOptions = new SelneNo.ImageOptions.TiffOptions(ExpectedTiffFormat)
        {
            Source = new SelneNo.Sources.StreamSource(new MemoryStream())
        };

        var tiffConverter = (SelneNo.FileFormats.Tiff.TiffImage)ImageLoader4.LoadImage((SelneNo.ImageOptionsBase)tiffOptions, maxWidth, maxHeight);

        try
        {
            var tiffFrameNumber = 0;
            foreach (var image in images)
            {
                var bitmap = ((ImageWrapper2)image).GetImage();

                // Centering offset, e.g. a 150×60 image on a 200×100 canvas lands at (25, 20).
                SelneNo.Point offset = new SelneNo.Point((maxWidth - bitmap.Width) / 2, (maxHeight - bitmap.Height) / 2);
                using (var memoryStream = new MemoryStream())
                {
                    // The System.Drawing bitmap is passed to the other imaging library by encoding
                    // it as TIFF in memory and loading it back, which needs the rewind first.
                    bitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Tiff);
                    StreamHelper.RewindIfSeekable(memoryStream);
                    using (var raster = (SelneNo.RasterImage)ImageLoader4.LoadImage(memoryStream))
                    {
                        using (var finalImage = ImageLoader4.LoadImage(maxWidth, maxHeight))
                        {
                            var graphics = new SelneNo.Graphics(finalImage);
                            graphics.DrawImage(raster, offset);

                            // The first image reuses the TIFF's active frame. Later images get new
                            // frames of the same size built from copied options.
                            var newFrame = tiffConverter.ActiveFrame;
                            if (tiffFrameNumber > 0)
                            {
                                newFrame = ImageLoader4.LoadImage(new SelneNo.ImageOptions.TiffOptions(tiffOptions), maxWidth, maxHeight);
                                // Only the added frames go through this validation; the initial
                                // active frame does not.
                                TypeCache<ConfigVerifier>.GetOrCreate().ValidateFlagged(newFrame);
                            }

                            // Copies the whole centered canvas, margins included, into the frame.
                            newFrame.SavePixels(newFrame.Bounds, finalImage.LoadPixels(finalImage.Bounds));

                            if (tiffFrameNumber > 0)
                            {
                                tiffConverter.AddFrame(newFrame);
                            }

                            tiffFrameNumber++;
                        }
                    }
                }
            }

            // Saves all frames into a new stream; the one given as Source is not returned.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                tiffConverter.Save(memoryStream);
                return memoryStream.ToArray();
            }
        }
        finally
        {
            // The TIFF is disposed even if a frame fails; the input buffers are left to
            // ExportImages.
            tiffConverter?.Dispose();
        }
    }

    /// <summary />
    internal static SelneNo.FileFormats.Tiff.TiffImage ConvertCdrToTiff(SelneNo.FileFormats.Cdr.CdrImage image)
    {
        // Pages that are not CdrImagePage are skipped in both loops, so the frame count equals the
        // number of such pages. With none, the size stays 0×0.
        SelneNo.FileFormats.Cdr.CdrImagePage aPage = null;
        var maxHeight = 0;
        var maxWidth = 0;
        foreach (var imagePage in image.Pages)
        {
            var page = imagePage as SelneNo.FileFormats.Cdr.CdrImagePage;
            if (page == null)
            {
                continue;
            }

            aPage = page;

            maxHeight = Math.Max(maxHeight, aPage.Height);
            maxWidth = Math.Max(maxWidth, aPage.Width);
        }

        // The result uses options that carry the CDR rasterization page size and a memory stream
        // source. Added frames use the plain options instead.
        var tiffOptions = new SelneNo.ImageOptions.TiffOptions(ExpectedTiffFormat);
        var imageOptions = new SelneNo.ImageOptions.TiffOptions(ExpectedTiffFormat)
        {
            VectorRasterizationOptions = new SelneNo.ImageOptions.CdrRasterizationOptions
            {
                PageSize = new SelneNo.Size(maxWidth, maxHeight)
            },
            Source = new SelneNo.Sources.StreamSource(new MemoryStream())
        };
        // The returned TIFF is not disposed here; the caller owns it.
        var result = (SelneNo.FileFormats.Tiff.TiffImage)ImageLoader4.LoadImage((SelneNo.ImageOptionsBase)imageOptions, maxWidth, maxHeight);

        var tiffFrameNumber = 0;
        foreach (var imagePage in image.Pages)
        {
            if (imagePage is SelneNo.FileFormats.Cdr.CdrImagePage page)
            {
                SelneNo.Point offset = new SelneNo.Point((maxWidth - page.Width) / 2, (maxHeight - page.Height) / 2);

                using (MemoryStream memoryOutput = new MemoryStream())
                {
                    // Each page is rasterized to PNG at its own size, then centered on a canvas
                    // the size of the largest page.
                    SelneNo.ImageOptions.PngOptions saveOptions = new SelneNo.ImageOptions.PngOptions
                    {
                        VectorRasterizationOptions = new SelneNo.ImageOptions.CdrRasterizationOptions
                        {
                            PageSize = page.Size
                        }
                    };

                    page.Save(memoryOutput, saveOptions);
                    StreamHelper.RewindIfSeekable(memoryOutput);
                    using (var raster = (SelneNo.RasterImage)ImageLoader4.LoadImage(memoryOutput))
                    {
                        using (var finalImage = ImageLoader4.LoadImage(maxWidth, maxHeight))
                        {
                            var graphics = new SelneNo.Graphics(finalImage);
                            graphics.DrawImage(raster, offset);

                            // As in the multipage export, page one fills the active frame and
                            // later pages are appended; no validation is applied here.
                            var newFrame = result.ActiveFrame;
                            if (tiffFrameNumber > 0)
                            {
                                newFrame = ImageLoader4.LoadImage(tiffOptions, maxWidth, maxHeight);
                            }

                            newFrame.SavePixels(newFrame.Bounds, finalImage.LoadPixels(finalImage.Bounds));

                            if (tiffFrameNumber > 0)
                            {
                                result.AddFrame(newFrame);
                            }

                            tiffFrameNumber++;
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary />
    internal static SelneNo.FileFormats.Tiff.TiffImage ConvertCmxToTiff(SelneNo.FileFormats.Cmx.CmxImage image)
    {
        // Same steps as the CDR conversion, using CMX page and rasterization types; non-CMX pages
        // are skipped.
        SelneNo.FileFormats.Cmx.CmxImagePage aPage = null;
        var maxHeight = 0;
        var maxWidth = 0;
        foreach (var imagePage in image.Pages)
        {
            if (imagePage is SelneNo.FileFormats.Cmx.CmxImagePage page)
            {
                aPage = page;
            }
            else
            {
                continue;
            }

            maxHeight = Math.Max(maxHeight, aPage.Height);
            maxWidth = Math.Max(maxWidth, aPage.Width);
        }

        var tiffOptions = new SelneNo.ImageOptions.TiffOptions(ExpectedTiffFormat);
        var imageOptions = new SelneNo.ImageOptions.TiffOptions(ExpectedTiffFormat)
        {
            VectorRasterizationOptions = new SelneNo.ImageOptions.CmxRasterizationOptions
            {
                PageSize = new SelneNo.Size(maxWidth, maxHeight)
            },
            Source = new SelneNo.Sources.StreamSource(new MemoryStream())
        };
        // The caller takes ownership of this TIFF and must dispose it.
        var result = (SelneNo.FileFormats.Tiff.TiffImage)ImageLoader4.LoadImage((SelneNo.ImageOptionsBase)imageOptions, maxWidth, maxHeight);

        var tiffFrameNumber = 0;
        foreach (var imagePage in image.Pages)
        {
            if (imagePage is SelneNo.FileFormats.Cmx.CmxImagePage page)
            {
                SelneNo.Point offset = new SelneNo.Point((maxWidth - page.Width) / 2, (maxHeight - page.Height) / 2);

                using (MemoryStream memoryOutput = new MemoryStream())
                {
                    SelneNo.ImageOptions.PngOptions saveOptions = new SelneNo.ImageOptions.PngOptions
                    {
                        VectorRasterizationOptions = new SelneNo.ImageOptions.CmxRasterizationOptions
                        {
                            PageSize = page.Size
                        }
                    };

                    // The page is written as PNG and rewound before it is loaded back as a raster.
                    page.Save(memoryOutput, saveOptions);
                    StreamHelper.RewindIfSeekable(memoryOutput);
                    using (var raster = (SelneNo.RasterImage)ImageLoader4.LoadImage(memoryOutput))
                    {
                        using (var finalImage = ImageLoader4.LoadImage(maxWidth, maxHeight))
                        {
                            var graphics = new SelneNo.Graphics(finalImage);
                            graphics.DrawImage(raster, offset);

                            // Frame handling matches the CDR conversion: the first page goes into
                            // the active frame and each later page into a new appended frame.
                            var newFrame = result.ActiveFrame;
                            if (tiffFrameNumber > 0)
                            {
                                newFrame = ImageLoader4.LoadImage(tiffOptions, maxWidth, maxHeight);
                            }

                            newFrame.SavePixels(newFrame.Bounds, finalImage.LoadPixels(finalImage.Bounds));

                            if (tiffFrameNumber > 0)
                            {
                                result.AddFrame(newFrame);
                            }

                            tiffFrameNumber++;
                        }
                    }
                }
            }
        }

        return result;
    }
}
