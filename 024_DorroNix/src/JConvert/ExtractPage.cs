/*
 * Copies chosen PDF pages into a new document in the order listed and saves it to DestPath,
 * reporting progress after each copied page. A stop request from the callback returns Abort before
 * anything is saved; exceptions become Fail.
 */
using DraneZo;
using DorroNix.App;
using DorroNix.Entity;
using System;
using System.Linq;

namespace DorroNix.JConvert
{
    public class ExtractPage : ConvertBase
    {
        public ExtractPage(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr) { }

        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            var input = (ExtractTaskInput)iInput;
            errorInfo = string.Empty;
            var result = MethodResult.Success;
            try
            {
                using (var doc = new DraneZo.Document(input.SourcePath))
                {
                    using (var docNew = new DraneZo.Document())
                    {
                        // Integer division: 3 pages give steps of 33, so reports are 33, 66, 99.
                        // An empty array divides by zero and ends in Fail; more than 100 pages
                        // give steps of 0.
                        int duration = 100 / input.ExtractPages.Count();
                        int progress = 0;
                        foreach (int page in input.ExtractPages)
                        {
                            // Out-of-range numbers are skipped with no error and no progress
                            // report.
                            if (page >= 1 && page <= doc.Pages.Count)
                            {
                                docNew.Pages.Add(doc.Pages[page]);
                                progress += duration;
                                if (!SetProgress(progress))
                                {
                                    // The using blocks still dispose both documents on this early
                                    // return.
                                    return MethodResult.Abort;
                                }
                            }
                        }
                        docNew.Save(input.DestPath);
                        docNew.FreeMemory();
                        docNew.Dispose();
                    }
                    doc.FreeMemory();
                    doc.Dispose();
                }
            }
            catch(Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return result;
        }
    }
}
