using System;
using System.IO;
using DorroNix.Entity;
using PDFConvert.Common.Enums;
using PDFConvert.Common.Models;

namespace PDFConvert.Common.Helper
{
    /// <summary>
    /// The document engine (the DorroNix library) as the converters call it: a failed call throws with
    /// the engine's message, an aborted one throws OperationCanceledException; progress goes to the
    /// item, and a cancelled item stops the engine.
    /// </summary>
    public static class EngineHelper
    {
        public static readonly DorroNix.DorroNix Engine = new DorroNix.DorroNix();

        /// <summary>
        /// Reports the page the engine is on as the item's progress, and stops the engine once the
        /// item is cancelled or isStopped says so. The engine's operations go on when the answer is 1
        /// and its conversions (Convert) when it is 0, so goOn is the answer that lets it go on.
        /// </summary>
        public static ConvertProgress Progress(ItemInfomation item, Func<bool> isStopped = null, int goOn = 1)
        {
            return (pageNo, sourcePtr) =>
            {
                if (item != null)
                    item.PersentValue = Math.Min(item.MaxConvertPages, pageNo);
                bool stop = (item != null && item.Status == StatusType.Cancel) || (isStopped != null && isStopped());
                return stop ? 1 - goOn : goOn;
            };
        }

        public static void Check(int result, string errorInfo)
        {
            if (result == (int)MethodResult.Abort)
                throw new OperationCanceledException();
            if (result != (int)MethodResult.Success)
                throw new Exception(string.IsNullOrEmpty(errorInfo) ? "转换失败" : errorInfo);
        }

        public static void Convert(string cmd, ITaskInput input, ItemInfomation item, Func<bool> isStopped = null)
        {
            Check(Engine.Convert(cmd, input.ToString(), Progress(item, isStopped, 0), out string errorInfo), errorInfo);
        }

        public static void Extract(string cmd, ExtractTaskInput input, ItemInfomation item)
        {
            Check(Engine.Extract(cmd, input.ToString(), Progress(item), out string errorInfo), errorInfo);
        }

        public static int GetPageCount(string file, string password)
        {
            int count = Engine.GetPageCount(file, password, out string errorInfo);
            if (count <= 0)
                throw new Exception(string.IsNullOrEmpty(errorInfo) ? "文档读取失败" : errorInfo);
            return count;
        }

        /// <summary>
        /// The engine's command that makes a PDF of the file, by its extension; null when it has none.
        /// </summary>
        public static string ToPdfCommand(string file)
        {
            switch (Path.GetExtension(file).ToLower())
            {
                case ".doc": return "Doc2PDF";
                case ".docx": return "Docx2PDF";
                case ".xls": return "Xls2PDF";
                case ".xlsx": return "Xlsx2PDF";
                case ".ppt": return "Ppt2PDF";
                case ".pptx": return "Pptx2PDF";
                case ".jpg":
                case ".jpeg": return "Jpg2PDF";
                case ".png": return "Png2PDF";
                case ".bmp": return "Bmp2PDF";
                case ".tif":
                case ".tiff": return "Tif2PDF";
                default: return null;
            }
        }

        /// <summary>
        /// The engine's command that renders PDF pages in the image format: PNG, JPG, BMP, TIF or GIF.
        /// </summary>
        public static string ToImageCommand(string format)
        {
            switch ((format ?? "").ToUpper())
            {
                case "JPG":
                case "JPEG": return "PDF2Jpg";
                case "BMP": return "PDF2Bmp";
                case "TIF":
                case "TIFF": return "PDF2Tif";
                case "GIF": return "PDF2Gif";
                default: return "PDF2Png";
            }
        }
    }
}
