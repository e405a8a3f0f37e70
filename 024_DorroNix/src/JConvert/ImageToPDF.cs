/*
 * Builds a PDF with one page per image file, in input order. For each image it reads the pixel
 * width and height with System.Drawing, picks the page size (those dimensions or an A-series
 * size), optionally turns it sideways, applies a uniform margin and scales the image to fit inside
 * it. The document is then optionally optimized and saved; the progress callback gets the count of
 * pages done, and a stop request returns Abort without saving.
 */
using DraneZo;
using DraneZo.Optimization;
using DorroNix.App;
using DorroNix.Entity;
using System;
using System.Drawing;
using System.IO;
namespace DorroNix.JConvert
{
    public class ImageToPDF : ConvertBase
    {
        public ImageToPDF(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr) { }

        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        { 
            var input = (ImageToPDFTaskInput)iInput;
            errorInfo = string.Empty ;
            // This runs before the try, so an unusable destination path throws out of Process
            // instead of becoming Fail.
            Directory.CreateDirectory(Path.GetDirectoryName(input.DestPath));
            var result = MethodResult.Success;
            try
            {
                using (DraneZo.Document doc = new DraneZo.Document())
                {
                    int page = 1;
                    foreach (var file in input.SourceFile)
                    {
                        DraneZo.Image image = new DraneZo.Image();
                        image.File = file;
                        var pdfpage = doc.Pages.Add();
                        pdfpage.Paragraphs.Add(image);              
                        // The file is opened a second time, with System.Drawing, only to read its
                        // width and height.
                        PageSize orginPageSize = GetImageOrginPageSize(file);
                        PageSize pageSize = GetPageSize(input.PageSize, orginPageSize);
                        // With PageSize 0 the page already has the image's own shape, so
                        // PageDirection is ignored; only A-series pages are swapped and get the
                        // centering alignment.
                        if (input.PageSize > 0 && input.PageDirection == 1)
                        {
                            pageSize = new PageSize(pageSize.Height, pageSize.Width);
                            image.VerticalAlignment = VerticalAlignment.Center;
                            image.HorizontalAlignment = HorizontalAlignment.Center;
                        }
                        var margin = GetMmargin(input.PageMargin);
                        pdfpage.SetPageSize(pageSize.Width, pageSize.Height);
                        pdfpage.PageInfo.Margin.Top = margin;
                        pdfpage.PageInfo.Margin.Left = margin;
                        pdfpage.PageInfo.Margin.Right = margin;
                        pdfpage.PageInfo.Margin.Bottom = margin;
                        // Scaling uses the page size after any swap, so a sideways A4 page fits
                        // the image against its landscape shape.
                        PageSize fixedImagePageSize = FixedImgPageSize(pageSize.Width, pageSize.Height, orginPageSize.Width, orginPageSize.Height, margin);
                        image.FixWidth = fixedImagePageSize.Width;
                        image.FixHeight = fixedImagePageSize.Height;
                        // Example: page height 842, margin 30 and image height 267.5 give 421 − 30
                        // − 133.75 = 257.25 above the image.
                        image.Margin.Top = (pageSize.Height / 2 - margin - image.FixHeight / 2);
                        if (image.Margin.Top < 0)
                        {
                            image.Margin.Top = 0;
                        }
                        // Reports 1, 2, 3, and so on: a page count, not a percentage.
                        if (!SetProgress(page++))
                        {
                            // Leaving the using block disposes the unsaved document.
                            return MethodResult.Abort;
                        }
                    }
                    // Image recompression stays off here, so only the Quality value and the
                    // resource clean-up options take effect.
                    if (input.Compress > 0)
                    {
                        Compress(doc, false, input.Quality);
                    }
                    doc.Save(input.DestPath);
                    doc.FreeMemory();
                    doc.Dispose();        
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return result;
        }

        /// <summary>
        /// When the image is, for its width, at least as tall as the usable page, it fills the usable
        /// height; otherwise it fills the usable width. Example: page 595x842, margin 30, image
        /// 1000x500 gives width 535 and height 267.5.
        /// </summary>
        private static PageSize FixedImgPageSize(double pageWidth, double pageHeight, double imgWdith, double imgHeight, double margin)
        { 
            double w = 0, h = 0;
            if(imgHeight / imgWdith >= (pageHeight - margin * 2) / (pageWidth - margin * 2))
            {
                 h = pageHeight - (margin*2);
                w = (imgWdith / imgHeight) * h;
            }
            else
            {
                w = pageWidth - (margin * 2);
                h = (imgHeight / imgWdith) * w;
            }
            return new PageSize((float)w, (float)h);
        }
        
        /// <summary>
        /// The using block disposes the bitmap so the image file is released before the PDF is
        /// saved.
        /// </summary>
        private static PageSize GetImageOrginPageSize(string file)
        {
            using (System.Drawing.Image img = System.Drawing.Image.FromFile(file))
            {
                return new PageSize(img.Width, img.Height);
            }
        }
        /// <summary>
        /// Codes 1 to 6 select A1 to A6; 0 and any unknown code keep the image's own size.
        /// </summary>
        private static PageSize GetPageSize(int pageSizeType, PageSize orginPageSize)
        {
            switch (pageSizeType)
            {
                case 1:
                    return PageSize.A1;
                case 2:
                    return PageSize.A2;
                case 3:
                    return PageSize.A3;
                case 4:
                    return PageSize.A4;
                case 5:
                    return PageSize.A5;
                case 6:
                    return PageSize.A6;
                default:
                    return orginPageSize;
            }
        }
        /// <summary>
        /// The same value is used for all four page margins and in the image fitting.
        /// </summary>
        private static double GetMmargin(int marginType)
        {
            switch(marginType)
            {
                case 1:
                    return 30;
                case 2:
                    return 60;
            }
            return 0;
        }

        /// <summary>
        /// Same optimization set as PDFCompress; compressImage decides whether images are
        /// recompressed at imageQuality.
        /// </summary>
        private static void Compress(DraneZo.Document doc, bool compressImage, int imageQuality)
        {
            OptimizationOptions optimizationOptions = new OptimizationOptions();
            optimizationOptions.ImageCompressionOptions.CompressImages = compressImage;
            optimizationOptions.ImageCompressionOptions.ImageQuality = imageQuality;
            optimizationOptions.RemoveUnusedObjects = true;
            optimizationOptions.RemoveUnusedStreams = true;
            optimizationOptions.LinkDuplcateStreams = true;
            optimizationOptions.AllowReusePageContent = true;
            optimizationOptions.ImageCompressionOptions.Version = ImageCompressionVersion.New;
            doc.OptimizeResources(optimizationOptions);
        }
    }
}
