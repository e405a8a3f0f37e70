/*
 * Converts a presentation to PDF, keeping slides StartPage through EndPage. Loading and saving
 * each run on their own thread while this thread polls every 500 ms and reports a rising counter
 * as progress. A stop request aborts the worker, waits for it and returns Abort. A worker
 * exception is stored and rethrown here, so the catch turns it into Fail.
 */
using Aspose.Slides.Export;
using DorroNix.App;
using DorroNix.Entity;
using System;
using System.Threading;

namespace DorroNix.JConvert
{
    public class PptToPDF : ConvertBase
    {
        public PptToPDF(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr) { }
        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            var input = (TaskInput)iInput;
            errorInfo = string.Empty;
            string destFile = input.DestPath;
            var result = MethodResult.Success;
            Aspose.Slides.Presentation tmpPpt = null;
            try
            {
                // Both flags are shared with the worker threads through the lambdas and read by
                // the polling loops.
                bool threadFinish = false;
                Exception workerError = null;
                // Rises by one per poll: while loading only below a tenth of EndPage, while saving
                // only below EndPage. Example: StartPage 1 and EndPage 50 report 1 to 4 during
                // loading.
                int progress = input.StartPage;
                var loadThread = new Thread(() => {
                    try
                    {
                        tmpPpt = PDFUtil.GetPresentation(input.SourceFile, input.Password);
                    }
                    catch (Exception e) when (!(e is ThreadAbortException))
                    {
                        workerError = e;
                    }
                    threadFinish = true;
                });
                loadThread.Start();
                while (!threadFinish)
                {
                    if (progress < input.EndPage*0.1) {
                        if (!SetProgress(progress++))
                        {
                            loadThread.Abort();
                            // Join waits for the aborted worker to exit before the presentation is
                            // disposed.
                            loadThread.Join();
                            result = MethodResult.Abort;
                            break;
                        }
                    }
                    Thread.Sleep(500);
                }
                if (result == MethodResult.Abort)
                {
                    if (tmpPpt != null)
                        tmpPpt.Dispose();
                    return result;
                }
                if (workerError != null)
                    throw workerError;
                // The original count is kept so that EndPage in the second loop still refers to
                // the original slide numbers.
                int pageCount = tmpPpt.Slides.Count;
                // Example: 20 slides, StartPage 3, EndPage 15: two removals from the front leave
                // 18 slides, then five from the end (i = 15 to 19) leave slides 3 to 15.
                for (int i = 0; i < input.StartPage - 1; i++)
                {
                    tmpPpt.Slides.RemoveAt(0);
                }
                for (int i = input.EndPage; i < pageCount; i++)
                {
                    int index = tmpPpt.Slides.Count - 1;
                    tmpPpt.Slides.RemoveAt(index);
                }
                // Reset so that the second loop waits for the save thread rather than ending at
                // once.
                threadFinish = false;
                var saveThread = new Thread(() => {
                    try
                    {
                        tmpPpt.Save(input.DestPath, SaveFormat.Pdf);
                    }
                    catch (Exception e) when (!(e is ThreadAbortException))
                    {
                        workerError = e;
                    }
                    threadFinish = true;
                });
                saveThread.Start();
                while (!threadFinish)
                {
                    if (progress < input.EndPage)
                    {
                        if (!SetProgress(progress++))
                        {
                            saveThread.Abort();
                            saveThread.Join();
                            result = MethodResult.Abort;
                            break;
                        }
                    }
                    Thread.Sleep(500);
                }
                // After an aborted save, any stored error is ignored and Abort is returned.
                if (result != MethodResult.Abort && workerError != null)
                    throw workerError;
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            // This runs after both Fail and Success, so the presentation is disposed on these
            // paths as well.
            if(tmpPpt != null)
                tmpPpt.Dispose();
            return result;
        }
        
    }
}
