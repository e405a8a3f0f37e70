/*
 * Provides helpers for a document conversion layer: a heuristic that decides whether a PDF is
 * mostly scanned images, mappings from file extensions and conversion commands to file types and
 * output extensions, loaders for Excel, PowerPoint, Word and PDF files, and merging of pages into
 * a PDF. IsImagePDF passes each page's stripped text to IsImagePage and IsCalcSimilar, which share
 * one dictionary of text seen on earlier pages. Each loader first calls IsFileWritable, and when
 * the file cannot be opened for writing it loads a copy that CopyToTempFolder makes under
 * GetTempDirectory. The Merge methods use these loaders and pass the opened or rendered PDF to
 * AppendPages. JFileInfo holds facts about one PDF and prints them in ToString.
 */
using Aspose.Cells;
using DorroNix.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using Path = System.IO.Path;
namespace DorroNix.App
{
    public class PDFUtil
    {

        /// <summary>
        /// Samples at most the first eight pages and returns true when at least half of them look
        /// like image pages, meaning their text is nearly empty or repeats text seen before. A page
        /// whose text extraction throws is logged and skipped but still counts in the divisor, so 2
        /// image pages, 1 failing page and 1 text page out of 4 give 2/4 = 0.5, which returns true.
        /// </summary>
        internal static bool IsImagePDF(String sourceFile, string pwd)
        {
            DraneZo.Document pdfDoc = null;
            if (string.IsNullOrEmpty(pwd))
                pdfDoc = new DraneZo.Document(sourceFile);
            else
                pdfDoc = new DraneZo.Document(sourceFile, pwd);

            // Maps the text of earlier pages to how often it was seen; it is passed to
            // IsCalcSimilar so repeats can be counted across pages.
            Dictionary<string, int> dic = new Dictionary<string, int>();
            int icount = 0;
            int i = 1;
            JLog.WriteLog("IsImagePDF begin");
            // Pages are 1-based in DraneZo, so the loop starts at 1 and runs up to Count.
            while (i <= pdfDoc.Pages.Count)
            {
                DraneZo.Page page = pdfDoc.Pages[i];
                JLog.WriteLog("IsImagePDF getpage :"+i);
                string strPageText;
                try
                {
                    strPageText = GetPageText(page);
                }catch(Exception e)
                {
                    JLog.WriteLog(e.Message);
                    i++;
                    continue;
                }
                
                if (IsImagePage(strPageText, dic))
                {
                    icount++;
                }
                i++;
                // Stops after page 8, so i ends at 9 for a longer file and 8 of 8 image pages give
                // 8/8.
                if (i > 8)
                    break;
                
            }

            pdfDoc.FreeMemory();
            pdfDoc.Dispose();
            JLog.WriteLog("IsImagePDF end");
            // The divisor is i - 1, the number of pages visited: 3 image
            // pages out of 5 give 3/5 = 0.6, which counts as image-only.
            if (((double)icount / (double)(i - 1)) >= 0.5)
                return true;//pdf is image
            else
                return false;
        }
        /// <summary>
        /// Pulls all text of one page through a TextAbsorber, then removes NUL, carriage return,
        /// line feed and space characters so that only visible characters count toward the length
        /// tests; tabs and other whitespace remain.
        /// </summary>
        protected static string GetPageText(DraneZo.Page page)
        {
            JLog.WriteLog("begin GetPageText :");
            DraneZo.Text.TextAbsorber textAbsorber = new DraneZo.Text.TextAbsorber();
            page.Accept(textAbsorber);
            String s= textAbsorber.Text;
            JLog.WriteLog("end GetPageText :" + s);
            s = s.Replace("\0", "");
            s = s.Replace("\r", "");
            s = s.Replace("\n", "");
            return s.Replace(" ", "");
        }

