using DorroNix.Entity;

namespace PubOperate
{
    /// <summary>
    /// 转Excel：pages of the file (a PDF, or another file made into one first) to .xls/.xlsx
    /// (fileExt, default xlsx), one worksheet a page.
    /// </summary>
    public class ToExcel : OperateBase
    {
        public ToExcel(string strTaskType, string strFilePath, string strOutPath, string strIniPath, string strPageRange,
            string strTempDir, string strFileExt, string strFilePwd, string strSplitPage, int nProgStart, int nProgEnd)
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
                string strExt = GetExt(".xlsx");
                TaskInput input = new TaskInput { SourceFile = strPdf, Password = strPwd, DestPath = GetOutFile(strExt), StartPage = m_nStartPage, EndPage = m_nEndPage };
                string strError;
                return Done(m_Engine.Convert(".xls" == strExt ? "PDF2XLS" : "PDF2Xlsx", input.ToString(), ConvertGoOn, out strError), strError);
            });
        }
    }
}
