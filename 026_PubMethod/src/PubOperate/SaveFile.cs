using System.IO;
using System.Text;

namespace PubOperate
{
    //保存台账
    public static class SaveFile
    {
        /// <summary>
        /// 保存用户导入的台账: writes strContent (rows on lines, cells separated by commas) to
        /// strOutFile; strType "xls" or "xlsx" makes it a workbook, any other type plain UTF-8
        /// text. Returns 1, or -1 on failure.
        /// </summary>
        public static int Save2LocalFiles(string strType, string strOutFile, string strContent)
        {
            try
            {
                string strDir = Path.GetDirectoryName(Path.GetFullPath(strOutFile));
                if (!Directory.Exists(strDir))
                {
                    Directory.CreateDirectory(strDir);
                }
                string strKind = (strType ?? string.Empty).Trim().TrimStart('.').ToLower();
                if ("xls" == strKind || "xlsx" == strKind)
                {
                    string strCsv = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
                    try
                    {
                        File.WriteAllText(strCsv, strContent, new UTF8Encoding(false));
                        using (Aspose.Cells.Workbook book = new Aspose.Cells.Workbook(strCsv))
                        {
                            book.Save(strOutFile);
                        }
                    }
                    finally
                    {
                        File.Delete(strCsv);
                    }
                }
                else
                {
                    File.WriteAllText(strOutFile, strContent, new UTF8Encoding(false));
                }
                return 1;
            }
            catch (System.Exception ex)
            {
                PubMethod.pubMethod.writelog(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "errlog.txt"), "Save2LocalFiles:" + ex.Message);
                return -1;
            }
        }
    }
}