        /// <summary>
        /// Text of at most 10 characters after stripping, such as a bare page number, makes the
        /// page an image page outright; longer text makes it an image page only when IsCalcSimilar
        /// finds that the text repeats.
        /// </summary>
        protected static bool IsImagePage(String strPageText, Dictionary<string, int> dic)
        {
            if (strPageText.Length > 10)
                return IsCalcSimilar(strPageText, dic);
            else
                return true;
        }
        /// <summary>
        /// Tracks repeats in dic and returns true once a text, or a stored text close to it, has
        /// been seen more than twice. An exact key is incremented directly: the same 12-character
        /// text on pages 1, 2 and 3 gives counts 1, 2 and 3, and true only on page 3. Callers pass
        /// more than 10 characters, so the substrings below are always valid.
        /// </summary>
        protected static bool IsCalcSimilar(string strText, Dictionary<string, int> dic)
        {
            bool result = false;
            if (dic.ContainsKey(strText))
            {
                dic[strText]++;
                if (dic[strText] > 2)
                        result = true;
            
            }
            else
            {
                // str1 drops the last two characters and str2 drops the first two; for
                // "ABCDEFGHIJKL", str1 is "ABCDEFGHIJ" and str2 is "CDEFGHIJKL".
                string str1 = strText.Substring(0, strText.Length - 2);
                string str2 = strText.Substring(2, strText.Length - 2);
               
                foreach (string str in dic.Keys)
                {
                    // A stored key matches when it is longer than the trimmed text, shorter than
                    // twice its length, and contains it; the first matching key takes the count
                    // and the method returns without storing the new text.
                    if (str.Length > str1.Length && str.Length < str1.Length * 2 && str.Contains(str1))
                    {
                        dic[str]++;
                        if (dic[str] > 2)
                            result = true;
                        return result;
                    }

                    if (str.Length > str2.Length && str.Length < str2.Length * 2 && str.Contains(str2))
                    {
                        dic[str]++;
                        if (dic[str] > 2)
                            result = true;
                        return result;
                    }
                }
                // Only text with no exact or near match is stored, starting at a count of one.
                dic.Add(strText, 1);
            }
            return result;
        }
        /// <summary>
        /// Returns true when more than 40% of the characters fall outside printable ASCII, the
        /// Latin-1 range 160 to 255, the 0x4E00 to 0x9FCB part of CJK Unified Ideographs, General
        /// Punctuation, and CJK Symbols and Punctuation. For a 10-character string with 5 such
        /// characters, 5/10 = 0.5 gives true; with 4, 0.4 is not above the limit and gives false.
        /// </summary>
        protected static bool IsUnknownText(string strText)
        {
            int icount = 0;
            char[] chs = strText.ToCharArray();
            for (int i = 0; i < strText.Length; i++)
            {
                char c = chs[i];
                if (!(c >= ' ' && c <= '~') &&
                    !(c >= ((char)160) && c <= ((char)255)) &&
                    !(c >= ((char)0x4e00) && c <= ((char)0x9fcb)) &&
                    !(c >= ((char)0x2000) && c <= ((char)0x206f)) &&
                        !(c >= ((char)0x3000) && c <= ((char)0x303f)))
                    icount++;
            }
            return ((double)icount / (double)strText.Length) > 0.4;
        }

        /// <summary>
        /// Maps the lower-cased extension to a file type, so "Scan.JPG" gives Image; a name with no
        /// extension, or with an unlisted one such as ".jpe", gives Unknown.
        /// </summary>
        internal static JFileType GetFileType(string file)
        {
            string ext = System.IO.Path.GetExtension(file).ToLower();
            if (ext == ".pdf")
                return JFileType.PDF;
            else if (ext == ".doc" || ext == ".docx")
                return JFileType.Word;
            else if (ext == ".xlsx" || ext == ".xls")
                return JFileType.Excel;
            else if (ext == ".ppt" || ext == ".pptx")
                return JFileType.Ppt;
            else if (ext == ".txt")
                return JFileType.Txt;
            else if (ext == ".jpeg" || ext == ".jpg" || ext == ".gif" || ext == ".png" ||
                ext == ".bmp" || ext == ".tif")
                return JFileType.Image;
            else
                return JFileType.Unknown;
        }
        /// <summary>
        /// Creates destPath when it is missing and returns it joined with the source's base name
        /// and the extension for cmd: "C:\in\report.docx" with Docx2PDF and "D:\out" gives
        /// "D:\out\report.pdf". A command that has no case in GetExtByCmdType gives a name with no
        /// extension.
        /// </summary>
        public static string GetDestFile(JCmdType cmd, string sourceFile, string destPath)
        {
            if (!System.IO.Directory.Exists(destPath))
                System.IO.Directory.CreateDirectory(destPath);
            string ext = GetExtByCmdType(cmd);
            return System.IO.Path.Combine(destPath, System.IO.Path.GetFileNameWithoutExtension(sourceFile) + ext);
        }

