using System;

namespace ConvertingToPDF
{
    class Program
    {
        static int Main(string[] args)
        {
            // Exactly two arguments are required, input path then output path. Any other count
            // returns 87 without touching files.
            if (args.Length == 2)
            {
                string inputFilePath = args[0];
                string outputFilePath = args[1];

                try
                {
                    // ExStart
                    // ExFor:Aspose.Slides.Export.SaveFormat
                    // ExId:CSharpExSavePresentationToPDF
                    // ExSummary:This is a example of how to convert a presentation to Pdf format

                    // Instantiate new presentation from the input file path
                    Aspose.Slides.Presentation presentation = new Aspose.Slides.Presentation(inputFilePath);

                    // Save presentation to the output file path in PDF format
                    presentation.Save(outputFilePath, Aspose.Slides.Export.SaveFormat.Pdf);
                    // ExEnd
                }
                catch (Exception)
                {
                    // Any exception from loading or saving, such as a missing input or an
                    // unsupported format, is mapped to exit code 103, and the exception itself is
                    // discarded.
                    return 103;
                }

                // Return success
                return 0;
            }
            else
            {
                // Return wrong parameters code.
                return 87;
            }
        }
    }
}
