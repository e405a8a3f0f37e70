// Example for 024_DorroNix: plays the host that loads the engine; it calls one IDorroNix method with the
// arguments (JSON for the task methods) the host would pass, and prints the progress reports and the result.
using System;
using DorroNix;
using DorroNix.Entity;

namespace DorroNixExample
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: DorroNixExample.exe Convert|Merge|Extract <cmd> <json>");
                Console.Error.WriteLine("       DorroNixExample.exe PDFDeletePages|PDFCompress|PDFAddWatermark|PDFRotate|PDFDecryptV1 <json>");
                Console.Error.WriteLine("       DorroNixExample.exe GetPageCount|PDF2Initial|IsPwdCorrect|IsImagePDF <file> [pwd]");
                Console.Error.WriteLine("       DorroNixExample.exe IsEncrypted <file>");
                Console.Error.WriteLine("       DorroNixExample.exe PDFEncrypt <file> <pwd> <newPwd> <dest>  |  PDFDecrypt <file> <pwd> <dest>");
                return 2;
            }
            IDorroNix engine = new DorroNix.DorroNix();
            Console.WriteLine("version: " + engine.GetVersion());
            try
            {
                engine.Init();
            }
            catch (Exception ex)
            {
                // No licence key ships with the engine: the host goes on with the libraries unlicensed.
                Console.WriteLine("Init: " + ex.GetType().Name + ": " + ex.Message);
            }

            // Convert's steps go on while the callback returns 0, the other methods' while it returns 1.
            string method = args[0];
            int goOn = method == "Convert" ? 0 : 1;
            ConvertProgress progress = (pageNo, sourcePtr) =>
            {
                Console.WriteLine("progress: " + pageNo);
                return goOn;
            };
            string pwd = args.Length > 2 ? args[2] : "";
            string errorInfo;
            int result;
            switch (method)
            {
                case "Convert": result = engine.Convert(args[1], args[2], progress, out errorInfo); break;
                case "Merge": result = engine.Merge(args[1], args[2], progress, out errorInfo); break;
                case "Extract": result = engine.Extract(args[1], args[2], progress, out errorInfo); break;
                case "PDFDeletePages": result = engine.PDFDeletePages(args[1], progress, out errorInfo); break;
                case "PDFCompress": result = engine.PDFCompress(args[1], progress, out errorInfo); break;
                case "PDFAddWatermark": result = engine.PDFAddWatermark(args[1], progress, out errorInfo); break;
                case "PDFRotate": result = engine.PDFRotate(args[1], progress, out errorInfo); break;
                case "PDFDecryptV1": result = engine.PDFDecryptV1(args[1], progress, out errorInfo); break;
                case "GetPageCount": result = engine.GetPageCount(args[1], pwd, out errorInfo); break;
                case "PDF2Initial": result = engine.PDF2Initial(args[1], pwd, out errorInfo); break;
                case "IsPwdCorrect": result = engine.IsPwdCorrect(args[1], pwd, out errorInfo); break;
                case "IsImagePDF": result = engine.IsImagePDF(args[1], pwd, out errorInfo); break;
                case "IsEncrypted": result = engine.IsEncrypted(args[1], out errorInfo); break;
                case "PDFEncrypt": result = engine.PDFEncrypt(args[1], args[2], args[3], args[4], out errorInfo); break;
                case "PDFDecrypt": result = engine.PDFDecrypt(args[1], args[2], args[3], out errorInfo); break;
                default:
                    Console.Error.WriteLine("unknown method: " + method);
                    return 2;
            }
            Console.WriteLine("result: " + result);
            if (!string.IsNullOrEmpty(errorInfo))
                Console.WriteLine("errorInfo: " + errorInfo);
            return 0;
        }
    }
}
