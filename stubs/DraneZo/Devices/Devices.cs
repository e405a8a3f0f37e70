// Stand-in for the DraneZo PDF library's image devices: pages rendered by poppler-utils (pdftocairo), other formats written with System.Drawing.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using StandIns;

namespace DraneZo.Devices
{
    public class Resolution
    {
        public Resolution(int value)
        {
            X = value;
            Y = value;
        }

        public int X { get; set; }

        public int Y { get; set; }
    }

    public abstract class Device
    {
        public RenderingOptions RenderingOptions { get; set; }
    }

    /// <summary>
    /// Renders one page into the stream in the device's image format.
    /// </summary>
    public abstract class ImageDevice : Device
    {
        private readonly Resolution _resolution;
        private readonly ImageFormat _format;

        protected ImageDevice(Resolution resolution, ImageFormat format)
        {
            _resolution = resolution;
            _format = format;
        }

        public virtual void Process(DraneZo.Page page, Stream output)
        {
            using (MemoryStream png = Render(page, _resolution))
            {
                if (_format.Equals(ImageFormat.Png))
                    png.CopyTo(output);
                else
                {
                    using (Bitmap bitmap = new Bitmap(png))
                        bitmap.Save(output, _format);
                }
            }
        }

        internal static MemoryStream Render(DraneZo.Page page, Resolution resolution)
        {
            MemoryStream png = new MemoryStream();
            OfficeTools.PdfPageToImage(page.Owner.SnapshotFile(), page.Number - 1, false, resolution.X, 0, false, png);
            png.Position = 0;
            return png;
        }
    }

    public class JpegDevice : ImageDevice
    {
        public JpegDevice(Resolution resolution)
            : base(resolution, ImageFormat.Jpeg)
        {
        }
    }

    public class PngDevice : ImageDevice
    {
        public PngDevice(Resolution resolution)
            : base(resolution, ImageFormat.Png)
        {
        }
    }

    public class BmpDevice : ImageDevice
    {
        public BmpDevice(Resolution resolution)
            : base(resolution, ImageFormat.Bmp)
        {
        }
    }

    public class GifDevice : ImageDevice
    {
        public GifDevice(Resolution resolution)
            : base(resolution, ImageFormat.Gif)
        {
        }
    }

    public class TiffDevice : ImageDevice
    {
        private readonly Resolution _resolution;

        public TiffDevice(Resolution resolution)
            : base(resolution, ImageFormat.Tiff)
        {
            _resolution = resolution;
        }

        /// <summary>
        /// Pages fromPage to toPage (1-based) as one TIFF, a frame a page.
        /// </summary>
        public void Process(DraneZo.Document document, int fromPage, int toPage, Stream output)
        {
            Bitmap first = null;
            try
            {
                ImageCodecInfo codec = null;
                foreach (ImageCodecInfo c in ImageCodecInfo.GetImageEncoders())
                {
                    if (c.FormatID == ImageFormat.Tiff.Guid)
                        codec = c;
                }
                for (int n = fromPage; n <= toPage; n++)
                {
                    Bitmap bitmap;
                    using (MemoryStream png = Render(document.Pages[n], _resolution))
                    using (Bitmap rendered = new Bitmap(png))
                        bitmap = new Bitmap(rendered);
                    if (first == null)
                    {
                        first = bitmap;
                        if (fromPage == toPage)
                        {
                            first.Save(output, ImageFormat.Tiff);
                            return;
                        }
                        EncoderParameters start = new EncoderParameters(1);
                        start.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
                        first.Save(output, codec, start);
                    }
                    else
                    {
                        EncoderParameters next = new EncoderParameters(1);
                        next.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                        first.SaveAdd(bitmap, next);
                        bitmap.Dispose();
                    }
                }
                if (first != null)
                {
                    EncoderParameters flush = new EncoderParameters(1);
                    flush.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);
                    first.SaveAdd(flush);
                }
            }
            finally
            {
                if (first != null)
                    first.Dispose();
            }
        }
    }
}
