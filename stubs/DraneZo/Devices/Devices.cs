// Stand-in for the DraneZo PDF library's image devices: pages rendered by poppler-utils (pdftocairo), other formats written with System.Drawing.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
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
        /// Pages fromPage to toPage (1-based) as one TIFF, a frame a page (uncompressed RGB: libgdiplus cannot add
        /// frames to a TIFF).
        /// </summary>
        public void Process(DraneZo.Document document, int fromPage, int toPage, Stream output)
        {
            List<Bitmap> pages = new List<Bitmap>();
            try
            {
                for (int n = fromPage; n <= toPage; n++)
                {
                    using (MemoryStream png = Render(document.Pages[n], _resolution))
                    using (Bitmap rendered = new Bitmap(png))
                        pages.Add(rendered.Clone(new System.Drawing.Rectangle(0, 0, rendered.Width, rendered.Height), PixelFormat.Format24bppRgb));
                }
                WriteTiff(pages, output);
            }
            finally
            {
                foreach (Bitmap page in pages)
                    page.Dispose();
            }
        }

        private static void WriteTiff(List<Bitmap> pages, Stream output)
        {
            BinaryWriter w = new BinaryWriter(output);
            long start = output.Position;
            w.Write((byte)'I');
            w.Write((byte)'I');
            w.Write((ushort)42);
            long next = output.Position;
            w.Write(0u);
            foreach (Bitmap page in pages)
            {
                int width = page.Width, height = page.Height;
                long pixels = output.Position;
                BitmapData data = page.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                byte[] row = new byte[data.Stride];
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, data.Stride);
                    for (int x = 0; x < width; x++)
                    {
                        w.Write(row[x * 3 + 2]);
                        w.Write(row[x * 3 + 1]);
                        w.Write(row[x * 3]);
                    }
                }
                page.UnlockBits(data);
                long bits = output.Position;
                w.Write((ushort)8);
                w.Write((ushort)8);
                w.Write((ushort)8);
                long ifd = output.Position;
                output.Position = next;
                w.Write((uint)(ifd - start));
                output.Position = ifd;
                ushort[][] tags =
                {
                    new ushort[] { 256, 4 }, new ushort[] { 257, 4 }, new ushort[] { 258, 3 }, new ushort[] { 259, 3 },
                    new ushort[] { 262, 3 }, new ushort[] { 273, 4 }, new ushort[] { 277, 3 }, new ushort[] { 278, 4 },
                    new ushort[] { 279, 4 }
                };
                uint[] values = { (uint)width, (uint)height, (uint)(bits - start), 1, 2, (uint)(pixels - start), 3, (uint)height, (uint)(width * height * 3) };
                w.Write((ushort)tags.Length);
                for (int i = 0; i < tags.Length; i++)
                {
                    w.Write(tags[i][0]);
                    w.Write(tags[i][1]);
                    w.Write(tags[i][0] == 258 ? 3u : 1u);
                    if (tags[i][1] == 3 && tags[i][0] != 258)
                    {
                        w.Write((ushort)values[i]);
                        w.Write((ushort)0);
                    }
                    else
                        w.Write(values[i]);
                }
                next = output.Position;
                w.Write(0u);
            }
            w.Flush();
        }
    }
}
