using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorroNix.Entity;
using PubMethod;

namespace PubOperate
{
    /// <summary>
    /// What the tasks share. Each task does its work in its constructor and leaves intResult: 1
    /// the document was made, -1 it failed. Progress (from nProgStart to nProgEnd per cent), the
    /// output file and the result go to [Result] of the INI file the task is given. The PDF and
    /// Office work is done by the DorroNix engine.
    /// </summary>
    public abstract class OperateBase
    {
        public int intResult = -1;

        protected const string INI_SECTION = "Result";
        protected static readonly string m_strLogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "errlog.txt");

        protected string m_strTaskType;
        protected string m_strFilePath;
        protected string m_strOutPath;
        protected string m_strIniPath;
        protected string m_strPageRange;
        protected string m_strTempDir;
        protected string m_strFileExt;
        protected string m_strFilePwd;
        protected int m_nProgStart;
        protected int m_nProgEnd;
        //当前处理的页码范围（进度按此计算）
        protected int m_nStartPage = 1;
        protected int m_nEndPage = 1;
        protected DorroNix.DorroNix m_Engine = new DorroNix.DorroNix();
        protected string m_strError = string.Empty;
        private bool m_bOwnTempDir;

        protected OperateBase(string strTaskType, string strFilePath, string strOutPath, string strIniPath, string strPageRange,
            string strTempDir, string strFileExt, string strFilePwd, int nProgStart, int nProgEnd)
        {
            m_strTaskType = strTaskType;
            m_strFilePath = strFilePath;
            m_strOutPath = strOutPath;
            m_strIniPath = strIniPath;
            m_strPageRange = strPageRange;
            //未给临时目录时用系统临时目录下的一个，任务结束时删除
            m_bOwnTempDir = string.IsNullOrEmpty(strTempDir);
            m_strTempDir = m_bOwnTempDir ? Path.Combine(Path.GetTempPath(), "PDFConsole" + System.Diagnostics.Process.GetCurrentProcess().Id) : strTempDir;
            m_strFileExt = strFileExt;
            m_strFilePwd = strFilePwd ?? string.Empty;
            m_nProgStart = nProgStart;
            m_nProgEnd = nProgEnd;
            if (!Directory.Exists(m_strTempDir))
            {
                Directory.CreateDirectory(m_strTempDir);
            }
        }

        //执行任务：work返回是否成功，异常记为失败
        protected void Run(Func<bool> work)
        {
            bool bSuccess = false;
            try
            {
                bSuccess = work();
            }
            catch (Exception ex)
            {
                m_strError = ex.Message;
            }
            if (m_bOwnTempDir)
            {
                pubMethod.DeleteFolder(m_strTempDir);
            }
            SetResult(bSuccess, m_strError);
        }

        //引擎结果：0成功，其他失败（记下错误信息）
        protected bool Done(int nRes, string strError)
        {
            m_strError = strError;
            return 0 == nRes;
        }

        //写INI
        protected void WriteIni(string strKey, string strValue)
        {
            if (!string.IsNullOrEmpty(m_strIniPath))
            {
                pubMethod.WritePrivateProfileString(INI_SECTION, strKey, strValue, m_strIniPath);
            }
        }

        //记录结果：1成功 -1失败
        protected void SetResult(bool bSuccess, string strError)
        {
            intResult = bSuccess ? 1 : -1;
            if (!bSuccess)
            {
                pubMethod.writelog(m_strLogFile, m_strTaskType + " " + m_strFilePath + ":" + strError);
            }
            if (!string.IsNullOrEmpty(GlobsytaFenble.strTaskName))
            {
                WriteIni("TaskName", GlobsytaFenble.strTaskName);
            }
            if (bSuccess)
            {
                WriteIni("Progress", m_nProgEnd.ToString());
            }
            WriteIni("Result", intResult.ToString());
        }

        //进度回调：转换类（ConvertBase）返回0继续
        protected int ConvertGoOn(int nPageNo, int nSourcePtr)
        {
            SetProgress(nPageNo);
            return 0;
        }

        //进度回调：操作类（ProcessBase）返回1继续
        protected int OperateGoOn(int nPageNo, int nSourcePtr)
        {
            SetProgress(nPageNo);
            return 1;
        }

