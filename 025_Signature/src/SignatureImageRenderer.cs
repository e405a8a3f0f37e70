/*
 * Re-encodes a signature picture as PNG at the width and height carried by the sign options. When
 * the size differs, it scales the picture with high-quality GDI+ settings; otherwise it saves the
 * picture at its own size.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using GalnoRas.Signature.Handler;
using GalnoRas.Signature.Options;

internal sealed class SignatureImageRenderer : ImageEffectBase
{
    public SignatureImageRenderer()
    {
    }

    public Stream ResizeToPng(SignOptions so, Stream streamPic)
    {
        int newHeight = 0;
        int newWidth = 0;

        // Image options are checked first, then text options; any other option type leaves the
        // target size at 0 by 0.
        SignImageOptions stampImageOptions = so as SignImageOptions;
        if (stampImageOptions != null)
        {
            newHeight = stampImageOptions.Height;
            newWidth = stampImageOptions.Width;
        }
        else
        {
            SignTextOptions stampTextOptions = so as SignTextOptions;
            if (stampTextOptions != null)
            {
                newHeight = stampTextOptions.Height;
                newWidth = stampTextOptions.Width;
            }
        }
        // The caller owns the returned stream. Saving leaves its position at the end, so it must
        // be rewound before reading.
        Stream streamResult = new MemoryStream();
        using (Image img = Image.FromStream(streamPic))
        {
            if (img.Height != newHeight || img.Width != newWidth)
            {
                using (Bitmap bitmap = new Bitmap(newWidth, newHeight))
                {
                    bitmap.SetResolution(img.HorizontalResolution, img.VerticalResolution);

                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        // SourceCopy replaces pixels, alpha included, instead of blending them
                        // onto the empty bitmap. The flipped tile wrap mode keeps edge pixels from
                        // mixing with empty space at the borders, so a 200 by 100 picture shrunk
                        // to 100 by 50 keeps clean edges.
                        g.CompositingMode = CompositingMode.SourceCopy;
                        g.CompositingQuality = CompositingQuality.HighQuality;
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.SmoothingMode = SmoothingMode.HighQuality;
                        g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        using (ImageAttributes wrapMode = new ImageAttributes())
                        {
                            wrapMode.SetWrapMode(WrapMode.TileFlipXY);
                            g.DrawImage(img, new Rectangle(0, 0, newWidth, newHeight), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, wrapMode);
                        }
                    }

                    bitmap.Save(streamResult, ImageFormat.Png);
                }
            }
            else
            {
                img.Save(streamResult, ImageFormat.Png);
            }

        }

        return streamResult;
    }
}
