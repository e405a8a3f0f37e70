using System.IO;
using DorroNix.Entity;

namespace PubOperate
{
    /// <summary>
    /// 转TXT：the text of the pages (a PDF, or another file made into one first), UTF-8.
    /// </summary>
    public class ToTxt : OperateBase
    {
        public ToTxt(string strTaskType, string strFilePath, string strOutPath, string strIniPath, string strPageRange,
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
                string strOutFile = GetOutFile(".txt");
                //引擎追加写入，先删除旧文件
                File.Delete(strOutFile);
                TaskInput input = new TaskInput { SourceFile = strPdf, Password = strPwd, DestPath = strOutFile, StartPage = m_nStartPage, EndPage = m_nEndPage };
                string strError;
                return Done(m_Engine.Convert("PDF2Txt", input.ToString(), ConvertGoOn, out strError), strError);
            });
        }
    }
}