        private void SetProgress(int nPageNo)
        {
            int nTotal = Math.Max(1, m_nEndPage - m_nStartPage + 1);
            int nDone = Math.Max(0, Math.Min(nTotal, nPageNo - m_nStartPage + 1));
            WriteIni("Progress", (m_nProgStart + (m_nProgEnd - m_nProgStart) * nDone / nTotal).ToString());
        }

        //输出文件：输出目录下的源文件名加扩展名；与源文件同名时加"_1"
        protected string GetOutFile(string strExt)
        {
            if (!Directory.Exists(m_strOutPath))
            {
                Directory.CreateDirectory(m_strOutPath);
            }
            string strSource = m_strFilePath.Split('|')[0];
            string strName = Path.GetFileNameWithoutExtension(strSource);
            string strOutFile = Path.Combine(m_strOutPath, strName + strExt);
            if (string.Equals(Path.GetFullPath(strOutFile), Path.GetFullPath(strSource), StringComparison.OrdinalIgnoreCase))
            {
                strOutFile = Path.Combine(m_strOutPath, strName + "_1" + strExt);
            }
            WriteIni("OutFile", strOutFile);
            return strOutFile;
        }

        //输出扩展名：给定的文档格式，未给时用默认
        protected string GetExt(string strDefaultExt)
        {
            return string.IsNullOrEmpty(m_strFileExt) ? strDefaultExt : "." + m_strFileExt.Trim().TrimStart('.').ToLower();
        }

        /// <summary>
        /// The page groups of strPageRange: groups are separated by ',' or ';', a group is one page
        /// "5" or a range "3-7" (either order). Pages outside 1..nPageCount are dropped. An empty
        /// range gives every page as a group of its own. "1,3-4" on 5 pages gives {1}, {3, 4}.
        /// </summary>
        public static List<List<int>> GetPageGroups(string strPageRange, int nPageCount)
        {
            List<List<int>> groups = new List<List<int>>();
            if (string.IsNullOrEmpty(strPageRange) || strPageRange.Trim().Length == 0)
            {
                for (int i = 1; i <= nPageCount; i++)
                {
                    groups.Add(new List<int> { i });
                }
                return groups;
            }
            foreach (string strItem in strPageRange.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string strStart, strEnd, strRest;
                pubMethod.AnalyzePageInfoSplitStr(strItem, '-', out strStart, out strEnd, out strRest);
                int nStart = int.Parse(strStart);
                int nEnd = string.IsNullOrEmpty(strEnd) ? nStart : int.Parse(strEnd);
                int nStep = nStart <= nEnd ? 1 : -1;
                List<int> group = new List<int>();
                for (int i = nStart; i != nEnd + nStep; i += nStep)
                {
                    if (i >= 1 && i <= nPageCount)
                    {
                        group.Add(i);
                    }
                }
                if (group.Count > 0)
                {
                    groups.Add(group);
                }
            }
            return groups;
        }

        //页码列表（去重，保持顺序）
        protected List<int> GetPages(int nPageCount)
        {
            return GetPageGroups(m_strPageRange, nPageCount).SelectMany(g => g).Distinct().ToList();
        }

        //页数（DorroNix：PDF页数、Word页数、Excel工作表数、PPT幻灯片数，其他为1）
        protected int GetPageCount(string strFile, string strPwd)
        {
            string strError;
            return m_Engine.GetPageCount(strFile, strPwd, out strError);
        }

        //按页码范围设定起止页（转换只处理连续的页：取最小到最大）
        protected bool SetPageRange(string strFile, string strPwd)
        {
            List<int> pages = GetPages(GetPageCount(strFile, strPwd));
            if (pages.Count == 0)
            {
                return false;
            }
            m_nStartPage = pages.Min();
            m_nEndPage = pages.Max();
            return true;
        }

