/*
 * Opens a workbook, with a password only when one is given, trims it to sheets StartPage through
 * EndPage, renders it to PDF in memory, then loads that PDF with DraneZo and saves it to DestPath.
 * Errors become Fail with the message in errorInfo, and the finally block disposes whichever of
 * the stream, workbook and document were created.
 */
using Aspose.Cells;
using Aspose.Cells.Rendering;
using DorroNix.App;
using DorroNix.Entity;
using System;
using System.IO;

namespace DorroNix.JConvert
{
    public class ExcelToPDF : ConvertBase
    {
        public ExcelToPDF(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr) { }
        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            var input = (TaskInput)iInput;
            errorInfo = string.Empty;
            string destFile = input.DestPath;
            var result = MethodResult.Success;
            MemoryStream stream = null;
            Workbook wk = null;
            DraneZo.Document doc = null;
            try
            {
                stream = new MemoryStream();
                if (string.IsNullOrEmpty(input.Password)) {
                    wk = new Workbook(input.SourceFile);
                }
                else
                {
                    LoadOptions opt = new LoadOptions();
                    opt.Password = input.Password;
                    wk = new Workbook(input.SourceFile, opt);
                }

                // Trailing sheets are removed first, so StartPage below still counts from the
                // original order. Example: 10 sheets, EndPage 7 removes 3 from the end, then
                // StartPage 3 removes the first 2, leaving sheets 3 to 7. EndPage at or above the
                // sheet count removes nothing, and EndPage 0 asks to remove every sheet.
                int removeCount = wk.Worksheets.Count - input.EndPage;
                for (int i = 0; i < removeCount; i++)
                {
                    wk.Worksheets.RemoveAt(wk.Worksheets.Count - 1);
                }

                // StartPage 0 or 1 removes nothing here.
                for (int i = 0; i < input.StartPage-1; i++)
                {
                    wk.Worksheets.RemoveAt(0);
                }

                // Each remaining sheet is rendered onto a single PDF page with all its columns.
                PdfSaveOptions so = new PdfSaveOptions()
                {
                    OnePagePerSheet = true,
                    OptimizationType = PdfOptimizationType.Standard,
                    AllColumnsInOnePagePerSheet = true
                };
                wk.Save(stream, so);

                doc = new DraneZo.Document(stream);
                stream.Flush();
                doc.Save(input.DestPath, DraneZo.SaveFormat.Pdf);
                doc.FreeMemory();
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            finally
            {
                if (doc != null) doc.Dispose();
                if (wk != null) wk.Dispose();
                if (stream != null) stream.Dispose();
            }
            return result;
        }

    }
}
