using System.Drawing.Imaging;
using DorroNix.Entity;

namespace PubOperate
{
    /// <summary>
    /// 转图片：pages of the file (a PDF, or another file made into one first) to pictures of
    /// picFormat, one a page named &lt;name&gt;_&lt;page&gt; in the output folder, or with
    /// bMergePages all stacked into &lt;name&gt; (several pictures when very tall). Watermark
    /// types 1-3 are stamped on the pages first.
    /// </summary>
    public class ToImg : OperateBase
    {
        public ToImg(string strTaskType, string strFilePath, string strOutPath, string strIniPath, string strPageRange,
            string strTempDir, ImageFormat picFormat, string strFilePwd, string strQuality, string strKind,
            int nWaterType, string strWaterText, bool bMergePages, int nProgStart, int nProgEnd)
            : base(strTaskType, strFilePath, strOutPath, strIniPath, strPageRange, strTempDir, string.Empty, strFilePwd, nProgStart, nProgEnd)
        {
            Run(() =>
            {
                string strPwd;
                string strPdf = GetSourcePdf(out strPwd);
                if (strPdf == null || !SetPageRange(strPdf, strPwd))
                {
                    return false;
                }
                if (nWaterType >= 1 && nWaterType <= 3 && !WaterMarkSource(ref strPdf, ref strPwd, nWaterType, strWaterText))
                {
                    return false;
                }
                string strCmd = "PDF2Jpg", strExt = ".jpg";
                if (ImageFormat.Png.Equals(picFormat))
                {
                    strCmd = "PDF2Png";
                    strExt = ".png";
                }
                else if (ImageFormat.Bmp.Equals(picFormat))
                {
                    strCmd = "PDF2Bmp";
                    strExt = ".bmp";
                }
                else if (ImageFormat.Gif.Equals(picFormat))
                {
                    strCmd = "PDF2Gif";
                    strExt = ".gif";
                }
                else if (ImageFormat.Tiff.Equals(picFormat))
                {
                    strCmd = "PDF2Tif";
                    strExt = ".tif";
                }
                PDFToImageTaskInput input = new PDFToImageTaskInput { SourceFile = strPdf, Password = strPwd, DestPath = GetOutFile(strExt), StartPage = m_nStartPage, EndPage = m_nEndPage, Merge = bMergePages };
                string strError;
                return Done(m_Engine.Convert(strCmd, input.ToString(), ConvertGoOn, out strError), strError);
            });
        }
    }
}