        /// <summary>
        /// Each command that converts to PDF gives ".pdf", PDF2Cad gives ".dwg", and each other
        /// listed PDF2 command gives its own lower-case extension; a command with no case returns
        /// an empty string.
        /// </summary>
        internal static string GetExtByCmdType(JCmdType cmd)
        {
            string ext = string.Empty;
            switch (cmd)
            {
                case JCmdType.Cad2PDF:
                case JCmdType.Doc2PDF:
                case JCmdType.Docx2PDF:
                case JCmdType.Xls2PDF:
                case JCmdType.Xlsx2PDF:
                case JCmdType.Jpg2PDF:
                case JCmdType.Png2PDF:
                case JCmdType.Bmp2PDF:
                case JCmdType.Tif2PDF:
                case JCmdType.Ppt2PDF:
                case JCmdType.Pptx2PDF:
                    ext = ".pdf";
                    break;
                case JCmdType.PDF2Bmp:
                    ext = ".bmp";
                    break;
                case JCmdType.PDF2Doc:
                    ext = ".doc";
                    break;
                case JCmdType.PDF2Docx:
                    ext = ".docx";
                    break;
                case JCmdType.PDF2Gif:
                    ext = ".gif";
                    break;
                case JCmdType.PDF2Jpg:
                    ext = ".jpg";
                    break;
                case JCmdType.PDF2Png:
                    ext = ".png";
                    break;
                case JCmdType.PDF2Pptx:
                    ext = ".pptx";
                    break;
                case JCmdType.PDF2Tif:
                    ext = ".tif";
                    break;
                case JCmdType.PDF2Txt:
                    ext = ".txt";
                    break;
                case JCmdType.PDF2XLS:
                    ext = ".xls";
                    break;
                case JCmdType.PDF2Xlsx:
                    ext = ".xlsx";
                    break;
                case JCmdType.PDF2Xml:
                    ext = ".xml";
                    break;
                case JCmdType.PDF2Cad:
                    ext = ".dwg";
                    break;

            }
            return ext;
        }
        /// <summary>
        /// The four loaders follow one pattern: a source that cannot be opened for writing, for
        /// example because another process holds it, is loaded from a temp copy instead, and the
        /// password is passed only when it is not empty.
        /// </summary>
        internal static Workbook GetWorkbook(string path,String password)
        {
            string dest = path;
            if (!PDFUtil.IsFileWritable(dest))
                dest = CopyToTempFolder(dest);
            if (string.IsNullOrEmpty(password))
                return new Workbook(dest);
            else
                return new Workbook(dest, new Aspose.Cells.LoadOptions { Password = password });
        }
        internal static Aspose.Slides.Presentation GetPresentation(string path, String password)
        {
            string dest = path;
            if (!PDFUtil.IsFileWritable(dest))
                dest = PDFUtil.CopyToTempFolder(dest);
            if (string.IsNullOrEmpty(password))
                return new Aspose.Slides.Presentation(dest);
            else
                return new Aspose.Slides.Presentation(dest,new Aspose.Slides.LoadOptions { Password =password});
        }
        internal static ZenbeMex.Document GetWordDocument(String path,String pass)
        {
            string dest = path;
            if (!PDFUtil.IsFileWritable(dest))
                dest = PDFUtil.CopyToTempFolder(dest);
            if (string.IsNullOrEmpty(pass))
                return new ZenbeMex.Document(dest, new ZenbeMex.Loading.LoadOptions());
            else
                return new ZenbeMex.Document(dest, new ZenbeMex.Loading.LoadOptions(pass));
        }
        internal static DraneZo.Document GetPDFDocument(string path,string pass)
        {
            string dest = path;
            if (!PDFUtil.IsFileWritable(dest))
                dest = PDFUtil.CopyToTempFolder(dest);
            if (string.IsNullOrEmpty(pass))
                return new DraneZo.Document(dest);
            else
                return new DraneZo.Document(dest, pass);
        }

