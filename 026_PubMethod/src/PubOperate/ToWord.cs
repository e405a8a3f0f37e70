using DorroNix.Entity;

namespace PubOperate
{
    /// <summary>
    /// 转Word：pages of the file (a PDF, or another file made into one first) to .doc/.docx
    /// (fileExt, default docx); a watermark text, when given, is stamped on the pages first.
    /// </summary>
    public class ToWord : OperateBase
    {
        public ToWord(string strTaskType, string strFilePath, string strOutPath, string strIniPath, string strPageRange,
            string strTempDir, string strFileExt, string strFilePwd, string strWaterText, int nProgStart, int nProgEnd)
            : base(strTaskType, strFilePath, strOutPath, strIniPath, strPageRange, strTempDir, strFileExt, strFilePwd, nProgStart, nProgEnd)
        {
            Run(() =>
            {
                string strPwd;
                string strPdf = GetSourcePdf(out strPwd);
                if (strPdf == null || !SetPageRange(strPdf, strPwd))
                {
                    return false;
                }
                if (!string.IsNullOrEmpty(strWaterText) && strWaterText.Trim().Length > 0 && !WaterMarkSource(ref strPdf, ref strPwd, 1, strWaterText))
                {
                    return false;
                }
                string strExt = GetExt(".docx");
                TaskInput input = new TaskInput { SourceFile = strPdf, Password = strPwd, DestPath = GetOutFile(strExt), StartPage = m_nStartPage, EndPage = m_nEndPage };
                string strError;
                return Done(m_Engine.Convert(".doc" == strExt ? "PDF2Doc" : "PDF2Docx", input.ToString(), ConvertGoOn, out strError), strError);
            });
        }
    }
}
