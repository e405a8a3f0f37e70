using System;
using System.Drawing;
using System.IO;
using System.Linq;
using DorroNix.Entity;
using PubMethod;

namespace PubOperate
{
    /// <summary>
    /// PDF操作: the pdf* tasks of ConvertMain and getcompresssize, on the PDF strFilePath (pdfmerge
    /// and getcompresssize: several, '|' between paths) opened with strFilePwd; the result is
    /// &lt;name&gt;.pdf in the output folder unless said otherwise.
    /// pdfsplit: each group of the page range to &lt;name&gt;_&lt;n&gt;.pdf (no range: each page).
    /// pdfmerge: all pages of the files in order. pdfcompress: compression level strKind
    /// (CompressType 0-2). getcompresssize: writes the total size of the files compressed at that
    /// level to the console. pdfdecode: saves without password. pdfencode: opens with strOldPwd
    /// and saves with strFilePwd as its password. pdfgetimg: the pictures of the pages to
    /// &lt;out&gt;/&lt;name&gt;/P&lt;page&gt;_&lt;n&gt;.jpg. pdfwatermark: PdfWatermark.WaterMark of
    /// type strWaterType (1 text, 2 picture strWaterText). pdfdeletewatermark: its type 3.
    /// pdfaddwatermark: a text or picture watermark on the pages of the range at strImgPos, with
    /// transparency strQuality, rotation strImgRotate and scale strImgScale. pdfrotate: the pages
    /// from the first to the last of the range, turned by strImgRotate (EnumImgRotate 0-3).
    /// pdfremovepage: without the pages of the range. pdfaddpagenumbers: the page number at the
    /// foot of the pages of the range.
    /// </summary>
    public class OperPdf : OperateBase
    {
        public OperPdf(string strQuality, string strKind, string strTaskType, string strFilePath, string strOutPath,
            string strIniPath, string strPageRange, string strTempDir, string strFileExt, string strFilePwd, string strOldPwd,
            string strWaterType, string strWaterText, string strImgPos, string strImgRotate, string strImgScale,
            int nProgStart, int nProgEnd)
            : base(strTaskType, strFilePath, strOutPath, strIniPath, strPageRange, strTempDir, strFileExt, strFilePwd, nProgStart, nProgEnd)
        {
            Run(() =>
            {
                string strError = string.Empty;
                switch (m_strTaskType.ToLower())
                {
                    case "pdfsplit":
                        {
                            m_nEndPage = GetPageCount(m_strFilePath, m_strFilePwd);
                            var groups = GetPageGroups(m_strPageRange, m_nEndPage);
                            bool bSuccess = groups.Count > 0;
                            for (int i = 0; i < groups.Count && bSuccess; i++)
                            {
                                ExtractTaskInput input = new ExtractTaskInput { SourcePath = m_strFilePath, Password = m_strFilePwd, DestPath = GetOutFile("_" + (i + 1) + ".pdf"), ExtractPages = groups[i].ToArray() };
                                bSuccess = Done(m_Engine.Extract("PDFExtractPages", input.ToString(), OperateGoOn, out strError), strError);
                            }
                            return bSuccess;
                        }
                    case "pdfmerge":
                        {
                            string[] files = m_strFilePath.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                            MergeTaskInput input = new MergeTaskInput { DestPath = GetOutFile(".pdf") };
                            input.SourceFileList = files.Select(f => new MergeTaskInput.FileItem { FilePath = f, Password = m_strFilePwd, Pages = Enumerable.Range(1, Math.Max(0, GetPageCount(f, m_strFilePwd))).ToArray() }).ToArray();
                            m_nEndPage = files.Length;
                            return Done(m_Engine.Merge("PDFMerge", input.ToString(), OperateGoOn, out strError), strError);
                        }
                    case "pdfcompress":
                        {
                            m_nEndPage = GetPageCount(m_strFilePath, m_strFilePwd);
                            PDFCompressTaskInput input = new PDFCompressTaskInput { SourcePath = m_strFilePath, Password = m_strFilePwd, DestPath = GetOutFile(".pdf"), CompressLevel = int.Parse(strKind) };
                            return Done(m_Engine.PDFCompress(input.ToString(), OperateGoOn, out strError), strError);
                        }
                    case "getcompresssize":
                        {
                            long nSize = 0;
                            string[] files = m_strFilePath.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                            for (int i = 0; i < files.Length; i++)
                            {
                                m_nEndPage = GetPageCount(files[i], m_strFilePwd);
                                PDFCompressTaskInput input = new PDFCompressTaskInput { SourcePath = files[i], Password = m_strFilePwd, DestPath = Path.Combine(m_strTempDir, i + "_" + Path.GetFileName(files[i])), CompressLevel = int.Parse(strKind) };
                                if (!Done(m_Engine.PDFCompress(input.ToString(), OperateGoOn, out strError), strError))
                                {
                                    return false;
                                }
                                nSize += new FileInfo(input.DestPath).Length;
                                File.Delete(input.DestPath);
                            }
                            Console.Write(nSize);
                            return files.Length > 0;
                        }
                    case "pdfdecode":
                        return Done(m_Engine.PDFDecrypt(m_strFilePath, m_strFilePwd, GetOutFile(".pdf"), out strError), strError);
                    case "pdfencode":
                        return Done(m_Engine.PDFEncrypt(m_strFilePath, strOldPwd, m_strFilePwd, GetOutFile(".pdf"), out strError), strError);
                    case "pdfgetimg":
                        {
                            m_nEndPage = GetPageCount(m_strFilePath, m_strFilePwd);
                            string strImgDir = Path.Combine(m_strOutPath, Path.GetFileNameWithoutExtension(m_strFilePath));
                            Directory.CreateDirectory(strImgDir);
                            WriteIni("OutFile", strImgDir);
                            ExtractTaskInput input = new ExtractTaskInput { SourcePath = m_strFilePath, Password = m_strFilePwd, DestPath = strImgDir, ExtractPages = GetPages(m_nEndPage).ToArray() };
                            return Done(m_Engine.Extract("PDFExtractImages", input.ToString(), OperateGoOn, out strError), strError);
                        }
                    case "pdfwatermark":
                        {
                            int nWaterType;
                            int.TryParse(strWaterType, out nWaterType);
                            return AddWaterMark(m_strFilePath, m_strFilePwd, nWaterType, strWaterText, GetOutFile(".pdf"));
                        }
                    case "pdfdeletewatermark":
                        return AddWaterMark(m_strFilePath, m_strFilePwd, 3, strWaterText, GetOutFile(".pdf"));
                    case "pdfaddwatermark":
                        return AddWatermarkPages(strWaterType, strWaterText, strImgPos, strQuality, strImgRotate, strImgScale);
                    case "pdfrotate":
                        {
                            if (!SetPageRange(m_strFilePath, m_strFilePwd))
                            {
                                return false;
                            }
                            PDFRotateTaskInput input = new PDFRotateTaskInput { SourceFile = m_strFilePath, Password = m_strFilePwd, DestPath = GetOutFile(".pdf"), StartPage = m_nStartPage, EndPage = m_nEndPage, Rotate = int.Parse(strImgRotate) };
                            return Done(m_Engine.PDFRotate(input.ToString(), OperateGoOn, out strError), strError);
                        }
                    case "pdfremovepage":
                        {
                            m_nEndPage = GetPageCount(m_strFilePath, m_strFilePwd);
                            PDFDeletePagesTaskInput input = new PDFDeletePagesTaskInput { SourcePath = m_strFilePath, Password = m_strFilePwd, DestPath = GetOutFile(".pdf"), DeletePages = GetPages(m_nEndPage) };
                            return Done(m_Engine.PDFDeletePages(input.ToString(), OperateGoOn, out strError), strError);
                        }
                    case "pdfaddpagenumbers":
                        return AddPageNumbers();
                }
                m_strError = "unknown task";
                return false;
            });
        }

