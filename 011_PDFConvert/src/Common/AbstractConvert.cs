using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorroNix.Entity;
using PDFConvert.Common.BllConvert;
using PDFConvert.Common.Converters;
using PDFConvert.Common.Enums;
using PDFConvert.Common.Helper;
using PDFConvert.Common.Models;

namespace PDFConvert.Common
{
    /// <summary>
    /// A converter behind a tile: which files it takes, how it counts their pages and reads the page
    /// choice, and the conversion itself. Every conversion first asks the non-member check
    /// (SystemInfos.ActionForNonmemberAchieve), which may ask for the non-member stamp.
    /// </summary>
    public abstract class AbstractConvert
    {
        private static readonly string[] PdfExts = { ".pdf" };
        private static readonly string[] WordExts = { ".doc", ".docx" };
        private static readonly string[] ExcelExts = { ".xls", ".xlsx" };
        private static readonly string[] PptExts = { ".ppt", ".pptx" };
        private static readonly string[] ImageExts = { ".jpg", ".jpeg", ".png", ".bmp", ".tif", ".tiff" };

        /// <summary>
        /// The text of the stamp a non-member's output carries.
        /// </summary>
        public const string NonmemberStampText = "PDF变换通 非会员版";

        /// <summary>
        /// Set by the non-member check: the output gets the non-member stamp.
        /// </summary>
        public bool IsNeedToAddStamp { get; set; }

        /// <summary>
        /// Converts one file. False with the reason in msg and item.Error when it failed; a cancelled
        /// item (refused by the non-member check, or stopped) returns true with status Cancel, as the
        /// channel counts it by its status.
        /// </summary>
        public virtual bool Convert(ItemInfomation item, ref string msg)
        {
            if (!SystemInfos.Singleton.ActionForNonmemberAchieve(this))
            {
                item.Status = StatusType.Cancel;
                return true;
            }
            return Run(item, ref msg, work => item.FileConvertPath = ConvertItem(item, work));
        }

        /// <summary>
        /// Converts the files together; a converter that joins them overrides it, the others convert
        /// them one by one. Failures are left in each item's Error.
        /// </summary>
        public virtual bool Convert(ItemInfomation[] items, ref string msg)
        {
            if (!SystemInfos.Singleton.ActionForNonmemberAchieve(this))
            {
                foreach (ItemInfomation item in items)
                    item.Status = StatusType.Cancel;
                return true;
            }
            bool result = true;
            foreach (ItemInfomation item in items)
                result &= Run(item, ref msg, work => item.FileConvertPath = ConvertItem(item, work));
            return result;
        }

        /// <summary>
        /// Makes the output of one file in its output folder (item.FileConvertPath) and returns its
        /// path; work is an empty folder for the steps in between.
        /// </summary>
        protected abstract string ConvertItem(ItemInfomation item, string work);

        /// <summary>
        /// The extension of the output; the document converters follow IsOutNewDocument.
        /// </summary>
        public virtual string GetOutputExt()
        {
            return ".pdf";
        }

        public bool CheckFileExt(string ext, ConvertFormat format)
        {
            return GetExts(format).Contains((ext ?? "").ToLower());
        }

        /// <summary>
        /// The open-file dialog's filter for the converter's files.
        /// </summary>
        public string GetFileExt(ConvertFormat format)
        {
            string exts = string.Join(";", GetExts(format).Select(x => "*" + x));
            return GetFileTypeDescribe(format) + "(" + exts + ")|" + exts;
        }

        public string GetFileTypeDescribe(ConvertFormat format)
        {
            string[] exts = GetExts(format);
            if (exts == PdfExts) return "PDF文件";
            if (exts == WordExts) return "Word文件";
            if (exts == ExcelExts) return "Excel文件";
            if (exts == PptExts) return "PPT文件";
            if (exts == ImageExts) return "图片文件";
            return exts.Length > 0 ? "Excel/PPT文件" : "";
        }

