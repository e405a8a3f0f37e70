/*
 * Turns every page of a PDF by the same number of quarter turns and saves it to DestPath; no
 * progress is reported, and exceptions become Fail.
 */
using DraneZo;
using DorroNix.App;
using DorroNix.Entity;
using System;

namespace DorroNix.JConvert
{
    public class PDFRotate : ConvertBase
    {
        public PDFRotate(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr) { }

        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            var input = (PDFRotateTaskInput)iInput;
            errorInfo =string.Empty;
            var result = MethodResult.Success;
            try
            {
                using (var doc = new DraneZo.Document(input.SourceFile))
                {
                    foreach (var page in doc.Pages)
                    {
                        // The Rotation value is treated as 0 to 3 quarter turns. Example: current
                        // 3 plus rotate 180 gives (3 + 2) % 4 = 1.
                        page.Rotate = (Rotation)(((int)page.Rotate + input.Rotate / 90) % 4);
                    }
                    doc.Save(input.DestPath);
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
