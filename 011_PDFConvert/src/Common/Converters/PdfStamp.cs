using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DorroNix.Entity;
using PDFConvert.Common.Enums;
using PDFConvert.Common.Helper;
using PDFConvert.Common.Models;

namespace PDFConvert.Common.Converters
{
    /// <summary>
    /// Puts a text or image watermark on the chosen pages (file_watermark.pdf): the text or image is
    /// zoomed, flipped and turned as set, and the engine stamps it at Location with Transparency as
    /// its opacity.
    /// </summary>
    public class PdfStamp : AbstractConvert
    {
        /// <summary>
        /// Text size in points at zoom 1.
        /// </summary>
        private const float TextSize = 48;

        /// <summary>
        /// Distance of a corner stamp from the page edges, in points.
        /// </summary>
        private const double Margin = 20;

        public WatermarkSettingsFlip Flip { get; set; }
        public WatermarkSettingsLocation Location { get; set; }
        public float Zoom { get; set; } = 1;
        public float Transparency { get; set; } = 1;
        public float RotateAngle { get; set; }
        public string TextStampValue { get; set; }
        public Bitmap ImageStampValue { get; set; }

        /// <summary>
        /// Stops a running page rendering (GetAllImageAsync).
        /// </summary>
        public CancellationTokenSource GetAllImageAsyncTaskCancel { get; set; } = new CancellationTokenSource();

        /// <summary>
        /// Stops a running stamping.
        /// </summary>
        public bool AddStampCancel { get; set; }

        protected override string ConvertItem(ItemInfomation item, string work)
        {
            AddStampWithItemInfomation(item);
            return item.FileConvertPath;
        }

        /// <summary>
        /// Stamps the item's chosen pages into file_watermark.pdf in its output folder, which becomes
        /// item.FileConvertPath.
        /// </summary>
        public void AddStampWithItemInfomation(ItemInfomation item)
        {
            string dest = OutputFile(item, "_watermark", ".pdf");
            Stamp(item.SourceFilePath, item.Password, item.Pagelist, dest, item);
            Finish(dest, item.RotateAngle, item);
            item.FileConvertPath = dest;
        }

        /// <summary>
        /// Renders the item's chosen pages (from the first to the last) as images into the folder and
        /// gives the first one's path. The engine renders JPEG at its own quality.
        /// </summary>
        public Task<string> GetAllImageAsync(ItemInfomation item, string path, PicFormat format, int quality)
        {
            return Task.Factory.StartNew(() =>
            {
                Directory.CreateDirectory(path);
                string name = Path.GetFileNameWithoutExtension(item.SourceFilePath);
                string ext = format == PicFormat.JPEG ? ".jpg" : ".png";
                EngineHelper.Convert(format == PicFormat.JPEG ? "PDF2Jpg" : "PDF2Png", new PDFToImageTaskInput
                {
                    SourceFile = item.SourceFilePath,
                    Password = item.Password,
                    DestPath = Path.Combine(path, name + ext),
                    StartPage = item.Pagelist.Min(),
                    EndPage = item.Pagelist.Max()
                }, item, () => GetAllImageAsyncTaskCancel.IsCancellationRequested);
                return Path.Combine(path, name + "_" + item.Pagelist.Min() + ext);
            }, GetAllImageAsyncTaskCancel.Token);
        }

        /// <summary>
        /// Stamps the pages (all when null) of source into dest.
        /// </summary>
        internal void Stamp(string source, string password, List<int> pages, string dest, ItemInfomation item)
        {
            string image = dest + ".stamp.png";
            try
            {
                double pageWidth, pageHeight;
                using (DraneZo.Document doc = new DraneZo.Document(source, password))
                {
                    pageWidth = doc.Pages[1].Width;
                    pageHeight = doc.Pages[1].Height;
                    pages = pages ?? Enumerable.Range(1, doc.Pages.Count).ToList();
                }
                int width, height;
                using (Bitmap stamp = CreateStampImage())
                {
                    stamp.Save(image, ImageFormat.Png);
                    width = stamp.Width;
                    height = stamp.Height;
                }
                EngineHelper.Check(EngineHelper.Engine.PDFAddWatermark(new PDFAddWatermarkTaskInput
                {
                    SourcePath = source,
                    Password = password,
                    DestPath = dest,
                    Pages = pages.ToArray(),
                    WaterMarkPath = image,
                    Opacity = Transparency,
                    WaterPos = new List<PDFWaterPos> { GetPosition(pageWidth, pageHeight, width, height) }
                }.ToString(), EngineHelper.Progress(item, () => AddStampCancel), out string errorInfo), errorInfo);
            }
            finally
            {
                File.Delete(image);
            }
        }