        /// <summary>
        /// The files a format takes, by its tile; a format without a tile takes none.
        /// </summary>
        private static string[] GetExts(ConvertFormat format)
        {
            switch (format)
            {
                case ConvertFormat.PDF2Word:
                case ConvertFormat.PDF2Excel:
                case ConvertFormat.PDF2PPT:
                case ConvertFormat.PDF2Image:
                case ConvertFormat.PDFToText:
                case ConvertFormat.PDF2Html:
                case ConvertFormat.PDFMerge:
                case ConvertFormat.PDFCut:
                case ConvertFormat.PDFSecurity:
                case ConvertFormat.PDFDecode:
                case ConvertFormat.PDFSizeReduction:
                case ConvertFormat.PDFImgSave:
                case ConvertFormat.PDFFile:
                case ConvertFormat.PDFFlag:
                    return PdfExts;
                case ConvertFormat.WordToPDF:
                case ConvertFormat.WordToExcel2007:
                case ConvertFormat.WordToPPT2007:
                case ConvertFormat.Word2Html:
                case ConvertFormat.WordToImg:
                case ConvertFormat.ExportWordToTxt:
                    return WordExts;
                case ConvertFormat.ExcelToPDF:
                case ConvertFormat.ExcelToWord2007:
                case ConvertFormat.ExcelToPPT2007:
                    return ExcelExts;
                case ConvertFormat.PPTToPDF:
                case ConvertFormat.PPTToWord2007:
                case ConvertFormat.PPTToExcel2007:
                    return PptExts;
                case ConvertFormat.ExcelToImage:
                case ConvertFormat.ExportOtherToTxt:
                case ConvertFormat.Other2Html:
                    return ExcelExts.Concat(PptExts).ToArray();
                case ConvertFormat.ImageToPDF:
                    return ImageExts;
                default:
                    return new string[0];
            }
        }

        /// <summary>
        /// The file's pages (slides, sheets; 1 for an image). -1: it is encrypted and item.Password
        /// does not open it; -2: it cannot be read, with the reason in item.Error.
        /// </summary>
        public virtual int GetPageCount(ItemInfomation item)
        {
            string file = item.SourceFilePath;
            if (EngineHelper.Engine.IsEncrypted(file, out string errorInfo) == (int)MethodResult.Success
                && EngineHelper.Engine.IsPwdCorrect(file, item.Password, out errorInfo) != (int)MethodResult.Success)
                return -1;
            try
            {
                return EngineHelper.GetPageCount(file, item.Password);
            }
            catch (Exception ex)
            {
                item.Error = ex;
                return -2;
            }
        }

