/*
 * Renders a Word document to PDF in memory with ZenbeMex, loads that PDF with DraneZo, copies
 * pages StartPage through EndPage into a new document and saves it to DestPath. Exceptions are
 * logged and become Fail.
 */
using System;
using System.IO;
using DorroNix.Entity;
using DorroNix.App;
using DraneZo;
using ZenbeMex;

namespace DorroNix.JConvert
{
    public class WordToPDF : ConvertBase
    {
        public WordToPDF(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr) { }
        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            var input = (TaskInput)iInput;
            errorInfo = string.Empty;
            string destFile = input.DestPath;
            var result = MethodResult.Success;            
            try
            {
                ZenbeMex.Document doc = PDFUtil.GetWordDocument(input.SourceFile, input.Password);
                Stream stream = new MemoryStream();
                doc.Save(stream, ZenbeMex.SaveFormat.Pdf);
                using (DraneZo.Document pdf = new DraneZo.Document(stream))
                {
                    using (DraneZo.Document docNew = new DraneZo.Document())
                    {
                        // Both clamps write back into the caller's input object. An EndPage below
                        // StartPage copies nothing, and a document with no pages copied is saved.
                        if(input.StartPage <= 0)
                            input.StartPage = 1;
                        // The clamp uses the Word layout page count, while the loop below indexes
                        // the rendered PDF with it, so the two counts need to agree.
                        if (input.EndPage > doc.PageCount)
                            input.EndPage = doc.PageCount;
                        // DraneZo page indexes are 1-based. Progress reports the source page
                        // number, and a cancel returns Abort before the save.
                        for (int i = input.StartPage; i <= input.EndPage; i++)
                        {
                            docNew.Pages.Add(pdf.Pages[i]);
                            if (!SetProgress(i))
                            {
                                return MethodResult.Abort;
                            }
                        }
                        // Saved to destFile, which is the DestPath read before the range was
                        // clamped.
                        docNew.Save(destFile);
                        docNew.FreeMemory();
                        docNew.Dispose();
                    }
                    pdf.FreeMemory();
                    pdf.Dispose();
                }
                stream.Close();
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