        //文件类型
        protected static string GetFileKind(string strFile)
        {
            switch (Path.GetExtension(strFile).ToLower())
            {
                case ".pdf":
                    return "pdf";
                case ".xls":
                case ".xlsx":
                case ".csv":
                case ".ods":
                    return "excel";
                case ".ppt":
                case ".pptx":
                case ".odp":
                    return "ppt";
                case ".jpg":
                case ".jpeg":
                case ".png":
                case ".bmp":
                case ".gif":
                case ".tif":
                case ".tiff":
                    return "image";
                default:
                    return "word";
            }
        }

        /// <summary>
        /// Any supported file (Word and text, spreadsheet, presentation, picture, PDF) to a PDF of
        /// pages m_nStartPage..m_nEndPage (pictures: one page each).
        /// </summary>
        protected bool FileToPdf(string strFile, string strPwd, string strPdfFile)
        {
            string strError;
            int nRes;
            switch (GetFileKind(strFile))
            {
                case "pdf":
                    {
                        ExtractTaskInput input = new ExtractTaskInput { SourcePath = strFile, Password = strPwd, DestPath = strPdfFile };
                        input.ExtractPages = Enumerable.Range(m_nStartPage, m_nEndPage - m_nStartPage + 1).ToArray();
                        nRes = m_Engine.Extract("PDFExtractPages", input.ToString(), OperateGoOn, out strError);
                        break;
                    }
                case "image":
                    {
                        ImageToPDFTaskInput input = new ImageToPDFTaskInput { SourceFile = new string[] { strFile }, DestPath = strPdfFile };
                        nRes = m_Engine.Convert("Jpg2PDF", input.ToString(), ConvertGoOn, out strError);
                        break;
                    }
                default:
                    {
                        string strCmd = GetFileKind(strFile) == "excel" ? "Xlsx2PDF" : GetFileKind(strFile) == "ppt" ? "Pptx2PDF" : "Docx2PDF";
                        TaskInput input = new TaskInput { SourceFile = strFile, Password = strPwd, DestPath = strPdfFile, StartPage = m_nStartPage, EndPage = m_nEndPage };
                        nRes = m_Engine.Convert(strCmd, input.ToString(), ConvertGoOn, out strError);
                        break;
                    }
            }
            m_strError = strError;
            return 0 == nRes && File.Exists(strPdfFile);
        }

        /// <summary>
        /// The PDF to convert from: the source itself, or (for other files) the source made into a
        /// PDF in the temp folder. strPwd is the password that opens it.
        /// </summary>
        protected string GetSourcePdf(out string strPwd)
        {
            strPwd = m_strFilePwd;
            if (GetFileKind(m_strFilePath) == "pdf")
            {
                return m_strFilePath;
            }
            m_nStartPage = 1;
            m_nEndPage = Math.Max(1, GetPageCount(m_strFilePath, m_strFilePwd));
            string strPdfFile = Path.Combine(m_strTempDir, Path.GetFileNameWithoutExtension(m_strFilePath) + ".pdf");
            strPwd = string.Empty;
            return FileToPdf(m_strFilePath, m_strFilePwd, strPdfFile) ? strPdfFile : null;
        }

        //PDF加水印（PdfWatermark.WaterMark：1文字 2图片 3图片覆盖原水印），保存到strOutPdf
        protected bool AddWaterMark(string strPdfFile, string strPwd, int nWaterType, string strWaterText, string strOutPdf)
        {
            using (DraneZo.Document doc = new DraneZo.Document(strPdfFile, strPwd))
            {
                return 0 == PDFWaterMethod.PdfWatermark.WaterMark(doc, nWaterType, strWaterText, strOutPdf, m_strTempDir);
            }
        }

        //转换前给PDF加文字/图片水印：成功后strPdfFile指向临时文件夹中加了水印的副本
        protected bool WaterMarkSource(ref string strPdfFile, ref string strPwd, int nWaterType, string strWaterText)
        {
            //同名放入子目录，输出文件名随源文件
            string strMarked = Path.Combine(m_strTempDir, "watermark", Path.GetFileName(strPdfFile));
            Directory.CreateDirectory(Path.GetDirectoryName(strMarked));
            if (!AddWaterMark(strPdfFile, strPwd, nWaterType, strWaterText, strMarked))
            {
                m_strError = "watermark failed";
                return false;
            }
            strPdfFile = strMarked;
            strPwd = string.Empty;
            return true;
        }
    }
}
