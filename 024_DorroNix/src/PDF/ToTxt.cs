/*
 * Extracts the text of a PDF page range into a UTF-8 text file. Each page in the clamped range
 * gets its own TextAbsorber. Its text is written followed by a line break, so pages are separated
 * by newlines, and progress is reported after each page.
 */
using DorroNix.App;
using DorroNix.JConvert;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace DorroNix.PDF
{
    public class ToTxt : ConvertBase
    {
        public ToTxt(Entity.ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        /// <summary>
        /// PDF转Txt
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
                        if (input.StartPage <= 0)
                            input.StartPage = 1;
                        if (input.EndPage > doc.Pages.Count)
                            input.EndPage = doc.Pages.Count;
                        //TextAbsorber
                        using (StreamWriter sw = new StreamWriter(destFile, false, Encoding.UTF8))
                        {
                            for (int i = input.StartPage; i <= input.EndPage; i++)
                            {
                                // A fresh absorber per page has visited only this page, so Text
                                // holds just this page's text.
                                DraneZo.Text.TextAbsorber absorber = new DraneZo.Text.TextAbsorber();
                                doc.Pages[i].Accept(absorber);
                                string textStr = absorber.Text;
                                sw.WriteLine(textStr);
                                // An abort still disposes the writer through using, so the text
                                // for pages already processed stays in destFile.
                                if (!SetProgress(i))
                                    return Entity.MethodResult.Abort;
                            }
                            sw.Flush();
                        }
                    }
                    doc.FreeMemory();
                }
            }
            catch (Exception e)
            {
                errorInfo = e.Message;
                result = Entity.MethodResult.Fail;
                JLog.WriteLog(e.ToString());
            }
            return result;
        }
    }
}
