/*
 * Turns a list of page bitmaps into one encoded image as a byte array. Export chooses between a
 * multipage TIFF with one frame per bitmap and a single sheet that lays the bitmaps out in a grid.
 * It then disposes every input bitmap, so callers must not use them afterwards. MakeCollection
 * measures the grid in a first pass and draws it in a second, optionally framing each bitmap with
 * a border. MakeTiff centers each bitmap on a white page sized to the largest width and the
 * largest height.
 */
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class ImageExporter2
{
	internal static byte[] Export(List<Bitmap> bitmaps, ImageFormat imageFormat, ExportImageSaveOptions opt)
	{
		byte[] bytes = null;
		// Multipage output needs both the Tiff format and TiffMultipage. A Tiff request without
		// TiffMultipage still goes through the grid path with the given imageFormat.
		if (opt.FileFormat.Equals (ImagesSaveFileFormat.Tiff) && opt.TiffMultipage) {
            bytes = MakeTiff (bitmaps);
		} else {
			bytes = MakeCollection (bitmaps, imageFormat, opt);
		}
        // The bitmaps are disposed after either path, so Export owns them once called.
        foreach (var bitmap in bitmaps)
            bitmap.Dispose();
		return bytes;
	}

    private static byte[] MakeCollection(List<Bitmap> bitmaps, ImageFormat imageFormat, ExportImageSaveOptions opt){
        byte[] bytes = null;
		int height = 0, heightOfRow = 0, width = 0, widthForMake = 0, totalHeight = 0;
		// Zero, negative or one column all produce a single column.
		int columns = opt.PageColumns > 1 ? opt.PageColumns : 1;
		int borderWeight = opt.BorderWeight;

        var dashStyle = opt.BorderDashStyle;

        Color borderColor = (opt.BorderColor ?? Color.Transparent);
        // Borders are drawn only with a positive weight and a non-transparent color. The measuring
        // pass still reserves borderWeight on every side either way.
        bool drawBorder = borderWeight > 0 && borderColor != Color.Transparent;

        // i is the 1-based column position and bound counts processed bitmaps. Together they close
        // a full row or the last, possibly partial, row.
        int i = 1;
        int bound = 0;
        foreach (var image in bitmaps){
            widthForMake += image.Width + borderWeight * 2;
            heightOfRow = image.Height + borderWeight * 2;
            height = height < heightOfRow ? heightOfRow : height;
            i++;
            bound++;
            // For example, three 100x50 bitmaps with 2 columns and weight 5 give row widths of 220
            // and 110 and row heights of 60. The canvas is then 220x120.
            if (i > columns || bound == bitmaps.Count){
                i = 1;
                width = width < widthForMake ? widthForMake : width;
                totalHeight += height;
                height = 0;
                widthForMake = 0;
            }
        }
        
        // An empty list leaves width and height at 0, which the Bitmap constructor rejects with an
        // exception.
        using(var bitmap = new Bitmap(width, totalHeight)){
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {    
                graphics.Clear(Color.White);
                // The first bitmap sits one border weight in from the top-left corner, which
                // leaves room for its frame.
                Point pointWithSpaceLines = new Point(borderWeight, borderWeight);
                
                using(var pen = new Pen(borderColor, borderWeight)){
                    // Only explicit dash styles get a custom pattern. NotDefined and Default keep
                    // the pen solid.
                    if(dashStyle != ExtendedDashStyle.NotDefined && dashStyle != ExtendedDashStyle.Default)
                    {
                        pen.DashPattern = DashPatternProvider.GetDashArray(dashStyle);
                    }
                    
                    i = 1;
                    height = 0;
                    foreach (var image in bitmaps){
                        if (drawBorder){
                            // The top and bottom lines sit half a weight outside the image, and
                            // the sides are pushed out the same way. With integer division, a
                            // weight of 5 gives an offset of 2.
                            SelneNo.Point pointLeftTop = new SelneNo.Point(pointWithSpaceLines.X, pointWithSpaceLines.Y - borderWeight/2);
                            SelneNo.Point pointRightTop = new SelneNo.Point(pointWithSpaceLines.X+image.Width, pointWithSpaceLines.Y - borderWeight/2);
                            SelneNo.Point pointLeftBottom = new SelneNo.Point(pointWithSpaceLines.X, pointWithSpaceLines.Y + image.Height + borderWeight/2);
                            SelneNo.Point pointRightBottom = new SelneNo.Point(pointWithSpaceLines.X+image.Width, pointWithSpaceLines.Y + image.Height + borderWeight/2);
                            graphics.DrawLine(pen, pointLeftTop.X - borderWeight / 2, pointLeftTop.Y, pointRightTop.X + borderWeight / 2, pointRightTop.Y);
                            graphics.DrawLine(pen, pointLeftTop.X - borderWeight / 2, pointLeftTop.Y, pointLeftBottom.X - borderWeight / 2, pointLeftBottom.Y);
                            graphics.DrawLine(pen, pointRightTop.X + borderWeight / 2, pointRightTop.Y, pointRightBottom.X + borderWeight / 2, pointRightBottom.Y);
                            graphics.DrawLine(pen, pointLeftBottom.X + borderWeight / 2, pointLeftBottom.Y, pointRightBottom.X + borderWeight / 2, pointRightBottom.Y);
                        }
                        graphics.DrawImage(image, pointWithSpaceLines);
                        // The row height here uses one border weight and the row advance adds
                        // another, so it matches the measuring pass. For example, 50 + 5, then +
                        // 5, gives 60.
                        heightOfRow = image.Height + borderWeight;
                        
                        height = height < heightOfRow ? heightOfRow : height;
                        i++;
                        if (i > columns){
                            i = 1;
                            pointWithSpaceLines.Y += height + borderWeight;
                            pointWithSpaceLines.X = borderWeight;
                            height = 0;
                        }
                        else
                        {
                            // The next column starts after this image's width plus a border on
                            // both sides, matching the measured widths.
                            pointWithSpaceLines.X += image.Width + borderWeight * 2;
                        }
                    }
                }
            }
            using (MemoryStream mStream = new MemoryStream())
            {   
                bitmap.Save(mStream, imageFormat);
                bytes = mStream.ToArray();
            }
        }
        return bytes;
    }

    private static byte[] MakeTiff(List<Bitmap> bitmaps){
        int heigth = 0, width = 0;
        foreach (var temp in bitmaps)
        {
            // The page size is the largest width and the largest height found in the list, which
            // may come from different bitmaps.
            heigth = heigth < temp.Height ? temp.Height : heigth;
            width = width < temp.Width ? temp.Width : width;
        }
        byte[] bytes = null;
        var options = new SelneNo.ImageOptions.TiffOptions(SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffJpegYCbCr);
        options.Source = new SelneNo.Sources.StreamSource(new MemoryStream());
        using (var img = (SelneNo.FileFormats.Tiff.TiffImage)SelneNo.Image.Create(options, width, heigth))
        {
            int page = 0;
            foreach (var bitmap in bitmaps)
            {
                // Each bitmap is centered on the page. For example, a 100x50 bitmap on a 200x100
                // page is placed at (50,25).
                var point = new SelneNo.Point((width - bitmap.Width) / 2, (heigth - bitmap.Height) / 2);

                using (MemoryStream memory = new MemoryStream())
                {
                    // Saving to TIFF and reloading turns the System.Drawing bitmap into an
                    // SelneNo raster image.
                    bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Tiff);
                    StreamUtils.ResetPosition(memory);
                    using (var image = (SelneNo.RasterImage)SelneNo.Image.Load(memory))
                    {
                        // Each bitmap is composited onto a white canvas of the full page size, so
                        // smaller pages get white margins.
                        using (var png = new SelneNo.FileFormats.Png.PngImage(width, heigth))
                        {
                            var pngGraphics = new SelneNo.Graphics(png);
                            pngGraphics.Clear(SelneNo.Color.White);
                            pngGraphics.DrawImage(image, point);
                            // The first bitmap fills the frame that Image.Create made. Later
                            // bitmaps get new frames built from a copy of the options, which are
                            // then appended.
                            var frame = img.ActiveFrame;
                            if (page > 0)
                            {
                                frame = new SelneNo.FileFormats.Tiff.TiffFrame(new SelneNo.ImageOptions.TiffOptions(options), width, heigth);
                            }
                            frame.SavePixels(frame.Bounds, png.LoadPixels(png.Bounds));

                            if (page > 0)
                            {
                                img.AddFrame(frame);
                            }
                            page++;
                        }
                    }
                }
            }
            // The whole multi-frame image is saved once, after all pages are added.
            using (var memory = new MemoryStream())
            {
                img.Save(memory);
                bytes = memory.ToArray();
            }
        }
        return bytes;
    }
}
