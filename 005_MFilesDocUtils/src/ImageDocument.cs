using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using DraneZo;
using DraneZo.Facades;
using MFilesAPI;

namespace MFiles.DocUtils
{
    public class ImageDocument : MFDocument
    {
        public DraneZo.Document _pdf;
        private List<String> _tmpPaths = new List<String>();

        //Mappings from file extension to actual image formats.
        //note that the allowed file types/shell file formats are defined by doc types somewhere.
        private Dictionary<String, ImageFormat> _imageFormats = new Dictionary<String, ImageFormat>
        {
            {"jpg", ImageFormat.Jpeg},
            {"jpeg", ImageFormat.Jpeg},
            {"tif", ImageFormat.Tiff},
            {"tiff", ImageFormat.Tiff},
            {"bmp", ImageFormat.Bmp},
            {"gif", ImageFormat.Gif},
            {"png", ImageFormat.Png}
        };

        public ImageDocument()
        {
        }

        public override bool Open()
        {
            try
            {
                // Create a new PDF document.
                this._pdf = new DraneZo.Document();
                DraneZo.Page page = this._pdf.Pages.Add();
                // Margins are zero so the image fills a page sized exactly to it.
                page.PageInfo.Margin.Bottom = 0;
                page.PageInfo.Margin.Top = 0;
                page.PageInfo.Margin.Left = 0;
                page.PageInfo.Margin.Right = 0;

                // The temp name comes from the vault file name with a unique prefix, so two conversions
                // of the same file at once use different paths.
                String imageFilePath = Path.GetTempPath() + Guid.NewGuid().ToString("N") + "_" + File.GetNameForFileSystem();

                // The temp file is tracked so Close deletes it; it must outlive Open because
                // the PDF image refers to it by path.
                this._tmpPaths.Add(imageFilePath);
                // The format is looked up before decoding, so an unsupported extension fails
                // without reading the stream.
                ImageFormat imageFormat = this.GetImageFormat(this.File.Extension);

                //Get the PDF image object from the temp file.
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(this.DownloadStream))
                {
                    //aspose doesnt handle TIFF-files, they need to be saved on the disk beforehand
                    if (imageFormat == ImageFormat.Tiff)
                    {
                        // Image.FromStream has read the stream, so it is rewound to copy the
                        // original TIFF bytes unchanged.
                        DownloadStream.Seek(0, SeekOrigin.Begin);
                        using (FileStream fs = System.IO.File.Create(imageFilePath))
                        {
                            DownloadStream.CopyTo(fs);
                        }
                    }
                    else if (imageFormat == ImageFormat.Gif)
                    {
                        // Only the first frame dimension is checked; more than one frame in it
                        // means an animated GIF.
                        FrameDimension dimension = new FrameDimension(image.FrameDimensionsList[0]);
                        if (image.GetFrameCount(dimension) > 1) 
                        {
                            //converting an animated GIF into PDF would require us to embed multiple images
                            //and animate them. This is too complicated for the core implementation
                            throw new NotSupportedException("Converting animated GIFs is not supported.");
                        }
                        else
                        {
                            image.Save(imageFilePath);
                        }
                    }
                    else //jpg, png, bmp
                    {
                        image.Save(imageFilePath);
                    }

                    // Aspose suggests that we use ConvertUtil to convert from pixels to points, so that's why we use this
                    // rather than image.Width and image.Height etc. Required to keep in PDF/A-1:b compliance
                    page.PageInfo.Height = ZenbeMex.ConvertUtil.PixelToPoint(image.Height, image.VerticalResolution);
                    // Page size follows the image's own DPI; 300 pixels at 150 DPI gives 144
                    // points.
                    page.PageInfo.Width = ZenbeMex.ConvertUtil.PixelToPoint(image.Width, image.HorizontalResolution);
                }

                DraneZo.Image img = new DraneZo.Image();
                page.Paragraphs.Add(img);
                // The image is read from the file path at save time, so the temp file must exist
                // until SaveToFile runs.
                img.File = imageFilePath;

                this._open = true;
            }
            catch (Exception e)
            {
                handleException(e);
                return false;
            }
            return true;
        }


        [ComVisible(false)]
        public override void UpdateProperties(PropertyValues properties)
        {
        }

        public override bool SaveToFile(string path)
        {
            try
            {
                MemoryStream stream = new MemoryStream();
                this._pdf.Save(stream);

                // Stamps and signature are applied to the rendered PDF before it is written to the
                // path.
                this.postProcessPDF(stream, path);

                stream.Close();
                this.Close();

                return true;
            }
            catch (Exception e)
            {
                this.Close();
                this.handleException(e);
                return false;
            }
        }

        public override void Close()
        {
            base.Close();

            // The download stream is closed here because Open leaves it open for the temp copy and
            // decoding.
            if (this.DownloadStream != null)
            {
                this.DownloadStream.Close();
            }

            foreach (String path in this._tmpPaths)
            {
                try
                {
                    System.IO.File.Delete(path);
                }
                catch (Exception)
                {
                    // A temp file that cannot be deleted is skipped so the others are still
                    // removed.
                    continue;
                }
            }
        }

        /// <summary>
        /// Gets the .NET-image format for file extension from our
        /// internal mapping dictionary.
        /// </summary>
        /// <param name="ext">File extension (lower case).</param>
        /// <returns>Returns a ImageFormat that matches the file extension.</returns>
        private ImageFormat GetImageFormat(String ext)
        {
            String lower = ext.ToLower();
            // Keys are lower case, so the extension is lowered before lookup; an unknown extension
            // throws.
            if(this._imageFormats.ContainsKey(lower))
            {
                return this._imageFormats[lower];
            }
            throw new Exception(String.Format("Invalid image file type {0} for conversion.", ext));
        }
    }
}
