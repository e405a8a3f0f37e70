using System.IO;
using DorroNix.Entity;
using PDFConvert.Common.Helper;
using PDFConvert.Common.Models;

namespace PDFConvert.Common.Converters
{
    /// <summary>
    /// Converts a file to a document: the file becomes a PDF of its chosen pages (PreparePdf), which the
    /// engine saves in the target format. Each tile has its own class, as the file list clears its
    /// files by converter type.
    /// </summary>
    public abstract class DocumentConvert : AbstractConvert
    {
        protected override string ConvertItem(ItemInfomation item, string work)
        {
            string pdf = PreparePdf(item, work);
            return Save(item, pdf, EngineHelper.GetPageCount(pdf, null), work);
        }

        protected abstract string Save(ItemInfomation item, string pdf, int pageCount, string work);

        /// <summary>
        /// The engine's PDF conversion cmd of all pages to dest.
        /// </summary>
        protected static string SaveByEngine(ItemInfomation item, string cmd, string pdf, int pageCount, string dest)
        {
            EngineHelper.Convert(cmd, new TaskInput { SourceFile = pdf, DestPath = dest, StartPage = 1, EndPage = pageCount }, item);
            return dest;
        }
    }

    public abstract class ToPdfConvert : DocumentConvert
    {
        protected override string Save(ItemInfomation item, string pdf, int pageCount, string work)
        {
            string dest = OutputFile(item, "", ".pdf");
            File.Copy(pdf, dest, true);
            return dest;
        }
    }

    public class WordToPdf : ToPdfConvert { }
    public class ExcelToPdf : ToPdfConvert { }
    public class PptToPdf : ToPdfConvert { }

    public abstract class ToWordConvert : DocumentConvert
    {
        public override string GetOutputExt()
        {
            return SystemInfos.Singleton.IsOutNewDocument ? ".docx" : ".doc";
        }

        protected override string Save(ItemInfomation item, string pdf, int pageCount, string work)
        {
            string ext = GetOutputExt();
            return SaveByEngine(item, ext == ".doc" ? "PDF2Doc" : "PDF2Docx", pdf, pageCount, OutputFile(item, "", ext));
        }
    }

    public class PdfToWord : ToWordConvert { }
    public class ExcelToWord : ToWordConvert { }
    public class PptToWord : ToWordConvert { }

    public abstract class ToExcelConvert : DocumentConvert
    {
        public override string GetOutputExt()
        {
            return SystemInfos.Singleton.IsOutNewDocument ? ".xlsx" : ".xls";
        }

        protected override string Save(ItemInfomation item, string pdf, int pageCount, string work)
        {
            string ext = GetOutputExt();
            return SaveByEngine(item, ext == ".xls" ? "PDF2XLS" : "PDF2Xlsx", pdf, pageCount, OutputFile(item, "", ext));
        }
    }

    public class PdfToExcel : ToExcelConvert { }
    public class WordToExcel : ToExcelConvert { }
    public class PptToExcel : ToExcelConvert { }

    /// <summary>
    /// The engine makes presentations as .pptx only.
    /// </summary>
    public abstract class ToPptConvert : DocumentConvert
    {
        public override string GetOutputExt()
        {
            return ".pptx";
        }

        protected override string Save(ItemInfomation item, string pdf, int pageCount, string work)
        {
            return SaveByEngine(item, "PDF2Pptx", pdf, pageCount, OutputFile(item, "", ".pptx"));
        }
    }

    public class PdfToPpt : ToPptConvert { }
    public class WordToPpt : ToPptConvert { }
    public class ExcelToPpt : ToPptConvert { }

    /// <summary>
    /// One image a page, in ImagesOutputFormat, in a folder named after the file.
    /// </summary>
    public abstract class ToImageConvert : DocumentConvert
    {
        public override string GetOutputExt()
        {
            return "." + SystemInfos.Singleton.ImagesOutputFormat.ToLower();
        }

        protected override string Save(ItemInfomation item, string pdf, int pageCount, string work)
        {
            string folder = OutputFile(item, "", "");
            Directory.CreateDirectory(folder);
            EngineHelper.Convert(EngineHelper.ToImageCommand(SystemInfos.Singleton.ImagesOutputFormat), new PDFToImageTaskInput
            {
                SourceFile = pdf,
                DestPath = Path.Combine(folder, Path.GetFileName(folder) + GetOutputExt()),
                StartPage = 1,
                EndPage = pageCount
            }, item);
            return folder;
        }
    }

    public class PdfToImage : ToImageConvert { }
    public class WordToImage : ToImageConvert { }
    public class OtherToImage : ToImageConvert { }

    public abstract class ToTxtConvert : DocumentConvert
    {
        public override string GetOutputExt()
        {
            return ".txt";
        }

        protected override string Save(ItemInfomation item, string pdf, int pageCount, string work)
        {
            string dest = OutputFile(item, "", ".txt");
            File.Delete(dest);
            return SaveByEngine(item, "PDF2Txt", pdf, pageCount, dest);
        }
    }

    public class PdfToTxt : ToTxtConvert { }
    public class WordToTxt : ToTxtConvert { }
    public class OtherToTxt : ToTxtConvert { }

    /// <summary>
    /// The engine makes a Word document of the PDF, which the Word library saves as HTML.
    /// </summary>
    public abstract class ToHtmlConvert : DocumentConvert
    {
        public override string GetOutputExt()
        {
            return ".html";
        }

        protected override string Save(ItemInfomation item, string pdf, int pageCount, string work)
        {
            string docx = SaveByEngine(item, "PDF2Docx", pdf, pageCount, Path.ChangeExtension(pdf, ".docx"));
            string dest = OutputFile(item, "", ".html");
            new ZenbeMex.Document(docx).Save(dest, ZenbeMex.SaveFormat.Html);
            return dest;
        }
    }

    public class PdfToHtml : ToHtmlConvert { }
    public class WordToHtml : ToHtmlConvert { }
    public class OtherToHtml : ToHtmlConvert { }
}
