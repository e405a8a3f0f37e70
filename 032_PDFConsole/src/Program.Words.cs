using System;
using System.IO;
using System.Linq;
using PubMethod;

namespace PDFConsole
{
    public partial class Program
    {
        /// <summary>
        /// 获取文件字数：counts the characters other than white space in the text of the pages of
        /// the range (PubOperate page groups, empty = all) of a PDF, writes them to the console and
        /// to [Result] Words of the INI file, with IsImage 1 for a scanned (image) PDF. Returns 0
        /// for an image PDF, 1 for a PDF with text, -1 on failure.
        /// </summary>
        public static int CheckFileContentType(string filePath, string filePwd, string iniPath, string pageRange)
        {
            License();
            try
            {
                DorroNix.DorroNix engine = new DorroNix.DorroNix();
                string strError;
                int nIsImage = engine.IsImagePDF(filePath, filePwd, out strError);
                if (0 != nIsImage && 1 != nIsImage)
                {
                    pubMethod.writelog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "errlog.txt"), "getfilewords:" + strError);
                    return -1;
                }
                long nWords = 0;
                using (DraneZo.Document doc = new DraneZo.Document(filePath, filePwd))
                {
                    foreach (int nPage in PubOperate.OperateBase.GetPageGroups(pageRange, doc.Pages.Count).SelectMany(g => g).Distinct())
                    {
                        DraneZo.Text.TextAbsorber absorber = new DraneZo.Text.TextAbsorber();
                        doc.Pages[nPage].Accept(absorber);
                        nWords += absorber.Text.Count(c => !char.IsWhiteSpace(c));
                    }
                }
                string strDir = Path.GetDirectoryName(Path.GetFullPath(iniPath));
                if (!Directory.Exists(strDir))
                    Directory.CreateDirectory(strDir);
                pubMethod.WritePrivateProfileString("Result", "Words", nWords.ToString(), iniPath);
                pubMethod.WritePrivateProfileString("Result", "IsImage", (0 == nIsImage ? 1 : 0).ToString(), iniPath);
                Console.Write(nWords);
                return 0 == nIsImage ? 0 : 1;
            }
            catch (Exception ex)
            {
                pubMethod.writelog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "errlog.txt"), "getfilewords:" + ex.Message);
                return -1;
            }
        }
    }
}
