using DorroNix.Entity;

namespace PubOperate
{
    /// <summary>
    /// 转PPT：pages of the file (a PDF, or another file made into one first) to .pptx.
    /// </summary>
    public class ToPpt : OperateBase
    {
        public ToPpt(string strTaskType, string strFilePath, string strOutPath, string strIniPath, string strPageRange,
            string strTempDir, string strFileExt, string strFilePwd, int nProgStart, int nProgEnd)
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
                TaskInput input = new TaskInput { SourceFile = strPdf, Password = strPwd, DestPath = GetOutFile(".pptx"), StartPage = m_nStartPage, EndPage = m_nEndPage };
                string strError;
                return Done(m_Engine.Convert("PDF2Pptx", input.ToString(), ConvertGoOn, out strError), strError);
            });
        }
    }
}