        //指定页加文字/图片水印（PdfWatermark.PdfPageAddWatermark，字体为默认字体）
        private bool AddWatermarkPages(string strWaterType, string strWaterText, string strPos, string strTrans, string strRotate, string strScale)
        {
            Bitmap waterBmp = "2" == strWaterType ? new Bitmap(strWaterText) : null;
            try
            {
                using (DraneZo.Document doc = new DraneZo.Document(m_strFilePath, m_strFilePwd))
                {
                    m_nEndPage = doc.Pages.Count;
                    foreach (int nPage in GetPages(doc.Pages.Count))
                    {
                        if (0 != PDFWaterMethod.PdfWatermark.PdfPageAddWatermark(doc.Pages[nPage], strWaterType, strWaterText, waterBmp,
                                    strPos, strTrans, strRotate, strScale, TextHandle.m_strFontName, TextHandle.m_nFontSize.ToString(), "0"))
                        {
                            m_strError = "watermark failed on page " + nPage;
                            return false;
                        }
                        OperateGoOn(nPage, 0);
                    }
                    doc.Save(GetOutFile(".pdf"));
                }
                return true;
            }
            finally
            {
                if (waterBmp != null)
                {
                    waterBmp.Dispose();
                }
            }
        }

        //页脚居中加页码
        private bool AddPageNumbers()
        {
            using (DraneZo.Document doc = new DraneZo.Document(m_strFilePath, m_strFilePwd))
            {
                m_nEndPage = doc.Pages.Count;
                foreach (int nPage in GetPages(doc.Pages.Count))
                {
                    DraneZo.TextStamp stamp = new DraneZo.TextStamp(nPage.ToString());
                    stamp.XIndent = doc.Pages[nPage].BleedBox.Width / 2;
                    stamp.YIndent = 20;
                    doc.Pages[nPage].AddStamp(stamp);
                    OperateGoOn(nPage, 0);
                }
                doc.Save(GetOutFile(".pdf"));
            }
            return true;
        }
    }
}
