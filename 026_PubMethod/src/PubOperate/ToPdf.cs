using System;
using System.Linq;
using DorroNix.Entity;
using PubMethod;

namespace PubOperate
{
    /// <summary>
    /// 转PDF. file2pdf: a Word or text file (pages), workbook (sheets), presentation (slides),
    /// picture or PDF (pages) of the page range to &lt;name&gt;.pdf. img2pdf: the pictures of
    /// filePath ('|' between paths) one a page, laid out by pageInfo "size:direction:margin"
    /// (size 0 the picture's own, 1-6 A1-A6; direction -1 as is, 0 portrait, 1 landscape; margin
    /// 0 none, 1 small, 2 large). Watermark types 1-3 are then stamped on the PDF.
    /// </summary>
    public class ToPdf : OperateBase
    {
        public ToPdf(string strTaskType, string strFilePath, string strOutPath, string strIniPath, string strPageRange,
            string strTempDir, string strFileExt, string strFilePwd, int nWaterType, string strWaterText,
            string strSplitPage, string strExtendInfo, int nProgStart, int nProgEnd)
            : base(strTaskType, strFilePath, strOutPath, strIniPath, strPageRange, strTempDir, strFileExt, strFilePwd, nProgStart, nProgEnd)
        {
            Run(() =>
            {
                if (!SetPageRange(m_strFilePath, m_strFilePwd))
                {
                    return false;
                }
                string strOutFile = GetOutFile(".pdf");
                return FileToPdf(m_strFilePath, m_strFilePwd, strOutFile) && WaterMark(strOutFile, nWaterType, strWaterText);
            });
        }

        public ToPdf(string strTaskType, string strFilePath, string strOutPath, string strIniPath, string strPageRange,
            string strTempDir, string strFileExt, int nWaterType, string strWaterText,
            string strSplitPage, string strExtendInfo, string strPageInfo, int nProgStart, int nProgEnd)
            : base(strTaskType, strFilePath, strOutPath, strIniPath, strPageRange, strTempDir, strFileExt, string.Empty, nProgStart, nProgEnd)
        {
            Run(() =>
            {
                string strSize, strDirection, strMargin;
                pubMethod.AnalyzePageInfoSplitStr(strPageInfo, ':', out strSize, out strDirection, out strMargin);
                ImageToPDFTaskInput input = new ImageToPDFTaskInput();
                input.SourceFile = m_strFilePath.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                input.DestPath = GetOutFile(".pdf");
                int.TryParse(strSize, out input.PageSize);
                if (!int.TryParse(strDirection, out input.PageDirection))
                {
                    input.PageDirection = -1;
                }
                int.TryParse(strMargin, out input.PageMargin);
                m_nStartPage = 1;
                m_nEndPage = input.SourceFile.Count();
                string strError;
                return Done(m_Engine.Convert("Jpg2PDF", input.ToString(), ConvertGoOn, out strError), strError)
                    && WaterMark(input.DestPath, nWaterType, strWaterText);
            });
        }

        //水印类型1-3时给生成的PDF加水印
        private bool WaterMark(string strPdfFile, int nWaterType, string strWaterText)
        {
            if (nWaterType < 1 || nWaterType > 3)
            {
                return true;
            }
            if (!AddWaterMark(strPdfFile, string.Empty, nWaterType, strWaterText, strPdfFile))
            {
                m_strError = "watermark failed";
                return false;
            }
            return true;
        }
    }
}
