/*
 * Removes a set of pages from a PDF and saves the result to a new path, reporting each deleted
 * page number as progress and stopping when the callback asks.
 */
using DorroNix.App;
using DorroNix.Entity;
using System;
using System.Linq;

namespace DorroNix.Operate
{
    public class PDFDeletePages : ProcessBase
    {
        public PDFDeletePages(ConvertProgress progress, int sourcePtr)
            : base(progress, sourcePtr)
        {
        }

        public MethodResult Process(PDFDeletePagesTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                using (DraneZo.Document pdfDoc = PDFUtil.GetPDFDocument(input.SourcePath, input.Password))
                {
                    // Sorting and reversing puts the page numbers in descending order, so deleting
                    // a high page never shifts the numbers of pages still to be deleted. For
                    // example [2, 5, 2] becomes 5 then 2. The sort changes the caller's list in
                    // place.
                    input.DeletePages.Sort();
                    input.DeletePages.Reverse();
                    // Distinct keeps the first occurrence of each number, so the descending order
                    // survives and a page is never deleted twice.
                    foreach (int pageNum in input.DeletePages.Distinct())
                    {
                        pdfDoc.Pages.Delete(pageNum);
                        if (!SetProgress(pageNum))
                        {
                            return MethodResult.Abort;
                        }
                    }
                    // Save runs only after every deletion; an abort returns before it, so nothing
                    // is written.
                    pdfDoc.Save(input.DestPath);
                }
                return MethodResult.Success;
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                return MethodResult.Fail;
            }
        }
    }
}
