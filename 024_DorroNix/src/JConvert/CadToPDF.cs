/*
 * Loads the drawing, sets up PDF options whose CAD rasterization takes the page width and height
 * from the input, scales layouts automatically and draws with object colors, then saves directly
 * to DestPath. No progress is reported, and cmd is not read.
 */
using ZenviNor;
using ZenviNor.ImageOptions;
using DorroNix.App;
using DorroNix.Entity;
using System;

namespace DorroNix.JConvert
{
    /// <summary>
    /// Converts one CAD drawing to a PDF with ZenviNor. Any exception becomes Fail, with its
    /// message in errorInfo and the full text in the log.
    /// </summary>
    public class CadToPDF : ConvertBase
    {
        public CadToPDF(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr) { }
        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            var result = MethodResult.Success;
            errorInfo = string.Empty;
            try
            {
                // An input of any other type fails this cast, and the catch below turns that into
                // Fail.
                var input = (CadToPDFTaskInput)iInput;
                // The using block disposes the loaded drawing after the save and also when an
                // exception is thrown.
                using (var image = ZenviNor.Image.Load(input.SourceFile))
                {
                    var setting = new PdfOptions();
                    var dwgRasType = new CadRasterizationOptions();
                    setting.VectorRasterizationOptions = dwgRasType;
                    dwgRasType.PageWidth = input.PDFWidth;
                    dwgRasType.PageHeight = input.PDFHeight;
                    dwgRasType.AutomaticLayoutsScaling = true;
                    dwgRasType.DrawType = ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseObjectColor;
                    // The comparison is exact and case-sensitive, so "White" keeps the default
                    // background.
                    if (input.PDFBackColor == "white")
                    {
                        dwgRasType.BackgroundColor = ZenviNor.Color.White;
                    }
                    else if (input.PDFBackColor == "black")
                    {
                        dwgRasType.BackgroundColor = ZenviNor.Color.Black;
                    }
                    // The options are saved with the drawing, so every setting above must be made
                    // before this call.
                    image.Save(input.DestPath, setting);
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
