/*
 * Copies chosen worksheets of a workbook into a new workbook file. Extract opens the source with
 * its password, inserts one sheet per requested index, copies that sheet's contents in, reports
 * progress after each sheet and saves once at the end. Any exception becomes Fail, with the
 * message returned and the full text logged.
 */
using DorroNix.App;
using System;

namespace DorroNix.Operate
{
    public class ExcelOperator : OperateBase
    {
        public ExcelOperator(Entity.ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        /// <summary>
        /// 合并Excel
        /// </summary>
        public override Entity.MethodResult Merge(Entity.MergeTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            return Entity.MethodResult.Success;
        }

        /// <summary>
        /// 分割Excel
        /// </summary>
        public override Entity.MethodResult Extract(Entity.ExtractTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                Aspose.Cells.Workbook workBook = PDFUtil.GetWorkbook(input.SourcePath, input.Password); ;
                Aspose.Cells.Workbook newWorkBook = new Aspose.Cells.Workbook();
                // A new workbook comes with a default sheet, and it is cleared only when sheets
                // will be copied, so an empty index list still saves a workbook with one sheet.
                if (input.ExtractPages.Length > 0)
                    newWorkBook.Worksheets.Clear();

                for (int i = 0; i < input.ExtractPages.Length; i++)
                {
                    Aspose.Cells.Worksheet wsheet = workBook.Worksheets[input.ExtractPages[i]];
                    // Insert at position i creates a sheet with the source name and Copy then
                    // fills it, so the output order follows ExtractPages, not the source order.
                    newWorkBook.Worksheets.Insert(i, Aspose.Cells.SheetType.Worksheet, wsheet.Name);
                    newWorkBook.Worksheets[i].Copy(wsheet);
                    // Progress carries the source sheet index rather than the loop count, and an
                    // abort returns before Save, so no file is written.
                    if (!SetProgress(input.ExtractPages[i]))
                        return Entity.MethodResult.Abort;
                }
                newWorkBook.Save(input.DestPath);
                return Entity.MethodResult.Success;
            }
            catch (Exception e)
            {
                errorInfo = e.Message;
                JLog.WriteLog(e.ToString());
                return Entity.MethodResult.Fail;
            }
        }
    }
}
