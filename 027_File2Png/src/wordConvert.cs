/*
 * Renders word-processing documents through the ZenbeMex library into images. ToPng loads a
 * document, makes sure the output folder exists and hands it to SaveImage, which writes pages as
 * numbered PNGs and reports each one through Message. GetThumb loads a document and passes it to
 * GetWordThumb, which writes the first page to one image, scaled through Utile.ImageScale when
 * both w and h are at least 1. Each entry point calls License first and returns 0 or false if it
 * fails. Exceptions are logged to the console rather than reaching callers, except in
 * GetWordThumb, which passes them on.
 */
using System;
using System.Drawing;
using ZenbeMex;

using ZenbeMex.Saving;

namespace File2Png
{
    class wordConvert
    {
        //验证Aspose.Words许可证
        static bool License()
        {
            // A new license is set on every call, as in the diagram converter. A failure is logged
            // and makes the caller return before loading anything.
            try
            {
                ZenbeMex.License license = new ZenbeMex.License();
                license.SetLicense(line.LineKey());
                return true;
            }
            catch (Exception ex) { Console.WriteLine(string.Format("{0}：{1}", ex.Message,ex.StackTrace)); }
            return false;
        }

        //保存成图片
        public static int SaveImage(Document document, string outPath, int nPage)
        {
            // One options object is reused for all pages; only PageIndex changes on each pass of
            // the loop.
            ImageSaveOptions iso = new ImageSaveOptions(SaveFormat.Png)
            {
                Resolution = 100f,
                PrettyFormat = true
            };

            // outPath must already exist. ToPng creates it before calling here, and any other
            // caller has to do the same.
            int nCount = document.PageCount;
            //通知页数
            Message.SendPageCount(nCount, false);

            // Same page rule as the diagram converter: an nPage outside 1 to PageCount renders
            // every page.
            if (nPage <= 0 || nPage > nCount)
            {
                nPage = nCount;
            }
            for (int i = 0; i < nPage; i++)
            {
                // A failed page is reported with an empty path and its 1-based number, so the
                // receiver still gets one notice per page.
                try
                {
                    iso.PageIndex = i;

                    // The name is joined with a backslash rather than Path.Combine, so the first
                    // page of outPath out becomes out\0.png.
                    string path = string.Format("{0}\\{1}.png", outPath, i);
                    document.Save(path, iso);
                    
                    //通知文件
                    Message.SendPngFile(path, i + 1, 1, 1, "");
                }
                catch (Exception ex) 
                {
                    //通知文件
                    Message.SendPngFile("", i + 1, 1, 1, "");
                }
            }
            // Returns the total page count even when nPage limited the loop or some pages failed.
            return nCount;
        }
         

        /// <summary>
        /// 转换word为PNG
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
            Document document = null;
            string TmpFiles = null;
            try
            {
                // A load failure is not logged. It leaves document null, and the check below then
                // returns 0.
                document = new Document(sourceFile);
            }
            catch (Exception ex) 
            {
            }
            if (document == null)
            {
                return 0;
            }
            try
            {
                // The folder is created here because SaveImage writes into it without checking
                // that it exists.
                if (!System.IO.Directory.Exists(outPath))
                    System.IO.Directory.CreateDirectory(outPath);

                int nCount = SaveImage(document, outPath, nPage);

                if (!string.IsNullOrEmpty(TmpFiles))
                {
                    System.IO.File.Delete(TmpFiles);
                }
                return nCount;
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrEmpty(TmpFiles))
                {
                    System.IO.File.Delete(TmpFiles);
                }
                Console.WriteLine(string.Format("{0}：{1}", ex.Message,ex.StackTrace));
            }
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
            System.IO.MemoryStream ms = null;
            try
            {
                // Exceptions from loading or from GetWordThumb land in the catch below, which logs
                // them and returns false.
                Document doc = new Document(sourceFile);
                GetWordThumb(doc, img, w, h);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("{0}：{1}", ex.Message, ex.StackTrace));
            }
            finally
            {
                if (ms != null)
                {
                    ms.Dispose();
                }
            }
            return false;
        }

        /// <summary>
        /// 提取文档第一页为图片
        /// </summary>
        /// <param name="document"></param>
        /// <param name="img"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        public static void GetWordThumb(Document document, string img, int w, int h)
        {
            System.IO.MemoryStream ms = null;
            try
            {
                ImageSaveOptions iso = new ImageSaveOptions(SaveFormat.Png)
                {
                    Resolution = 100f,
                    PrettyFormat = true,
                    UseAntiAliasing = true,
                    PageIndex = 0
                };
                // A value below 1 in either dimension saves page one straight to img at resolution
                // 100, with no resizing.
                if (w < 1 || h < 1)
                {
                    document.Save(img, iso);
                }
                else
                {
                    // Otherwise the page is first rendered into memory, so it can be resized
                    // before it reaches disk.
                    ms = new System.IO.MemoryStream();
                    document.Save(ms, iso);
                    // Rewinding after the write is required; otherwise the scaler would read from
                    // the end of the stream and find no data.
                    ms.Position = 0;

                    // The scaled image is disposed by using once it is saved, and the memory
                    // stream is disposed in finally whether or not saving succeeded.
                    using (Image imgObj = Utile.ImageScale(ms, w, h))
                    {
                        imgObj.Save(img);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors go back to the caller after finally runs; GetThumb catches and logs them.
                throw ex;
            }
            finally
            {
                if (ms != null)
                {
                    ms.Dispose();
                }
            }
        }
    }
}
