/*
 * Renders Visio diagrams with Aspose.Diagram into image files. ToPng writes the diagram's pages as
 * numbered PNGs and reports each one through Message. GetThumb writes the first page as a single
 * JPEG, which can be scaled to fit a box. Both public methods call License first and return a
 * failure value (0 or false) without loading the diagram if it fails. Errors are logged to the
 * console rather than thrown, so callers only see the return value.
 */
using System;
using Aspose.Diagram;
using Aspose.Diagram.Saving;

namespace File2Png
{
    class visoConvert
    {
        //验证Aspose.Diagram许可证
        static bool License()
        {
            // A new license object is created and set on every conversion call. Any failure is
            // logged and reported as false, so the caller stops before opening the file.
            try
            {
                Aspose.Diagram.License license = new Aspose.Diagram.License();
                license.SetLicense(line.LineKey());
                return true;
            }
            catch (Exception ex) { Console.WriteLine(string.Format("{0}：{1}", ex.Message,ex.StackTrace)); }
            return false;
        }

        /// <summary>
        /// 转换visio图形转PNG
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="outPath"></param>
        /// <param name="nPage"></param>
        public static int ToPng(string sourceFile, string outPath, int nPage)
        {
            if (!License())
            {
                return 0;
            }
            try
            {
                Diagram diagram = new Diagram(sourceFile);
                //图片输出配置
                ImageSaveOptions imageSave = new ImageSaveOptions(SaveFileFormat.PNG);
                // Full pages render at resolution 200, twice the resolution used for thumbnails
                // below.
                imageSave.Resolution = 200;
                imageSave.CompositingQuality = CompositingQuality.HighQuality;
                //如果不存在则创建文件夹
                if (!System.IO.Directory.Exists(outPath))
                    System.IO.Directory.CreateDirectory(outPath);
                //输出每一页到图片
                int nCount = diagram.Pages.Count;

                //通知页数
                Message.SendPageCount(nCount,false);

                // A zero, negative or too large request means all pages. With 5 pages, nPage 0 or
                // 9 becomes 5, while nPage 3 renders pages 0 to 2 as 0.png to 2.png.
                if (nPage <= 0 || nPage>nCount)
                {
                    nPage = nCount;
                }
                
                for (int i = 0; i < nPage; i++)
                {
                    // Each page has its own try. A failed page is reported with an empty path and
                    // the loop moves on, so the receiver still gets one notice per requested page,
                    // numbered from 1.
                    try
                    {
                        string title = diagram.Pages[i].Name;

                        // Output names are the zero-based page index, and FileMode.Create below
                        // overwrites any existing file of the same name in outPath.
                        string fullImageFileName = System.IO.Path.Combine(outPath, string.Format("{0}.png", i));
                        imageSave.PageIndex = i;

                        //引用流保证图片不会被占用锁住
                        using (System.IO.FileStream fs = new System.IO.FileStream(fullImageFileName, System.IO.FileMode.Create))
                        {
                            diagram.Save(fs, imageSave);
                        }

                        //通知文件
                        Message.SendPngFile(fullImageFileName, i + 1, 1, 1, title);
                    }
                    catch
                    {
                        Message.SendPngFile("", i + 1, 1, 1, "");
                    }
                }
                // Returns the diagram's total page count, not the number rendered, so it is
                // reduced neither by nPage nor by pages that failed.
                return nCount;
                
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("{0}：{1}", ex.Message, ex.StackTrace));
            }
            // Zero is also what a license failure returns and what a diagram with no pages returns
            // above, so callers cannot tell these cases apart.
            return 0;
        }

        /// <summary>
        /// 转换缩略图
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="img"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        public static bool GetThumb(string sourceFile, string img, int w, int h)
        {
            if (!License())
            {
                return false;
            }
            try
            {
                Diagram diagram = new Diagram(sourceFile);
                ImageSaveOptions imageSave = new ImageSaveOptions(SaveFileFormat.JPEG);
                imageSave.Resolution = 100;
                imageSave.CompositingQuality = CompositingQuality.HighQuality;

                imageSave.PageIndex = 0;
                // A width or height below 1 means no scaling: the first page is saved at the
                // resolution set above.
                if (w < 1 || h < 1)
                {
                    diagram.Save(img, imageSave);
                }
                else
                {
                    Page pg = diagram.Pages[0];
                    DoubleValue pageWidth = pg.PageSheet.PageProps.PageWidth;
                    DoubleValue pageHeight = pg.PageSheet.PageProps.PageHeight;

                    // Page size times 100 gives the base that w and h are compared with; a page of
                    // 8.5 by 11 gives 850 by 1100.
                    var originalWidth = (int)(pageWidth.Value * 100);
                    var originalHeight = (int)(pageHeight.Value * 100);

                    var widthRatio = (float)w / originalWidth;
                    var heightRatio = (float)h / originalHeight;

                    // The smaller ratio is used so the image fits inside w by h and keeps its
                    // proportions. For w 200 and h 150 against 850 by 1100, the ratios are about
                    // 0.235 and 0.136, so Scale becomes 0.136.
                    imageSave.Scale = widthRatio > heightRatio ? heightRatio : widthRatio;
                    diagram.Save(img, imageSave);
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("{0}：{1}", ex.Message,ex.StackTrace));
            }
            return false;
        }
    }
}
