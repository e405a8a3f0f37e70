/*
 * Opens the source PDF with the task's password and saves it into a MemoryStream. Any exception is
 * caught and turned into errorInfo, a log entry and a Fail result. The cast of the input to
 * TaskInput comes before the try, so an input of another ITaskInput type throws to the caller,
 * where Convert catches it.
 */
using DraneZo;
using DraneZo.Devices;
using DorroNix.App;
using DorroNix.JConvert;
using DorroNix.Entity;
using System;
using System.Diagnostics;
using System.IO;

namespace DorroNix.PDF
{
    public class ToCad : ConvertBase
    {
        public ToCad(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr)
        {
        }

        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            TaskInput input = (TaskInput)iInput;
            errorInfo = string.Empty;
            string destFile = input.DestPath;
            MethodResult result = MethodResult.Success;

            try
            {
                using (Document pdfDoc = PDFUtil.GetPDFDocument(input.SourceFile, input.Password))
                {
                    MemoryStream outputStream = new MemoryStream();
                    pdfDoc.Save(outputStream);
                    pdfDoc.FreeMemory();
                    pdfDoc.Dispose();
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


    }
}
