using PubMethod;

namespace PubOperate
{
    //获取文件页数
    public static class GetFilePageCount
    {
        /// <summary>
        /// Pages of a PDF or Word file, sheets of a workbook, slides of a presentation (one PDF page
        /// each when converted), 1 for other files; 0 when the file does not exist, -1 when it
        /// cannot be read.
        /// </summary>
        public static int GetFilePages(string strFilePath)
        {
            string strError;
            return new DorroNix.DorroNix().GetPageCount(strFilePath, string.Empty, out strError);
        }

        //页数，同时写入INI文件的[Result] PageNum
        public static int GetFilePagesByFile(string strFilePath, string strIniPath)
        {
            int nPages = GetFilePages(strFilePath);
            pubMethod.WritePrivateProfileString("Result", "PageNum", nPages.ToString(), strIniPath);
            return nPages;
        }
    }
}
