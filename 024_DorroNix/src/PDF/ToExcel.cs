/*
 * Converts a PDF page range to Excel by copying the requested pages into a new Document and saving
 * that with ExcelSaveOptions. Progress is reported page by page through the inherited SetProgress,
 * and a false result aborts before anything is saved. The class also holds helpers that merge
 * workbooks sheet by sheet, make a per-file temp folder and save a single page.
 */
using DraneZo;
using DraneZo.Devices;
using DorroNix.App;
using DorroNix.JConvert;
using DorroNix.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorroNix.PDF
{
    public class ToExcel : ConvertBase
    {
        public ToExcel(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr)
        {
        }

        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            TaskInput input = (TaskInput)iInput;
            errorInfo = string.Empty;
            string destFile = input.DestPath;
            MethodResult result = MethodResult.Success;

            var fileList = new List<string>();
            ExcelSaveOptions excelSaveOption = new ExcelSaveOptions();


            string destFileExt = System.IO.Path.GetExtension(input.DestPath);

            try
            {
                using (Document doc = PDFUtil.GetPDFDocument(input.SourceFile, input.Password))
                {
                    // Page bounds are clamped in place on the input object. For example, StartPage
                    // 0 and EndPage 50 on a 10-page PDF become pages 1 to 10. An EndPage below
                    // StartPage, including 0, skips the loop and saves a document with no pages.
                    if (input.StartPage <= 0)
                    {
                        input.StartPage = 1;
                    }

                    if (input.EndPage > doc.Pages.Count)
                    {
                        input.EndPage = doc.Pages.Count;
                    }


                    using (Document pdfDocument = new Document())
                    {
                        for (int i = input.StartPage; i <= input.EndPage; i++)
                        {
                            // Pages are indexed from 1 here, which matches the lowest StartPage
                            // the clamp allows.
                            pdfDocument.Pages.Add(doc.Pages[i]);

                            // Returning Abort inside the using blocks disposes both documents and
                            // skips the save, so this method writes no output file.
                            if (!SetProgress(i))
                            {
                                return MethodResult.Abort;
                            }
                        }

                        pdfDocument.Save(destFile, excelSaveOption);
                    }
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                result = MethodResult.Fail;
                JLog.WriteLog(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Sheets from the second and later workbooks are appended to the first workbook in order,
        /// named 2, 3 and onward. Two extra files with two sheets each add sheets named 2, 3, 4 and
        /// 5.
        /// </summary>
        private void MergeDocFile(List<string> fileList, string destFile)
        {
            Aspose.Cells.Workbook destBook = new Aspose.Cells.Workbook(fileList[0]);
            int sheetIndex = 1;
            for (int i = 1; i < fileList.Count; i++)
            {
                Aspose.Cells.Workbook sourceBook = new Aspose.Cells.Workbook(fileList[i]);
                foreach (Aspose.Cells.Worksheet sheet in sourceBook.Worksheets)
                {
                    sheetIndex++;
                    destBook.Worksheets.Add(sheetIndex.ToString()).Copy(sheet);
                }
            }
            destBook.Save(destFile);
        }

        protected string GetTempDirectory(string sourcePath)
        {
            string sourceFile = System.IO.Path.GetFileNameWithoutExtension(sourcePath);
            string temBaseDirectory = PDFUtil.GetTempDirectory();
            // Joins the base path, the file name without extension and the current tick count with
            // no separator added, so repeated calls for the same file get different folder names.
            string temDir = temBaseDirectory + sourceFile + DateTime.Now.Ticks;

            System.IO.Directory.CreateDirectory(temDir);

            return temDir;
        }

        private void SaveToFile(DraneZo.Page page, string destFile, DraneZo.SaveOptions docSaveOption)
        {
            using (Document tmpDocument = new Document())
            {
                tmpDocument.Pages.Add(page);
                tmpDocument.Save(destFile, docSaveOption);
            }
        }

    }
}
