// Example for 030_TORMENEXeasyConverterWord: PDF2Word's jobs on one PDF; the loader (stubs/beconv, started with no arguments) must be running.
using System;
using System.IO;
using TORMENEX.easyConverter.Word;

namespace PDF2WordExample
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: PDF2WordExample.exe input.pdf output-folder");
                return 2;
            }
            string input = Path.GetFullPath(args[0]);
            string folder = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(folder);
            string name = Path.GetFileNameWithoutExtension(input);

            using (var converter = new PDF2Word())
            {
                // The worker's fixed Windows path cannot be started here; the loader route needs none.
                converter.LoaderSettings.UseLoader = true;
                converter.OnPageStart += (page, count, file) =>
                {
                    Console.WriteLine("  page " + page + " of " + count + " " + file);
                    return cnvResponse.CNV_CONTINUE;
                };
                converter.OnConversionFinished += code => Console.WriteLine("  finished with 0x" + code.ToString("X8"));

                Console.WriteLine("Pages: " + converter.get_NumberOfPages(input, ""));
                Console.WriteLine("Text present: " + converter.IsTextPresent(input, ""));

                converter.ConvertBookmarks = optBkmk.OPT_BKMK_NONE;
                converter.MergeParagraphs = true;
                converter.DocumentType = optDocumentType.DOCTYPE_SINGLE_COLUMN;
                converter.SetAdvancedOption("example", "1");

                converter.OutputDocumentFormat = optOutputDocumentFormat.OPT_OUTPUT_DOCX;
                Console.WriteLine("ConvertToWord -> " + name + ".docx");
                converter.ConvertToWord(input, Path.Combine(folder, name + ".docx"));

                converter.OutputDocumentFormat = optOutputDocumentFormat.OPT_OUTPUT_RTF;
                Console.WriteLine("ConvertToWord2, page 1 -> " + name + "-page1.rtf");
                File.WriteAllBytes(Path.Combine(folder, name + "-page1.rtf"), converter.ConvertToWord2(input, "", 1, 1));

                converter.OutputDocumentFormat = optOutputDocumentFormat.OPT_OUTPUT_DOC;
                Console.WriteLine("ConvertToWord3 -> " + name + "-stream.doc");
                File.WriteAllBytes(Path.Combine(folder, name + "-stream.doc"), converter.ConvertToWord3(File.ReadAllBytes(input)));

                try
                {
                    converter.LicenseKey = "no-key";
                }
                catch (PDF2WordException ex)
                {
                    Console.WriteLine("LicenseKey: " + ex.Message + " (" + ex.ErrorCode + ")");
                }
            }
            return 0;
        }
    }
}
