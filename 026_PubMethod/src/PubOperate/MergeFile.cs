using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorroNix.Entity;
using PubMethod;

namespace PubOperate
{
    //文件合并
    public static class MergeFile
    {
        /// <summary>
        /// All pages of the files of strInFiles ('|' between paths; PDF, Word and text, workbooks,
        /// presentations, pictures) in order into the PDF strOutFile. Returns 1, or -1 on failure.
        /// </summary>
        public static int MergeAllFiles(string strInFiles, string strOutFile)
        {
            string strTempDir = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TEMP"), "merge" + System.Diagnostics.Process.GetCurrentProcess().Id);
            try
            {
                return new MergeTask(strInFiles, strOutFile, strTempDir).intResult;
            }
            finally
            {
                pubMethod.DeleteFolder(strTempDir);
            }
        }

        //合并任务：非PDF文件先转为临时PDF
        private class MergeTask : OperateBase
        {
            public MergeTask(string strInFiles, string strOutFile, string strTempDir)
                : base("mergefile", strInFiles, Path.GetDirectoryName(Path.GetFullPath(strOutFile)), string.Empty, string.Empty, strTempDir, string.Empty, string.Empty, 0, 100)
            {
                Run(() =>
                {
                    List<MergeTaskInput.FileItem> items = new List<MergeTaskInput.FileItem>();
                    string[] files = strInFiles.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < files.Length; i++)
                    {
                        string strPdf = files[i];
                        if (GetFileKind(strPdf) != "pdf")
                        {
                            m_nStartPage = 1;
                            m_nEndPage = Math.Max(1, GetPageCount(files[i], string.Empty));
                            strPdf = Path.Combine(m_strTempDir, i + "_" + Path.GetFileNameWithoutExtension(files[i]) + ".pdf");
                            if (!FileToPdf(files[i], string.Empty, strPdf))
                            {
                                return false;
                            }
                        }
                        items.Add(new MergeTaskInput.FileItem { FilePath = strPdf, Password = string.Empty, Pages = Enumerable.Range(1, GetPageCount(strPdf, string.Empty)).ToArray() });
                    }
                    Directory.CreateDirectory(m_strOutPath);
                    MergeTaskInput input = new MergeTaskInput { SourceFileList = items.ToArray(), DestPath = strOutFile };
                    m_nStartPage = 1;
                    m_nEndPage = items.Count;
                    string strError;
                    return items.Count > 0 && Done(m_Engine.Merge("PDFMerge", input.ToString(), OperateGoOn, out strError), strError);
                });
            }
        }
    }
}
