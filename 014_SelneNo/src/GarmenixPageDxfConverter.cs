/*
 * Converts one serialized Garmenix page file to DXF. The page is loaded, converted with the given
 * options, and written to the output path using the default code page.
 */
using SelneNo;
using SelneNo.ImageOptions;
using Aspose.Rendering;
using System.IO;
using DxfOptions = SelneNo.ImageOptions.DxfOptions;
#pragma warning disable CS1591

[Label]
internal sealed class GarmenixPageDxfConverter
{
    public GarmenixPageDxfConverter()
    {
    }

    public static void ConvertFile(string inputPath, string outputPath, DxfOptions options)
    {
        GarmenixPage[] pages;
        // FileMode.Open throws if the input file does not exist, and the input stream is closed
        // before conversion starts.
        using (FileStream inputStream = new FileStream(inputPath, FileMode.Open))
        {
            GarmenixNodeSerializer serializer = new GarmenixNodeSerializer();
            pages = new[] { (GarmenixPage)serializer.Load(inputStream) };
        }

        DxfPageConverter converter = new DxfPageConverter(pages);
        EldeTix eldeTix = converter.cjct(options);
        // FileMode.Create overwrites any existing output file.
        using (Stream outputStream = new FileStream(outputPath, FileMode.Create))
        {
            CadDxfWriter writer = new CadDxfWriter(outputStream, eldeTix, CodePage2.Default);
            writer.Finish();
        }
    }
}
