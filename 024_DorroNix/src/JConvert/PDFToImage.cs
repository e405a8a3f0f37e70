/*
 * Renders a page range of a PDF to images at resolution 72, either one file per page inside the
 * DestPath folder or, with Merge set, one tall image at DestPath. The output extension comes from
 * the command name. After each page file, progress reports that page's number, and a stop request
 * ends the loop with Fail, keeping files already written. Exceptions are logged and become Fail.
 */
using DraneZo;
using DorroNix.App;
using DorroNix.Entity;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;

namespace DorroNix.JConvert
{
    public class PDFToImage : ConvertBase
    {
        public PDFToImage(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr) { }

        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            var input = (PDFToImageTaskInput)iInput;
            // Example: PDF_TO_JPG gives "jpg" and PDF_TO_TIF gives "tif"; the command names need
            // this prefix for the extension to come out right.
            string ext = cmd.ToString().Replace("PDF_TO_", "").ToLower();
            errorInfo = string.Empty;
            var result = MethodResult.Success;
            try
            {
                using (Document doc = new Document(input.SourceFile, input.Password))
                {
                    DraneZo.Devices.Resolution resolution = new DraneZo.Devices.Resolution(72);
                    // StartPage below 1 becomes 1 and EndPage past the last page becomes the last
                    // page; both changes are written back into the caller's input object.
                    if (input.StartPage < 1) input.StartPage = 1;
                    if (input.EndPage > doc.Pages.Count) input.EndPage = doc.Pages.Count;
                    // Merge works only with PDF_TO_JPG; any other command returns NotSupport
                    // without writing anything.
                    if (input.Merge)
                    {
                        if (cmd == JCmdType.PDF_TO_JPG)
                        {
                            // URectify runs on a thread-pool thread, and Wait blocks here until it
                            // signals, so the splice never starts before it ends. Its errors are
                            // logged and do not stop the conversion.
                            var countDown = new CountdownEvent(1);
                            ThreadPool.QueueUserWorkItem(p =>
                            {
                                try
                                {
                                    // Only an existing DestPath is processed; URectify writes its
                                    // result to a separate file and leaves DestPath unchanged.
                                    if (File.Exists(input.DestPath))
                                        URectify(input.DestPath);
                                }
                                catch (Exception rex)
                                {
                                    JLog.WriteLog(rex.ToString());
                                }
                                finally
                                {
                                    countDown.Signal();
                                }
                            });
                            countDown.Wait();
                            // The answers to these two reports are ignored, so a stop request here
                            // does not prevent the splice.
                            SetProgress(15);
                            // Splice as written returns true or throws, so its failures reach the
                            // outer catch as exceptions.
                            if (!Splice(doc, input.StartPage, input.EndPage, input.DestPath))
                            {
                                result = MethodResult.Fail;
                            }
                            SetProgress(30);
                        }
                        else
                        {
                            result = MethodResult.NotSupport;
                        }
                    }
                    else 
                    {
                        switch (cmd)
                        {
                            case JCmdType.PDF_TO_JPG:
                                {
                                    // One device is created and reused for every page in the
                                    // range.
                                    DraneZo.Devices.JpegDevice jpgDevice = new DraneZo.Devices.JpegDevice(resolution);                                   
                                    // An EndPage below StartPage, including a missing EndPage of
                                    // 0, skips the loop and writes nothing.
                                    for (int i = input.StartPage; i <= input.EndPage; i++)
                                    {
                                        // Example: source report.pdf, page 3 and PDF_TO_JPG give
                                        // DestPath/report_3.jpg; DestPath must already be a
                                        // folder, and FileMode.Create replaces an older file with
                                        // the same name.
                                        string path = Path.Combine(input.DestPath, string.Format("{0}_{1}.{2}", Path.GetFileNameWithoutExtension(input.SourceFile), i, ext));
                                        using (FileStream stream = new FileStream(path, FileMode.Create))
                                        {
                                            jpgDevice.Process(doc.Pages[i], stream);
                                            stream.Close();
                                        }
                                        if (!SetProgress(i))
                                        {
                                            result = MethodResult.Fail;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            case JCmdType.PDF_TO_PNG:
                                {
                                    DraneZo.Devices.PngDevice pngDevice = new DraneZo.Devices.PngDevice(resolution);
                                    for (int i = input.StartPage; i <= input.EndPage; i++)
                                    {
                                        string path = Path.Combine(input.DestPath, string.Format("{0}_{1}.{2}", Path.GetFileNameWithoutExtension(input.SourceFile), i, ext));
                                        using (FileStream stream = new FileStream(path, FileMode.Create))
                                        {
                                            pngDevice.Process(doc.Pages[i], stream);
                                            stream.Close();
                                        }
                                        if (!SetProgress(i))
                                        {
                                            result = MethodResult.Fail;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            case JCmdType.PDF_TO_BMP:
                                {
                                    DraneZo.Devices.BmpDevice bmpDevice = new DraneZo.Devices.BmpDevice(resolution);
                                    for (int i = input.StartPage; i <= input.EndPage; i++)
                                    {
                                        string path = Path.Combine(input.DestPath, string.Format("{0}_{1}.{2}", Path.GetFileNameWithoutExtension(input.SourceFile), i, ext));
                                        using (FileStream stream = new FileStream(path, FileMode.Create))
                                        {
                                            bmpDevice.Process(doc.Pages[i], stream);
                                            stream.Close();
                                        }
                                        if (!SetProgress(i))
                                        {
                                            result = MethodResult.Fail;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            case JCmdType.PDF_TO_GIF:
                                {
                                    // GIF output renders each page to JPEG in memory, decodes it
                                    // with System.Drawing and encodes it again as GIF.
                                    for (int i = input.StartPage; i <= input.EndPage; i++)
                                    {
                                        DraneZo.Devices.JpegDevice jpgDevice = new DraneZo.Devices.JpegDevice(resolution);
                                        MemoryStream jpgStream = new MemoryStream();
                                        jpgDevice.Process(doc.Pages[i], jpgStream);
                                        System.Drawing.Image img = System.Drawing.Image.FromStream(jpgStream);
                                        string path = Path.Combine(input.DestPath, string.Format("{0}_{1}.{2}", Path.GetFileNameWithoutExtension(input.SourceFile), i, ext));
                                        // The old file is deleted first so that FileMode.CreateNew
                                        // does not fail on a file left by an earlier run.
                                        if (File.Exists(path))
                                        {
                                            File.Delete(path);
                                        }
                                        using (FileStream fs = new FileStream(path, FileMode.CreateNew))
                                        {
                                            img.Save(fs, ImageFormat.Gif);
                                            fs.Flush();
                                            fs.Close();
                                        }
                                        // The image is disposed before its source stream is
                                        // closed, because System.Drawing needs that stream for as
                                        // long as the image exists.
                                        img.Dispose();
                                        jpgStream.Close();
                                        if (!SetProgress(i))
                                        {
                                            result = MethodResult.Fail;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            case JCmdType.PDF_TO_TIF:
                                {
                                    // Each page in the range becomes its own single-page .tif
                                    // file.
                                    DraneZo.Devices.TiffDevice tifDevice = new DraneZo.Devices.TiffDevice(resolution);
                                    for (int i = input.StartPage; i <= input.EndPage; i++)
                                    {
                                        string path = Path.Combine(input.DestPath, string.Format("{0}_{1}.{2}", Path.GetFileNameWithoutExtension(input.SourceFile), i, ext));
                                        using (FileStream stream = new FileStream(path, FileMode.Create))
                                        {
                                            tifDevice.Process(doc.Pages[i], stream);
                                            stream.Close();
                                        }
                                        if (!SetProgress(i))
                                        {
                                            result = MethodResult.Fail;
                                            break;
                                        }
                                    }
                                    break;
                                }
                        }
                    }
                    doc.FreeMemory();
                    doc.Dispose();
                }
            }
            catch (Exception ex)
            {
                JLog.WriteLog(ex.ToString());
                errorInfo = ex.Message;
                result = MethodResult.Fail;
            }
            return result;
        }


        /// <summary>
        /// Copies every page into a new document, trims it to startPage through endPage, renders
        /// the remaining pages to bitmaps and draws them top to bottom on a white canvas as wide as
        /// the widest page, with a 5-pixel gap after each, then saves it to destPath.
        /// </summary>
        public bool Splice(Document doc,int startPage,int endPage, string destPath)
        {
            var docNew = new Document();
            var pageTotal = doc.Pages.Count;
            // Example: 10 pages and endPage 7 give total 3, deleting pages 10, 9 and 8; startPage
            // 3 then deletes page 1 twice, leaving pages 3 to 7.
            int total = pageTotal - endPage;
            for (var index = 1; index <= pageTotal; ++index)
                docNew.Pages.Add(doc.Pages[index]);
            // Pages are deleted from the end first, so startPage still counts from the original
            // numbering.
            for (var index = 0; index < total; ++index)
                docNew.Pages.Delete(docNew.Pages.Count);
            for (var index = 0; index < startPage - 1; index++)
                docNew.Pages.Delete(1);
            var renderedImages = docNew.GetPageImages();
            var height = 0;
            var width = 0;
            var pageImages = new System.Drawing.Image[renderedImages.Count];
            // renderedImages is read at positions 1 through Count, while pageImages is filled from
            // index 0.
            for (int index = 1; index < renderedImages.Count + 1; ++index)
            {
                pageImages[index - 1] = renderedImages[index].ToBitmap();
                width = pageImages[index - 1].Width > width ? pageImages[index - 1].Width : width;
                height += pageImages[index - 1].Height;
            }
            // The gap allowance uses the number of selected pages. Example: 3 selected pages
            // of 800 px from a 10-page file give a height of 2400 + 15 = 2415.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap( width,  height +  pageImages.Length * 5);;
            var g = System.Drawing.Graphics.FromImage(bitmap);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            g.Clear(System.Drawing.Color.White);
            int point = 0;
            for (var index = 0; index < pageImages.Length; ++index)
            {
                // Each page is drawn at its own size at x = 0, so narrower pages leave white space
                // on the right.
                g.DrawImage(pageImages[index], 0, point);
                // Example: two pages 800 high are drawn at y 0 and 805; the final 5-pixel gap
                // stays white at the bottom.
                point = pageImages[index].Height + point + 5;
            }
            bitmap.Save(destPath);
            docNew.Dispose();
            g.Dispose();
            bitmap.Dispose();
            // This method returns true on every path that reaches this line; failures surface as
            // exceptions.
            return true;
        }
        /// <summary>
        /// Only the ".jpg" extension, in any case, is handled; ".jpeg" and every other extension do
        /// nothing.
        /// </summary>
        public void URectify(string fileName)
        {
            string ext = Path.GetExtension(fileName).ToLower();
            switch (ext)
            {
                case ".jpg":
                    RemoveProfileFromJpeg(fileName); break;
            }
        }
        /// <summary>
        /// Removes one property item and saves the result as fileName + ".modified.jpg", leaving
        /// the original file unchanged. If the image lacks that item, RemovePropertyItem throws,
        /// and the caller logs the error.
        /// </summary>
        private void RemoveProfileFromJpeg(string fileName)
        {
            var img = System.Drawing.Image.FromFile(fileName);
            img.RemovePropertyItem(0x8773);
            img.Save(fileName + ".modified.jpg", ImageFormat.Jpeg);
            img.Dispose();
        }
    }
}
