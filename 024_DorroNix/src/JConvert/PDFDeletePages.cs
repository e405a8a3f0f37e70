/*
 * Copies every page whose 1-based number is not in DeletePages into a new document, keeping the
 * original order, and saves it to DestPath.
 */
using DraneZo;
using DorroNix.App;
using DorroNix.Entity;
using System;

namespace DorroNix.JConvert
{
    public class PDFDeletePages : ConvertBase
    {
        public PDFDeletePages(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr) { }
        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            var input = (PDFDeletePagesTaskInput)iInput;
            errorInfo = string.Empty;
            string destFile = input.DestPath;
            var result = MethodResult.Success;
            try
            {
                using (var doc = new Document(input.SourcePath))
                {
                    using (var docNew = new Document())
                    {                        
                        // Progress reports the source number of each kept page, so it can skip
                        // values: deleting page 2 of 4 reports 1, 3, 4.
                        for (int i = 1; i <= doc.Pages.Count; i++)
                        {
                            // A null DeletePages throws here, and the catch reports Fail.
                            if (!input.DeletePages.Contains(i))
                            {                               
                                docNew.Pages.Add(doc.Pages[i]);
                                if (!SetProgress(i))
                                {
                                    // The using blocks dispose both documents; nothing is written.
                                    return MethodResult.Abort;
                                }
                            }
                        }

                        // When every page is listed for deletion, the document is saved with no
                        // pages copied into it.
                        docNew.Save(input.DestPath);
                        docNew.FreeMemory();
                        docNew.Dispose();
                    }
                    doc.FreeMemory();
                    doc.Dispose();
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return result;
        }
    }
}
