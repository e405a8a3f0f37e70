/*
 * Command-line entry point. It takes a source path and a destination path, checks them, and sends
 * .xls/.xlsx files to the Excel handler and .ppt/.pptx files to the PowerPoint handler. It writes
 * the resulting code to the console and also returns it as the exit code.
 */
using System;
using System.IO;

namespace OfficeOperation
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            int intResult = 0;
            try
            {
                // Exactly two arguments are required; any other count prints and returns
                // ERROR_ARGS (-2).
                if (2 != args.Length)
                {
                    intResult = (int)Common.Define.EnumReturnCode.ERROR_ARGS;
                    System.Console.Write(intResult);
                    return intResult;
                }

                // Existence is checked on the path as given, before slashes are converted.
                if (!System.IO.File.Exists(args[0]))
                {
                    intResult = (int)Common.Define.EnumReturnCode.ERROR_FILE_NOT_EXISTS;
                    System.Console.Write(intResult);
                    return intResult;
                }
                String strSourcePath = args[0];
                String strDesPath = args[1];
                // Forward slashes are turned into backslashes, so "C:/in/a.xls" becomes
                // "C:\in\a.xls".
                strSourcePath = strSourcePath.Replace("/", @"\");
                strDesPath = strDesPath.Replace("/", @"\");
                // The extension is lower-cased, so ".XLSX" matches too; any other extension gives
                // ERROR_FILE_FORMAT (-4).
                switch (Path.GetExtension(args[0]).ToLower())
                {
                    case ".xls":
                    case ".xlsx":
                        CExcelOperation cExcel = new CExcelOperation(strSourcePath, strDesPath);
                        intResult = cExcel.GetResultValue();
                        break;
                    case ".ppt":
                    case ".pptx":
                        CPptOperation cPpt = new CPptOperation(strSourcePath, strDesPath);
                        intResult = cPpt.GetResultValue();
                        break;
                    default:
                        intResult = (int)Common.Define.EnumReturnCode.ERROR_FILE_FORMAT;
                        break;
                }
            }
            catch
            {
                intResult = (int)Common.Define.EnumReturnCode.ERROR_ABNORMAL;
            }
            finally
            {
                // Forces a garbage collection before exit, which lets the runtime release Office
                // COM wrappers that are no longer referenced.
                GC.Collect();
            }
            System.Console.Write(intResult);
            return intResult;
        }
    }
}