        /// <summary>
        /// Reads the page choice (PageRangeSave) into item.Pagelist and MaxConvertPages: "全部" or an
        /// empty choice is every page, as is every-N splitting; ranges outside the document are left
        /// out, and a choice that does not read counts as every page. isReadPageCount reads the page
        /// count first when it is not known yet, or always with isReload.
        /// </summary>
        public virtual void InitPageList(ItemInfomation item, bool isReadPageCount, bool isReload = false)
        {
            if (isReadPageCount && (item.TotalPages <= 0 || isReload))
            {
                int count = GetPageCount(item);
                if (count > 0)
                    item.TotalPages = count;
            }
            List<int> all = Enumerable.Range(1, Math.Max(0, item.TotalPages)).ToList();
            List<int> pages = all;
            if (!IsAllPages(item) && !IsEveryPattern(item))
            {
                try
                {
                    pages = FPageNum.GetPage(item.PageRangeSave);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            item.Pagelist = pages.Where(x => x >= 1 && x <= item.TotalPages).ToList();
            item.MaxConvertPages = item.Pagelist.Count;
        }

        protected static bool IsAllPages(ItemInfomation item)
        {
            return string.IsNullOrWhiteSpace(item.PageRangeSave) || item.PageRangeSave == "全部";
        }

        protected static bool IsEveryPattern(ItemInfomation item)
        {
            return item.Pattern == ConvertPattern.ByPageOut || item.Pattern == ConvertPattern.Every;
        }

        /// <summary>
        /// Runs one file's conversion in a fresh work folder, which is removed afterwards.
        /// </summary>
        protected bool Run(ItemInfomation item, ref string msg, Action<string> convert)
        {
            string work = Path.Combine(Path.GetTempPath(), "PDFConvert", Guid.NewGuid().ToString("N"));
            try
            {
                item.Error = null;
                InitPageList(item, true);
                if (item.Pagelist.Count == 0)
                {
                    item.Status = StatusType.Empty;
                    msg = item.SourceFilePath + ": 没有可转换的页面";
                    return false;
                }
                Directory.CreateDirectory(work);
                Directory.CreateDirectory(item.FileConvertPath);
                convert(work);
                return true;
            }
            catch (OperationCanceledException)
            {
                item.Status = StatusType.Cancel;
                return true;
            }
            catch (Exception ex)
            {
                item.Error = ex;
                item.Status = StatusType.Error;
                msg = item.SourceFilePath + ": " + ex.Message;
                return false;
            }
            finally
            {
                try
                {
                    if (Directory.Exists(work))
                        Directory.Delete(work, true);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The output file name + suffix + ext in the item's output folder.
        /// </summary>
        protected static string OutputFile(ItemInfomation item, string suffix, string ext)
        {
            return Path.Combine(item.FileConvertPath, Path.GetFileNameWithoutExtension(item.SourceFilePath) + suffix + ext);
        }

        /// <summary>
        /// The file as a PDF of its chosen pages, turned and stamped as asked, in the work folder and
        /// under the file's own name.
        /// </summary>
        protected string PreparePdf(ItemInfomation item, string work)
        {
            string source = item.SourceFilePath;
            string pdf = Path.Combine(work, Path.GetFileNameWithoutExtension(source) + ".pdf");
            List<int> pages = item.Pagelist;
            if (!string.Equals(Path.GetExtension(source), ".pdf", StringComparison.OrdinalIgnoreCase))
            {
                string whole = Path.Combine(work, "whole", Path.GetFileName(source) + ".pdf");
                Directory.CreateDirectory(Path.GetDirectoryName(whole));
                string cmd = EngineHelper.ToPdfCommand(source) ?? throw new NotSupportedException("不支持该文件格式: " + source);
                if (cmd.StartsWith("Jpg") || cmd.StartsWith("Png") || cmd.StartsWith("Bmp") || cmd.StartsWith("Tif"))
                    EngineHelper.Convert(cmd, new ImageToPDFTaskInput { SourceFile = new[] { source }, DestPath = whole }, item);
                else
                    EngineHelper.Convert(cmd, new TaskInput { SourceFile = source, Password = item.Password, DestPath = whole, StartPage = 1, EndPage = int.MaxValue }, item);
                int count = EngineHelper.GetPageCount(whole, null);
                // The page choice of a document counts the pages of its PDF.
                pages = IsAllPages(item) || IsEveryPattern(item) ? Enumerable.Range(1, count).ToList()
                    : pages.Where(x => x <= count).ToList();
                source = whole;
            }
            EngineHelper.Extract("PDFExtractPages", new ExtractTaskInput
            {
                SourcePath = source,
                Password = source == item.SourceFilePath ? item.Password : null,
                DestPath = pdf,
                ExtractPages = pages.ToArray()
            }, item);
            Finish(pdf, item.RotateAngle, item);
            return pdf;
        }

        /// <summary>
        /// The PDF to work on for an operation on a PDF: the source with its password when every page is
        /// taken as it is, else the prepared copy (no password).
        /// </summary>
        protected string PdfToWorkOn(ItemInfomation item, string work, out string password)
        {
            bool unchanged = item.Pagelist.SequenceEqual(Enumerable.Range(1, item.TotalPages))
                && item.RotateAngle % 360 == 0 && !IsNeedToAddStamp;
            password = unchanged ? item.Password : null;
            return unchanged ? item.SourceFilePath : PreparePdf(item, work);
        }

        /// <summary>
        /// Turns the PDF's pages by the angle and puts the non-member stamp on them when it is asked
        /// for, in place.
        /// </summary>
        protected void Finish(string pdf, int rotateAngle, ItemInfomation item)
        {
            string temp = pdf + ".tmp.pdf";
            int turns = ((rotateAngle / 90) % 4 + 4) % 4;
            if (turns != 0)
            {
                int count = EngineHelper.GetPageCount(pdf, null);
                EngineHelper.Check(EngineHelper.Engine.PDFRotate(new PDFRotateTaskInput
                {
                    SourceFile = pdf,
                    DestPath = temp,
                    StartPage = 1,
                    EndPage = count,
                    Rotate = turns
                }.ToString(), EngineHelper.Progress(item), out string errorInfo), errorInfo);
                File.Copy(temp, pdf, true);
                File.Delete(temp);
            }
            if (IsNeedToAddStamp)
            {
                PdfStamp stamp = new PdfStamp
                {
                    TextStampValue = NonmemberStampText,
                    Location = WatermarkSettingsLocation.Center,
                    Transparency = 0.3f,
                    RotateAngle = 30,
                    Zoom = 1
                };
                stamp.Stamp(pdf, null, null, temp, item);
                File.Copy(temp, pdf, true);
                File.Delete(temp);
            }
        }
    }
}
