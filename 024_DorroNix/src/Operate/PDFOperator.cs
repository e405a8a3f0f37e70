/*
 * Builds new PDFs from pages of existing ones: Merge joins chosen pages of several files, Extract
 * copies chosen pages of one file, PDFRotate copies a page range with a new rotation, and
 * PDFDecrypt copies a page range from a password-opened source. Each method reports progress
 * through SetProgress but ignores its return value, so none of them can be aborted. Errors are
 * logged, their message goes to errorInfo, and Fail is returned.
 */
using DorroNix.App;
using DorroNix.Entity;
using System;
using System.Collections.Generic;

namespace DorroNix.Operate
{
    public class PDFOperator : OperateBase
    {
        public PDFOperator(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        public override MethodResult Merge(MergeTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                int pageNum = 1;
                // Source documents are kept in this list and stay open until the merged file is
                // saved, since the added pages come from them.
                List<DraneZo.Document> documentList = new List<DraneZo.Document>();
                using (DraneZo.Document pdfDoc = new DraneZo.Document())
                {
                    foreach (MergeTaskInput.FileItem fileItem in input.SourceFileList)
                    {
                        DraneZo.Document doc = PDFUtil.GetPDFDocument(fileItem.FilePath, fileItem.Password);
                        documentList.Add(doc);
                        // Page indexes are used exactly as given in fileItem.Pages, in that order,
                        // so a page listed twice is added twice.
                        foreach (int pageIndex in fileItem.Pages)
                        {
                            pdfDoc.Pages.Add(doc.Pages[pageIndex]);
                        }
                        // Progress counts source files, not pages: the first file reports 1, the
                        // second 2, and so on.
                        SetProgress(pageNum++);
                    }
                    pdfDoc.Save(input.DestPath);
                    foreach (var doc in documentList)
                    {
                        doc.Dispose();
                    }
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

        public override MethodResult Extract(ExtractTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                // The source is opened with the Document constructor and the password directly,
                // not through PDFUtil.GetPDFDocument as in Merge.
                using (DraneZo.Document pdfDoc = new DraneZo.Document(input.SourcePath, input.Password))
                {
                    using (DraneZo.Document pdfDoc2 = new DraneZo.Document())
                    {
                        foreach (int pageNum in input.ExtractPages)
                        {
                            // Pages are added in the order of ExtractPages, and progress reports
                            // the source page number.
                            pdfDoc2.Pages.Add(pdfDoc.Pages[pageNum]);
                            SetProgress(pageNum);
                        }
                        pdfDoc2.Save(input.DestPath);
                    }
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

        public MethodResult PDFRotate(PDFRotateTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            MethodResult funcResult = MethodResult.Success;
            try
            {
                DraneZo.Document pdfDoc = new DraneZo.Document(input.SourceFile, input.Password);
                // The range must start at 1 or above and end no later than the last page;
                // otherwise nothing is written and Fail is returned. If StartPage exceeds EndPage
                // the loop runs zero times and an empty document is saved.
                if (input.EndPage <= pdfDoc.Pages.Count && input.StartPage > 0)
                {
                    DraneZo.Document pdfDoc2 = new DraneZo.Document();
                    for (int i = input.StartPage; i <= input.EndPage; i++)
                    {
                        DraneZo.Page page = pdfDoc.Pages[i];
                        // The number is cast straight to DraneZo.Rotation, so it is read as an
                        // enum value, not as degrees.
                        page.Rotate = (DraneZo.Rotation)input.Rotate;
                        pdfDoc2.Pages.Add(page);
                        SetProgress(i);
                    }
                    // Both documents are freed and disposed explicitly here, not through using
                    // blocks.
                    pdfDoc2.Save(input.DestPath);
                    pdfDoc2.FreeMemory();
                    pdfDoc2.Dispose();
                }
                else
                {
                    funcResult = MethodResult.Fail;
                }
                pdfDoc.FreeMemory();
                pdfDoc.Dispose();
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                funcResult = MethodResult.Fail;
            }
            return funcResult;
        }

        /// <summary>
        /// Copies pages StartPage through EndPage, inclusive, from the source opened with the given
        /// password into a new document saved to DestPath. The range check matches PDFRotate's.
        /// </summary>
        public MethodResult PDFDecrypt(TaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            MethodResult funcResult = MethodResult.Success;
            try
            {
                DraneZo.Document pdfDoc = new DraneZo.Document(input.SourceFile, input.Password);
                if (input.EndPage <= pdfDoc.Pages.Count && input.StartPage > 0)
                {
                    DraneZo.Document pdfDoc2 = new DraneZo.Document();
                    for (int i = input.StartPage; i <= input.EndPage; i++)
                    {
                        DraneZo.Page page = pdfDoc.Pages[i];
                        pdfDoc2.Pages.Add(page);
                        SetProgress(i);
                    }
                    pdfDoc2.Save(input.DestPath);
                    pdfDoc2.FreeMemory();
                    pdfDoc2.Dispose();
                }
                pdfDoc.FreeMemory();
                pdfDoc.Dispose();
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                funcResult = MethodResult.Fail;
            }
            return funcResult;
        }
    }
}
