using System.IO;
using DorroNix.Entity;

namespace PubOperate
{
    /// <summary>
    /// 转HTML：a Word file straight to .html; a PDF (or another file made into one first) through
    /// a .docx of its pages in the temp folder.
    /// </summary>
    public class ToHtml : OperateBase
    {
        public ToHtml(string strTaskType, string strFilePath, string strOutPath, string strIniPath, string strPageRange,
            string strTempDir, string strFileExt, string strFilePwd, int nProgStart, int nProgEnd)
            : base(strTaskType, strFilePath, strOutPath, strIniPath, strPageRange, strTempDir, strFileExt, strFilePwd, nProgStart, nProgEnd)
        {
            Run(() =>
            {
                string strWordFile = m_strFilePath;
                string strWordPwd = m_strFilePwd;
                string strExt = Path.GetExtension(m_strFilePath).ToLower();
                if (".doc" != strExt && ".docx" != strExt)
                {
                    string strPwd;
                    string strPdf = GetSourcePdf(out strPwd);
                    if (strPdf == null || !SetPageRange(strPdf, strPwd))
                    {
                        return false;
                    }
                    strWordFile = Path.Combine(m_strTempDir, Path.GetFileNameWithoutExtension(m_strFilePath) + ".docx");
                    strWordPwd = string.Empty;
                    TaskInput input = new TaskInput { SourceFile = strPdf, Password = strPwd, DestPath = strWordFile, StartPage = m_nStartPage, EndPage = m_nEndPage };
                    string strError;
                    if (!Done(m_Engine.Convert("PDF2Docx", input.ToString(), ConvertGoOn, out strError), strError))
                    {
                        return false;
                    }
                }
                ZenbeMex.Document doc = string.IsNullOrEmpty(strWordPwd) ? new ZenbeMex.Document(strWordFile) : new ZenbeMex.Document(strWordFile, new ZenbeMex.Loading.LoadOptions(strWordPwd));
                doc.Save(GetOutFile(".html"), ZenbeMex.SaveFormat.Html);
                return true;
            });
        }
    }
}