        /// <summary>
        /// Where the stamp's lower left corner goes, from the page's left and bottom edges.
        /// </summary>
        private PDFWaterPos GetPosition(double pageWidth, double pageHeight, double width, double height)
        {
            double left = Margin, right = pageWidth - width - Margin, bottom = Margin, top = pageHeight - height - Margin;
            switch (Location)
            {
                case WatermarkSettingsLocation.LeftTop:
                    return new PDFWaterPos { X = (int)left, Y = (int)top };
                case WatermarkSettingsLocation.RightTop:
                    return new PDFWaterPos { X = (int)right, Y = (int)top };
                case WatermarkSettingsLocation.LeftBottom:
                    return new PDFWaterPos { X = (int)left, Y = (int)bottom };
                case WatermarkSettingsLocation.RightBottom:
                    return new PDFWaterPos { X = (int)right, Y = (int)bottom };
                default:
                    return new PDFWaterPos { X = (int)((pageWidth - width) / 2), Y = (int)((pageHeight - height) / 2) };
            }
        }

        /// <summary>
        /// The image (or the text drawn in grey) zoomed, flipped and then turned clockwise by
        /// RotateAngle on a transparent ground.
        /// </summary>
        private Bitmap CreateStampImage()
        {
            if (ImageStampValue == null && string.IsNullOrEmpty(TextStampValue))
                throw new InvalidOperationException("请输入水印文字或选择水印图片");
            using (Bitmap source = ImageStampValue != null ? new Bitmap(ImageStampValue) : DrawText(TextStampValue))
            using (Bitmap zoomed = new Bitmap(source, Math.Max(1, (int)(source.Width * Zoom)), Math.Max(1, (int)(source.Height * Zoom))))
            {
                if (Flip == WatermarkSettingsFlip.Horizontal)
                    zoomed.RotateFlip(RotateFlipType.RotateNoneFlipX);
                else if (Flip == WatermarkSettingsFlip.Vertical)
                    zoomed.RotateFlip(RotateFlipType.RotateNoneFlipY);
                double radians = RotateAngle * Math.PI / 180;
                double cos = Math.Abs(Math.Cos(radians)), sin = Math.Abs(Math.Sin(radians));
                Bitmap turned = new Bitmap(Math.Max(1, (int)Math.Ceiling(zoomed.Width * cos + zoomed.Height * sin)),
                    Math.Max(1, (int)Math.Ceiling(zoomed.Width * sin + zoomed.Height * cos)));
                using (Graphics g = Graphics.FromImage(turned))
                {
                    g.Clear(Color.Transparent);
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.TranslateTransform(turned.Width / 2f, turned.Height / 2f);
                    g.RotateTransform(RotateAngle);
                    g.DrawImage(zoomed, -zoomed.Width / 2f, -zoomed.Height / 2f, zoomed.Width, zoomed.Height);
                }
                return turned;
            }
        }

        private static Bitmap DrawText(string text)
        {
            using (Font font = new Font(FontFamily.GenericSansSerif, TextSize, GraphicsUnit.Pixel))
            {
                SizeF size;
                using (Bitmap measure = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(measure))
                    size = g.MeasureString(text, font);
                Bitmap bitmap = new Bitmap(Math.Max(1, (int)Math.Ceiling(size.Width)), Math.Max(1, (int)Math.Ceiling(size.Height)));
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.Transparent);
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    g.DrawString(text, font, Brushes.Gray, 0, 0);
                }
                return bitmap;
            }
        }
    }
}
