/*
 * Converts a PDF page range to a Word file, choosing Doc or DocX from the destination extension.
 * The pages are copied into a temporary document, and its save runs on a background thread.
 * Meanwhile the calling thread polls every 200 ms, reporting progress and checking for abort.
 * Errors from the thread come back through a captured variable and become Fail after the wait.
 */
using DraneZo;
using DorroNix.App;
using DorroNix.JConvert;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace DorroNix.PDF
{
    public class ToWord : ConvertBase
    {
        public ToWord(Entity.ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        /// <summary>
        /// PDF转doc
        /// </summary>
        public override Entity.MethodResult Process(JCmdType cmd, Entity.ITaskInput iInput, out string errorInfo)
        {
            Entity.TaskInput input = iInput as Entity.TaskInput;

            errorInfo = string.Empty;
            Entity.MethodResult result = Entity.MethodResult.Success;
            Document doc = null;
            Document pdfTmpDoc = null;
            Thread thread = null;
            try
            {
                string ext = Path.GetExtension(input.DestPath);
                SaveFormat fmt;
                // Only the exact lowercase extension .doc selects Doc; .DOC, .docx or anything
                // else gives DocX.
                if (ext == ".doc")
                    fmt = SaveFormat.Doc;
                else
                    fmt = SaveFormat.DocX;

                doc = new Document(input.SourceFile, input.Password);
                pdfTmpDoc = new Document();
                for (int i = input.StartPage; i <= input.EndPage; i++)
                {
                    pdfTmpDoc.Pages.Add(doc.Pages[i]);
                }
                bool threadFinish = false;
                Exception saveError = null;
                // Saving runs on its own thread so the loop below can keep reporting progress
                // during a long conversion. An exception there is kept in saveError, and
                // threadFinish is set in finally so the loop ends even when the save fails.
                thread = new Thread(() =>
                {
                    try
                    {
                        pdfTmpDoc.Save(input.DestPath, fmt);
                    }
                    catch (Exception ex)
                    {
                        saveError = ex;
                    }
                    finally
                    {
                        threadFinish = true;
                    }
                });
                thread.Start();
                int progressPage = input.StartPage;
                while (!threadFinish)
                {
                    if (progressPage < input.EndPage)
                    {
                        // On abort the save cannot be stopped, so the thread is joined first and
                        // then the file it wrote is deleted.
                        if (!SetProgress(progressPage))
                        {
                            thread.Join();
                            if (File.Exists(input.DestPath))
                                File.Delete(input.DestPath);
                            return Entity.MethodResult.Abort;
                        }
                    }
                    Thread.Sleep(200);
                }

                // A failure inside the thread is reported like one on this thread: the message is
                // returned, the full text logged and the result set to Fail.
                if (saveError != null)
                {
                    errorInfo = saveError.Message;
                    JLog.WriteLog(saveError.ToString());
                    result = Entity.MethodResult.Fail;
                }
            }
            catch (Exception e)
            {
                errorInfo = e.Message;
                JLog.WriteLog(e.ToString());
                result = Entity.MethodResult.Fail;
            }
            finally
            {
                // The thread is joined before the documents it saves are freed, e.g. when an
                // exception left the loop while the save was still running.
                if (thread != null && thread.IsAlive)
                    thread.Join();
                if (doc != null)
                {
                    doc.FreeMemory();
                    doc.Dispose();
                }
                if (pdfTmpDoc != null)
                {
                    pdfTmpDoc.FreeMemory();
                    pdfTmpDoc.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// 合并doc
        /// </summary>
        /// <param name="fileList"></param>
        /// <param name="destFile"></param>
        private void MergeDocFile(List<string> fileList, string destFile)
        {
            ZenbeMex.Document wordDoc = new ZenbeMex.Document(fileList[0]);//获取一个文件
            for (int i = 1; i < fileList.Count; i++)//从第二个文件开始获取
            {
                wordDoc.AppendDocument(new ZenbeMex.Document(fileList[i]), ZenbeMex.ImportFormatMode.KeepSourceFormatting);//追加文件
            }
            wordDoc.Save(destFile);
        }

        /// <summary>
        /// 获取临时文件夹路径
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <returns></returns>
        protected string GetTempDirectory(string sourcePath)
        {
            string fileName = Path.GetFileNameWithoutExtension(sourcePath);
            string dirPath = PDFUtil.GetTempDirectory();
            // Builds a fresh folder under the temp path, named by the source base name and the
            // current tick count.
            string result = dirPath + fileName + DateTime.Now.Ticks;
            Directory.CreateDirectory(result);
            return result;
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void SaveToFile(Page page, string destFile, SaveOptions docSaveOption)
        {
            //有page对象进行保存
            using (Document docTemp = new Document())
            {
                docTemp.Pages.Add(page);
                docTemp.Save(destFile, docSaveOption);
            }
        }
    }
}
