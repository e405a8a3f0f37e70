using System.Drawing; 
using System.Drawing.Drawing2D; 
using System.IO; 

[Metadata("Manual porting by design.")] 
internal static class ImageDownscaler 
{ 
    ///<summary>Resize the image to the specified width and height.</summary> 
    ///<param name="image">The image to resize.</param> 
    ///<param name="size">Page size.</param> 
    ///<param name="crop">Not used.</param> 
    public static byte[] DownscaleBytes(byte[] image, SizeF size, bool crop) 
    { 
        using (var stream = new MemoryStream(image)) 
        { 
            return DownscaleStream(stream, size, crop, null); 
        } 
    } 
     
    /// <summary> 
    /// Get image as PNG byte array for set page size 
    /// </summary> 
    /// <param name="stream">The stream with image data.</param> 
    /// <param name="size">Page size.</param> 
    /// <param name="crop">Not used.</param> 
    /// <param name="provider">Not used.</param> 
    /// <returns> 
    /// The PNG image bytes. 
    /// </returns> 
    public static byte[] DownscaleStream(Stream stream, SizeF size, bool crop, IFontProvider provider) 
    { 
        const int requestedDpi = 300; 
        int dpi = requestedDpi; // Dots Per Inch (Pixels Per inch) 
        using (Image sourceImage = Image.FromStream(stream)) 
        { 
            float dpiItemHeight, dpiItemWidth; 
            int newImageWidth; 
            int newImageHeight; 
     
            bool toDpiCorrected; 
     
            // Scale factor = dpi / page size. Example: 1000 px wide, width 500, 300 dpi → 0.6 →
            // 600 px. The dpi halves (300, 150, 75, 37 by integer division) until the helper
            // accepts the size.
            do 
            { 
                dpiItemHeight = dpi / size.Height; // calculate pixels per inch for height 
                dpiItemWidth = dpi / size.Width; // calculate pixels per inch for width 
     
                newImageWidth = (int)(sourceImage.Size.Width * dpiItemWidth); // calculate new image size in pixels 
                newImageHeight = (int)(sourceImage.Size.Height * dpiItemHeight); 
     
                toDpiCorrected = ImageDecoder.IsOutOfMemoryIllegalImageSize(newImageWidth, newImageHeight); 
     
                if (toDpiCorrected) 
                { 
                    dpi /= 2; 
                } 
            } while (toDpiCorrected); 
     
            using (var newImage = new Bitmap(newImageWidth, newImageHeight)) 
            { 
                // Records the dpi actually used, which may be lower than the requested 300.
                newImage.SetResolution(dpi, dpi); 
     
                using (Graphics graphics = CreateGraphics(newImage)) 
                { 
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic; 
                    graphics.DrawImage(sourceImage, 0, 0, newImageWidth, newImageHeight); 
                } 
     
                using (var targetStream = new MemoryStream()) 
                { 
                    newImage.Save(targetStream, System.Drawing.Imaging.ImageFormat.Png); 
     
                    return StreamUtils.ReadAllBytes(targetStream); 
                } 
            } 
        } 
    } 
     
    /// <summary> 
    /// Creates a <see cref="Graphics"/>. 
    /// </summary> 
    /// <param name="image">The image.</param> 
    /// <returns> 
    /// The <see cref="Graphics"/>. 
    /// </returns> 
    public static Graphics CreateGraphics(this Image image) 
    { 
        Graphics graphics = Graphics.FromImage(image); 
        return graphics; 
    } 
} 
