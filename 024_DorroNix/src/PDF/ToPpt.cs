/*
 * Copies a page range of a PDF into a new document and saves it in Pptx format, reporting progress
 * after each copied page.
 */
using DorroNix.App;
using DorroNix.JConvert;
using System;
using System.Linq;

namespace DorroNix.PDF
{
    public class ToPpt : ConvertBase
    {
        public ToPpt(Entity.ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        /// <summary>
        /// PDF转PPT
        /// </summary>
        public override Entity.MethodResult Process(JCmdType cmd, Entity.ITaskInput iInput, out string errorInfo)
        {
            Entity.TaskInput input = iInput as Entity.TaskInput;
            errorInfo = string.Empty;
            string destFile = input.DestPath;
            Entity.MethodResult result = Entity.MethodResult.Success;
            try
            {
                using (DraneZo.Document doc = PDFUtil.GetPDFDocument(input.SourceFile, input.Password))
                {
                    using (DraneZo.Document docNew = new DraneZo.Document())
                    {
                        // A start below 1 becomes 1 and an end past the last page becomes the page
                        // count; the adjusted values are written back into input.
                        if (input.StartPage <= 0)
                            input.StartPage = 1;
                        if (input.EndPage > doc.Pages.Count)
                            input.EndPage = doc.Pages.Count;

                        for (int i = input.StartPage; i <= input.EndPage; i++)
                        {
                            docNew.Pages.Add(doc.Pages[i]);
                            // Returning Abort disposes both documents through the using blocks
                            // before Save, so no file is written.
                            if (!SetProgress(i))
                                return Entity.MethodResult.Abort;
                        }
                        docNew.Save(destFile, DraneZo.SaveFormat.Pptx);
                    }
                    doc.FreeMemory();
                }
            }
            catch (Exception e)
            {
                // A failure in loading, copying or saving returns Fail with the message, and the
                // full exception goes to the log.
                errorInfo = e.Message ;
                result = Entity.MethodResult.Fail;
                JLog.WriteLog(e.ToString());
            }
            return result;
        }
    }
}
