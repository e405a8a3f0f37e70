/*
 * Command-line tool that stamps a watermark, either text or an image, onto chosen pages of a PDF
 * and saves the result to a new file. Main reads positional arguments, opens the document, hands
 * it to addPdfWaterText or addPdfWaterImage, then saves and releases it. Both watermark methods
 * resolve their page list through GetPage. When that list is null or empty they fall back to every
 * page, then call PDFWaterMethod.PdfWatermark once per page. The static intResult is the shared
 * outcome: Main sets it to -1 on any exception, either watermark method sets it to -1 for a
 * document with no pages, and Main returns it as the exit code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace PDFwatermark
{
    class Program
    {
        /// <summary>
        /// Exit code shared by all methods; it is only ever set to -1, so 0 means no failure was
        /// recorded.
        /// </summary>
        public static int intResult = 0;

        public static int Main(string[] args)
        {
            DraneZo.Document pdfFile = null;
            try
            {
                // The license is applied before any document is opened; any exception inside
                // License is caught there, so the run continues either way.
                License();
             
                // Arguments are positional. Indexes 0 to 5 mean the same in both modes, and a
                // missing argument falls back to the default on its line.
                string inFile = args.Length >= 1 ? args[0] : @"D:\download\测试流程_加水印.pdf";
                string inPass = args.Length >= 2 ? args[1] : "";
                string outFile = args.Length >= 3 ? args[2] : @"C:\Users\demo\Desktop\download.pdf";
                string pageSet = args.Length >= 4 ? args[3] : "";                     //添加水印的页面1,2,5-10
                string txImg = args.Length >= 5 ? args[4] : "2";                       //指定水印是图片还是文字
                string imgPath = args.Length >= 6 ? args[5] : @"D:\download\111.png"; //界面选择要添加的本地图片地址
                // Mode "1" is text and "2" is image; any other value opens and saves nothing, and
                // Main returns 0.
                if (txImg == "1")                                                     //文字
                {
                    string fontType = args.Length >= 7 ? args[6] : "宋体";
                    string fontSize = args.Length >= 8 ? args[7] : "200";
                    string fontColor = args.Length >= 9 ? args[8] : "#000000";
                    string position = args.Length >= 10 ? args[9] : "10"; //水印位置
                    string alpha = args.Length >= 11 ? args[10] : "50";//透明度[30,100]
                    string angle = args.Length >= 12 ? args[11] : "45"; //旋转角度[0,360]
                   
                    pdfFile = new DraneZo.Document(inFile, inPass);
                    addPdfWaterText(pdfFile, pageSet, imgPath,
                         fontType, fontSize, fontColor, position,
                         alpha, angle);
                    pdfFile.Save(outFile);
                }
                else if (txImg == "2")                                                             //图片
                {
                    // From index 6 onward the image mode reads the same argument slots with
                    // different meanings than the text mode.
                    string position = args.Length >= 7 ? args[6] : "5"; //水印位置
                    string alpha = args.Length >= 8 ? args[7] : "80";//透明度
                    string angle = args.Length >= 9 ? args[8] : "0"; //旋转角度
                    string scale = args.Length >= 10 ? args[9] : "100"; //水印图像缩放比例[10,300]
                    // "1" fits the image to each page's bleed box before scaling; any other value
                    // scales the image's own pixel size only.
                    string isFix = args.Length >= 11 ? args[10] : "1";//是否自适应页面大小，充满整页
                    pdfFile = new DraneZo.Document(inFile, inPass);
                    addPdfWaterImage(pdfFile, pageSet, imgPath,
                        position, alpha, angle, scale, isFix);
                    pdfFile.Save(outFile);
                }

            }
            catch (Exception ex)
            {
                // Any exception from opening, parsing numeric arguments, watermarking or saving is
                // printed and turned into exit code -1.
                Console.WriteLine("saveeee"+ex+"-----");
                intResult = -1;
            }
            finally
            {
                // pdfFile stays null when the failure came before the document was opened, so
                // cleanup only runs for an opened document.
                if (pdfFile != null)
                {
                    pdfFile.FreeMemory();
                    pdfFile.Dispose();
                }
            }
            return intResult;

        }

        /// <summary>
        /// 为指定pdf文件添加图片水印
        /// </summary>
        /// <param name="pdfFile">pdf文档</param>
        /// <param name="pageRange">给哪些页面添加水印</param>
        public static void addPdfWaterImage(DraneZo.Document pdfFile, string pageRange, string imgPath, string position,
             string opacity, string rotate, string scale, string isFix)
        {
            //获取总页数，如果为0，则说明无页面数据
            int totalPage = pdfFile.Pages.Count;
            // An empty document is reported with -1 and left unchanged, though Main still saves it
            // afterwards.
            if (totalPage == 0)
            {
                intResult = -1;
                return;
            }
            //如果没有指定水印给哪些页面添加，则默认给全部页面添加水印
            if (string.IsNullOrEmpty(pageRange))
            {
                // For example, a 12-page document gets "1-12".
                pageRange = "1-" + totalPage;
            }

            //解析需要处理的水印信息
            List<int> pageList = GetPage(pageRange.Replace(";", ","), totalPage);

            //处理错误数据防护
            if (pageList == null || pageList.Count < 1)
            {
                // GetPage returns null on malformed input and an empty list when no entry falls
                // inside 1..totalPage; both cases watermark every page.
                pageList = new List<int>();
                for (int i = 1; i <= totalPage; i++)
                {
                    pageList.Add(i);
                }
            }
            System.Drawing.Bitmap img = null;//水印处理后的图像
            // originImg stays open for the whole loop because fit mode redraws each page's bitmap
            // from it; it is disposed only after all pages are done.
            System.Drawing.Bitmap originImg = new Bitmap(imgPath);//原始图像
            double orginWidth = originImg.Width;
            double orginHeight = originImg.Height;
            // Without fit mode the image is resized once up front and the same bitmap is used on
            // every page; for example, scale "50" turns a 400x300 image into 200x150.
            if (isFix != "1")
            {
                img = new System.Drawing.Bitmap(imgPath);
                float resizeScale=int.Parse(scale) / 100.0f;
                System.Drawing.Bitmap tmpImg = new System.Drawing.Bitmap((int)(img.Width *resizeScale),
                    (int)(img.Height *resizeScale));
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(tmpImg))
                {
                    graphics.DrawImage(originImg, 0, 0, tmpImg.Width, tmpImg.Height);
                }
                img.Dispose();
                img = tmpImg;
            }
            for (int i = 0; i < pageList.Count; i++)
            {
                int pageNo = pageList[i];
                // Pages are indexed with the 1-based numbers GetPage produces.
                DraneZo.Page pdfPage = pdfFile.Pages[pageNo];
                if (isFix == "1")
                {
                    // Fit mode builds a fresh bitmap per page because each page's bleed box is
                    // measured separately.
                    double pdfWidth = pdfPage.BleedBox.Width;
                    double pdfHeight = pdfPage.BleedBox.Height;
                    double times = 1;
                    // If the image is wider than the page it shrinks to the page width; if it is
                    // only taller it shrinks to the page height; otherwise it is stretched to the
                    // page width. Example: a 1200x600 image on a 600x800 box gives times 0.5, and
                    // scale "100" yields 600x300.
                    if (orginWidth > pdfWidth)
                    {
                        times = pdfWidth / orginWidth;

                    }
                    else if (orginHeight > pdfHeight)
                    {
                        times = pdfHeight / orginHeight;
                    }
                    else
                    {
                        times = pdfWidth / orginWidth;
                    }
                    // The user scale is multiplied onto the fit factor and rounded up, and the
                    // same scale string is still passed on to the per-page call.
                    int newWidth = (int)Math.Ceiling(orginWidth * times * (int.Parse(scale) / 100.0f));
                    int newHeight = (int)Math.Ceiling(orginHeight * times* (int.Parse(scale) / 100.0f));
                    img = new Bitmap(newWidth, newHeight);
                    using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(img))
                    { 
                        graphics.DrawImage(originImg, 0, 0, newWidth, newHeight);
                    }
                    PDFWaterMethod.PdfWatermark.PdfPageAddWatermarkByImg(pdfPage, img,
                            position, opacity, rotate, scale, isFix);//给pdf添加水印
                    // Each per-page bitmap is released right after its page is stamped.
                    img?.Dispose();
                }
                else
                {
                    // img is already scaled above, so no further scale ("0") is passed on.
                    PDFWaterMethod.PdfWatermark.PdfPageAddWatermarkByImg(pdfPage, img,
                             position, opacity, rotate, "0", isFix);//给pdf添加水印
                }
            }
            // In non-fit mode this releases the one pre-scaled bitmap shared by all pages.
            img?.Dispose();
            originImg.Dispose();
        }

        /// <summary>
        /// 给指定pdf文件添加文本水印
        /// </summary>
        /// <param name="pdfFile">pdf文档</param>
        /// <param name="pageRange">页码 0,1,2,3-10,13-15，为空全部</param>
        /// <param name="text">水印文本</param>
        /// <param name="fontFamily">指定水印文本字体类型</param>
        /// <param name="fontSize">水印文本字体大小</param>
        /// <param name="fontColor">水印文本字体颜色</param>
        /// <param name="position">在页面水印位置[1,16]区间这16个点</param>
        /// <param name="opacity">水印透明度[30,100]</param>
        /// <param name="rotate">水印旋转角度 [0,360]</param>
        public static void addPdfWaterText(DraneZo.Document pdfFile, string pageRange,
            string text, string fontFamily, string fontSize, string fontColor,
            string position, string opacity, string rotate)
        {
            //获取总页数，如果为0，则说明无页面数据
            int totalPage = pdfFile.Pages.Count;
            // Same empty-document and page-list fallback rules as the image path.
            if (totalPage == 0)
            {
                intResult = -1;
                return;
            }
            //如果没有指定水印给哪些页面添加，则默认给全部页面添加水印
            if (string.IsNullOrEmpty(pageRange))
            {
                pageRange = "1-" + totalPage;
            }

            //解析需要处理的水印信息
            List<int> pageList = GetPage(pageRange.Replace(";", ","), totalPage);
            //处理错误数据防护
            if (pageList == null || pageList.Count < 1)
            {
                pageList = new List<int>();
                for (int i = 1; i <= totalPage; i++)
                {
                    pageList.Add(i);
                }
            }
            for (int i = 0; i < pageList.Count; i++)
            {
                int pageNo = pageList[i];

                // Font settings are forwarded as the raw argument strings, and "0" is passed as
                // the scale.
                PDFWaterMethod.PdfWatermark.PdfPageAddWatermarkByText(pdfFile.Pages[pageNo],
                     text, position, opacity, rotate, "0",
                     fontFamily, fontSize, fontColor);//给pdf添加水印
            }

        }

        /// <summary>
        /// 解析pdf需要处理的页面
        /// </summary>
        /// <param name="pageSet">1,2,3,4或0,1,-1</param>
        /// <param name="count">总页数</param>
        public static List<int> GetPage(string pageSet, int count)
        {
            // Returns null for empty input and on any exception. Otherwise it returns pages in the
            // order first listed, without duplicates. A count of -1 removes the upper bound.
            if (string.IsNullOrEmpty(pageSet))
                return null;
            List<int> pageList = new List<int>();
            try
            {
                string[] pageArr = pageSet.Split(',');
                for (int i = 0; i < pageArr.Length; i++)
                {
                    int page = 0;
                    // A single number is checked against both bounds, so "0" or a negative
                    // number is dropped here, as range entries drop values below 1.
                    if (!pageArr[i].Contains("-") && int.TryParse(pageArr[i].Trim(), out page))
                    {
                        if (page >= 1 && (count == -1 || page <= count) && !pageList.Contains(page))
                            pageList.Add(page);
                    }
                    else
                    {
                        // Anything that is not a plain number is read as a range; with count 5,
                        // "3-1" is swapped to 1..3 and "9-7" adds nothing. An entry without a
                        // dash, such as "abc" or the empty piece after a trailing comma, has no
                        // second part. Indexing it throws, so the whole result becomes null.
                        int start = 0;
                        int end = 0;
                        string[] pageStr = pageArr[i].Split('-');
                        // Unparsable ends become 0, so "x-3" or "-3" covers pages 1..3.
                        int.TryParse(pageStr[0], out start);
                        int.TryParse(pageStr[1], out end);
                        if (start >= end)
                        {
                            int temp = start;
                            start = end;
                            end = temp;
                        }
                        for (int p = start; p <= end; p++)
                        {
                            // Skips the 0 and negative values a range can start from.
                            if (p <= 0)
                                continue;
                            if (p <= count || count == -1)
                            {
                                if (!pageList.Contains(p))
                                    pageList.Add(p);

                            }

                        }

                    }
                }

            }
            catch
            {
                return null;
            }
            return pageList;
        }

        public static void License()
        {
            // The license file path is built from the application's base directory, not the
            // working directory.
            string pathToExecute = AppDomain.CurrentDomain.BaseDirectory;
            string path_libssh = Path.Combine(pathToExecute, "libssh.dll");
            try
            {
                DraneZo.License license = new DraneZo.License();
                license.SetLicense(path_libssh);
            }
            catch (Exception)
            {

            }
        }
    }
}
