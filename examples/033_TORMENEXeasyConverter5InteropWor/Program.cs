// Example for 033_TORMENEXeasyConverter5InteropWor: what a COM caller writes against the interop types; without COM (Mono) it stops at creating the coclass.
using System;
using System.Runtime.InteropServices;
using TORMENEX.easyConverter5.Interop.Word;

namespace InteropWordExample
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string input = args.Length > 0 ? args[0] : "input.pdf";
            string output = args.Length > 1 ? args[1] : "output.docx";
            Console.WriteLine("PDF2Word creates " + typeof(PDF2WordClass).FullName + ", CLSID " + typeof(PDF2WordClass).GUID.ToString("B").ToUpper());
            Console.WriteLine("PDF2Excel creates " + typeof(PDF2ExcelClass).FullName + ", CLSID " + typeof(PDF2ExcelClass).GUID.ToString("B").ToUpper());
            try
            {
                PDF2Word converter = new PDF2Word();
                converter.OnPageStart += (page, count, file) =>
                {
                    Console.WriteLine("page " + page + " of " + count + " " + file);
                    return cnvResponse.CNV_CONTINUE;
                };
                converter.OnConversionFinished += result => Console.WriteLine("finished with " + result);
                Console.WriteLine("Text present: " + converter.IsTextPresent(input));
                converter.ConvertToWord(input, output);
                Marshal.ReleaseComObject(converter);
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Stopped at creating the COM object: " + ex.GetType().FullName + ": " + ex.Message);
                return 1;
            }
        }
    }
}