        /// <summary>
        /// 测试文件是否可写入
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns></returns>
        public static bool IsFileWritable(string path)
        {
            try
            {
                // Open mode with write access opens the file without truncating it and fails
                // when the file is missing, locked or read-only.
                FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Write);
                stream.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Appends "pdfconvert" to the folder named by the TEMP environment variable and creates
        /// that folder, which does nothing if it already exists. The returned path ends in a slash,
        /// which MergePPT relies on when it appends a file name.
        /// </summary>
        public static string GetTempDirectory()
        {
            string temp = System.Environment.GetEnvironmentVariable("TEMP");
            string dest = temp + @"/pdfconvert/";
            Directory.CreateDirectory(dest);
            return dest;
        }

        /// <summary>
        /// Copies a file under 100 MB (104,857,600 bytes) into the temp folder and returns the
        /// copy's path; for a missing file, a larger file or any exception it returns the original
        /// path unchanged.
        /// </summary>
        public static string CopyToTempFolder(string path)
        {
            string ret = path;
            try
            {
                string dest = GetTempDirectory();
                if (File.Exists(path))
                {
                    FileInfo fi = new FileInfo(path);
                    if (fi.Length < 100 * 1024 * 1024)
                    {
                        // The file size goes into the copy's name, and an existing copy of the
                        // same name is overwritten from the source on every call.
                        string fileName = Path.GetFileNameWithoutExtension(path) + "_" + fi.Length + fi.Extension;
                        string newFileName = dest + @"\" + fileName;
                        fi.CopyTo(newFileName, true);
                        ret = newFileName;
                    }
                }
            }
            catch (Exception) { }
            return ret;
        }

        /// <summary>
        /// Appends the listed 1-based pages of a PDF to doc; the three methods below do the same
        /// with the pages of an Office file rendered to PDF.
        /// </summary>
        public static void MergePDF(ref DraneZo.Document doc, string path, string pwd, int[] pages)
        {
            AppendPages(doc, GetPDFDocument(path, pwd), pages);
        }
        /// <summary>
        /// Renders the Word document to PDF in memory and appends the requested 1-based pages of
        /// that rendering.
        /// </summary>
        public static void MergeWord(ref DraneZo.Document doc, string path, string pwd, int[] pages)
        {
            MemoryStream stream = new MemoryStream();
            GetWordDocument(path, pwd).Save(stream, ZenbeMex.SaveFormat.Pdf);
            AppendPages(doc, new DraneZo.Document(stream), pages);
        }
        /// <summary>
        /// Loads the file as an Aspose.Cells workbook, renders it to PDF in memory, and appends the
        /// requested pages.
        /// </summary>
        public static void MergeText(ref DraneZo.Document doc, string path, string pwd, int[] pages)
        {
            MemoryStream stream = new MemoryStream();
            GetWorkbook(path, pwd).Save(stream, new PdfSaveOptions());
            AppendPages(doc, new DraneZo.Document(stream), pages);
        }
        /// <summary>
        /// Renders the presentation to a PDF file in the temp folder; the current tick count in the
        /// file name keeps repeated calls on the same source from writing to the same file.
        /// </summary>
        public static void MergePPT(ref DraneZo.Document doc, string path, string pwd, int[] pages)
        {
            string pdfFile = GetTempDirectory() + Path.GetFileNameWithoutExtension(path) + DateTime.Now.Ticks + ".pdf";
            GetPresentation(path, pwd).Save(pdfFile, Aspose.Slides.Export.SaveFormat.Pdf);
            AppendPages(doc, new DraneZo.Document(pdfFile), pages);
        }
        /// <summary>
        /// Adds the source pages to doc in the order they are listed; a page number listed twice is
        /// added twice.
        /// </summary>
        private static void AppendPages(DraneZo.Document doc, DraneZo.Document source, int[] pages)
        {
            foreach (int page in pages)
                doc.Pages.Add(source.Pages[page]);
        }
    }
   
    
   
    /// <summary>
    /// Holds facts about one PDF: PageCount starts at -1 and every flag starts at false until a
    /// caller sets them, and ToString prints all five fields on one line.
    /// </summary>
    public class JFileInfo
    {
        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>字符串</returns>
        public override string ToString()
        {
            return string.Format("PageCount:{0}, IsEncrypted:{1}, IsImagePDF:{2}, IsPwdCorrect:{3}, IsUnreadablePDF:{4}", PageCount, IsEncrypted, IsImagePDF, IsPwdCorrect, IsUnreadablePDF);
        }

        /// <summary>
        /// 页数
        /// </summary>
        public int PageCount = -1;
        /// <summary>
        /// 是否加密
        /// </summary>
        public bool IsEncrypted = false;
        /// <summary>
        /// 是否是图片PDF
        /// </summary>
        public bool IsImagePDF = false;
        /// <summary>
        /// 是否密码正确，输入了密码
        /// </summary>
        public bool IsPwdCorrect = false;
        /// <summary>
        /// 是否是无法读取的PDF
        /// </summary>
        public bool IsUnreadablePDF = false;
    }
}
