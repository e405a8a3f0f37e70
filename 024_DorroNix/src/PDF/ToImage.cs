/*
 * Renders a PDF page range to image files and can stack them vertically into tall images. Process
 * picks the extension, ImageFormat and rendering device from the command and clamps the page
 * range. It renders each page to a memory stream, shrinks pages wider than 2000 pixels and saves
 * each one to a file. Without Merge those files are the output; with Merge they are packed into
 * canvases no taller than 20000 pixels, and the finally block deletes them.
 */
using DorroNix.App;
using DorroNix.JConvert;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace DorroNix.PDF
{
    public class ToImage : ConvertBase
    {
        /// <summary>
        /// Width cap for each rendered page; wider pages are scaled down with their aspect ratio
        /// kept.
        /// </summary>
        const int CELL_IMAGE_MAX_WIDTH = 2000;
        public ToImage(Entity.ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        /// <summary>
        /// 获取临时文件夹路径
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <returns></returns>
        protected string GetTempDirectory(string sourcePath)
        {
            string fileName = Path.GetFileNameWithoutExtension(sourcePath);
            string dirPath = PDFUtil.GetTempDirectory();
            // The folder name is the source base name plus the current tick count, appended
            // straight onto the temp path, so repeated calls on one file get distinct folders.
            string result = dirPath + fileName + DateTime.Now.Ticks;
            Directory.CreateDirectory(result);
            return result;
        }

        /// <summary>
        /// PDF转图片
        /// </summary>
        public override Entity.MethodResult Process(JCmdType cmd, Entity.ITaskInput iInput, out string errorInfo)
        {
            Entity.PDFToImageTaskInput input = iInput as Entity.PDFToImageTaskInput;
            errorInfo = string.Empty;
            string ext = PDFUtil.GetExtByCmdType(cmd);
            // Called before the try block, so a command without an image format throws out of
            // Process instead of returning Fail.
            ImageFormat format = GetFromatByCmdType(cmd);
            string name = Path.GetFileNameWithoutExtension(input.SourceFile);
            Entity.MethodResult result = Entity.MethodResult.Success;
            //merge
            List<string> tmpFiles = new List<string>();
            // Without Merge the page images are the final output and go to DestPath's folder; with
            // Merge they are intermediate files in a fresh temp folder.
            string tmpDir = Path.GetDirectoryName(input.DestPath);
            if (input.Merge)
            {
                tmpDir = GetTempDirectory(input.SourceFile);
            }
            try
            {
                using (DraneZo.Document doc = PDFUtil.GetPDFDocument(input.SourceFile, input.Password))
                {
                    // The clamps write back into input: StartPage is raised to 1 and EndPage
                    // limited to the page count, e.g. 0..50 on a 12-page file becomes 1..12.
                    if (input.StartPage <= 0)
                        input.StartPage = 1;
                    if (input.EndPage > doc.Pages.Count)
                        input.EndPage = doc.Pages.Count;
                    DraneZo.Devices.Device device = GetDeviceByCmdType(cmd);

                    //10000x20000 的图像排版最大，再大会报图像过大的错误 so,要分页处理
                    int maxWidth = 0;
                    int totalHeight = 0;//所有图像的总高度
                    int maxHeight = 0;//单页图像的最大高度,目前是单线排版，所以取单页最大值

                    for (int i = input.StartPage; i <= input.EndPage; i++)
                    {
                        // Each page file is named from the source base name, an underscore, the
                        // page number and the extension from GetExtByCmdType, e.g. page 3 of
                        // report.pdf starts report_3.
                        string fileName = string.Format("{0}_{1}{2}", name, i, ext);
                        fileName = Path.Combine(tmpDir, fileName);
                        int width;    //图片真实大小
                        int height;

                        using (MemoryStream stream = new MemoryStream())
                        {
                            //输出图片到流
                            if (cmd == JCmdType.PDF2Tif)
                            {
                                // The TIFF device renders a page range, so the range i..i writes
                                // exactly one page; the other devices take a single Page.
                                DraneZo.Devices.TiffDevice td = (DraneZo.Devices.TiffDevice)device;
                                td.Process(doc, i, i, stream);
                            }
                            else
                            {
                                DraneZo.Devices.ImageDevice img = (DraneZo.Devices.ImageDevice)device;
                                img.Process(doc.Pages[i], stream);
                            }
                            using (Image oImage = Image.FromStream(stream))
                            {
                                //图片太大，对宽度超过上限的图片进行压缩
                                if (oImage.Width > CELL_IMAGE_MAX_WIDTH)
                                {
                                    width = CELL_IMAGE_MAX_WIDTH;
                                    // Integer arithmetic keeps the aspect ratio: a 2480x3508
                                    // rendering becomes 2000 wide and 2000*3508/2480 = 2829 high.
                                    height = CELL_IMAGE_MAX_WIDTH * oImage.Height / oImage.Width;
                                    //需要压缩图片
                                    using (Bitmap oBitmap = new Bitmap(width, height))
                                    {
                                        //用指定大小新建Graphics类
                                        Graphics g = Graphics.FromImage(oBitmap);
                                        //将原图直接复制至目标大小
                                        g.DrawImage(oImage, new Rectangle(0, 0, width, height), 0, 0, oImage.Width, oImage.Height, GraphicsUnit.Pixel);
                                        g.Dispose();
                                        oBitmap.Save(fileName, format);
                                    }
                                }
                                else
                                {
                                    width = oImage.Width;
                                    height = oImage.Height;
                                    oImage.Save(fileName, format);
                                }
                            }//end using
                        }//end using

                        // Sizes and file names are collected only in Merge mode; maxWidth and
                        // maxHeight size the canvases, while totalHeight is only logged.
                        if (input.Merge)
                        {
                            maxWidth = Math.Max(maxWidth, width);
                            maxHeight = Math.Max(maxHeight, height);
                            totalHeight += height;
                            tmpFiles.Add(fileName);
                        }

                        // An abort return still runs the finally block, so merge temp files are
                        // removed.
                        if (!SetProgress(i))
                            return Entity.MethodResult.Abort;
                    }//end foreach
                    //merge
                    if (input.Merge)
                    {
                        //计算需要分几页
                        int MaxHeight = 20000;
                        // How many page images fit in a 20000-pixel canvas if each takes the
                        // tallest page height, e.g. maxHeight 2829 gives 7. The inner Max avoids
                        // dividing by zero when no page was rendered, which leaves tmpFiles empty
                        // and pageCount 0.
                        int imagesPerPage = Math.Max(1, MaxHeight / Math.Max(1, maxHeight));
                        // Ceiling division: 10 images at 7 per canvas give 1 with remainder 3, so
                        // 2 canvases.
                        int pageCount = tmpFiles.Count / imagesPerPage;
                        if (tmpFiles.Count % imagesPerPage > 0)
                            pageCount++;//不能整除，加一页
                        int index = 0;
                        JLog.WriteLog(string.Format("宽，高：{0},{1}", maxWidth, totalHeight));
                        for (int i = 0; i < pageCount; i++)
                        {
                            string destFile = input.DestPath;
                            // A single canvas is written to DestPath itself; several canvases get
                            // numbered names from GetBigImgFileName.
                            if (pageCount > 1)
                            {
                                destFile = GetBigImgFileName(input.DestPath, i);
                            }
                            //每页的实际图片个数
                            int pageImageCount = imagesPerPage;
                            // The last canvas takes only the images left, e.g. 3 of 10 when 7 fit
                            // per canvas.
                            if (tmpFiles.Count - index < pageImageCount)
                            {
                                pageImageCount = tmpFiles.Count - index;
                            }

                            // The height assumes every image is as tall as the tallest, so shorter
                            // images leave white space at the bottom that Clear has filled.
                            int height = maxHeight * pageImageCount;
                            //创建画布  
                            using (Bitmap bitmap = new Bitmap(maxWidth, height))
                            {
                                Graphics g = Graphics.FromImage(bitmap);
                                //设置画布  
                                g.Clear(System.Drawing.Color.White);
                                //画图片的位置
                                int imgY = 0;
                                //绘画图像
                                for (int j = 0; j < pageImageCount; j++)
                                {
                                    // index runs across all canvases, so each temp file is drawn
                                    // once, in page order, at its own size from the left edge.
                                    using (Image img = Image.FromFile(tmpFiles[index]))
                                    {
                                        g.DrawImage(img, new Rectangle(0, imgY, img.Width, img.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel); // 从指定位置开始画
                                        imgY += img.Height;
                                    }
                                    index++;
                                    if (index >= tmpFiles.Count)
                                        break;
                                }
                                g.Dispose();//保存图像  
                                bitmap.Save(destFile, format);
                            }
                        }
                    }
                    doc.FreeMemory();
                    doc.Dispose();
                }
            }
            catch (Exception e)
            {
                errorInfo = e.Message;
                JLog.WriteLog(e.ToString());
                result = Entity.MethodResult.Fail;
            }
            finally
            {
                try
                {
                    // Cleanup applies only to Merge, since otherwise the page files are the
                    // output. Files are deleted before the folder because Directory.Delete without
                    // recursion needs it empty, and any cleanup error is swallowed so it never
                    // changes result.
                    if (input.Merge)
                    {
                        foreach (var file in tmpFiles)
                        {
                            File.Delete(file);//删除缓存作品
                        }
                        Directory.Delete(tmpDir);
                    }
                }
                catch { }
            }
            return result;
        }

        /// <summary>
        /// 获取组合后图片的名称和路径
        /// </summary>
        /// <param name="destPath"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        private string GetBigImgFileName(string destPath, int page)
        {
            // Inserts a 1-based number before the extension: page 0 of out/all.png gives
            // out/all_1.png.
            return string.Format("{0}/{1}_{2}{3}", Path.GetDirectoryName(destPath),
                  Path.GetFileNameWithoutExtension(destPath), page + 1, Path.GetExtension(destPath));
        }

        /// <summary>
        /// 获取图片格式 by cmdType
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        static ImageFormat GetFromatByCmdType(JCmdType cmd)
        {
            // Maps the five supported commands to an ImageFormat; any other command throws.
            switch (cmd)
            {
                case JCmdType.PDF2Jpg:
                    return ImageFormat.Jpeg;
                case JCmdType.PDF2Png:
                    return ImageFormat.Png;
                case JCmdType.PDF2Bmp:
                    return ImageFormat.Bmp;
                case JCmdType.PDF2Tif:
                    return ImageFormat.Tiff;
                case JCmdType.PDF2Gif:
                    return ImageFormat.Gif;
            }
            throw new Exception("unkown cmd");
        }

        private DraneZo.Devices.Device GetDeviceByCmdType(JCmdType cmd)
        {
            // Every device renders at 300 dpi with GDI+ system font rendering and fonts converted
            // to Unicode TTF. The command list matches GetFromatByCmdType, so a command that
            // passes there also gets a device here.
            DraneZo.Devices.Resolution res = new DraneZo.Devices.Resolution(300);//300dpi
            DraneZo.RenderingOptions opt = new DraneZo.RenderingOptions();
            //启用基于 GDI+ 的本机渲染。
            opt.SystemFontsNativeRendering = true;
            //将字体转换为 Unicode TTF 字体。
            opt.ConvertFontsToUnicodeTTF = true;
            switch (cmd)
            {
                case JCmdType.PDF2Jpg:
                    return new DraneZo.Devices.JpegDevice(res) { RenderingOptions = opt };
                case JCmdType.PDF2Png:
                    return new DraneZo.Devices.PngDevice(res) { RenderingOptions = opt };
                case JCmdType.PDF2Bmp:
                    return new DraneZo.Devices.BmpDevice(res) { RenderingOptions = opt };
                case JCmdType.PDF2Tif:
                    return new DraneZo.Devices.TiffDevice(res) { RenderingOptions = opt };
                case JCmdType.PDF2Gif:
                    return new DraneZo.Devices.GifDevice(res) { RenderingOptions = opt };
            }
            throw new Exception("unkown cmd");
        }
    }
}
