/*
 * Reads every barcode found in a stream and returns each one's text and type name as a CodeInfo
 * array. The decode types are shared by all instances, and the stream passed to the constructor is
 * kept and reread on each call.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class BarcodeScanner
{
    private static readonly Aspose.BarCode.BarCodeRecognition.BaseDecodeType[] decodeTypes;
    private readonly System.IO.Stream stream;

    public BarcodeScanner(System.IO.Stream input)
    {
        Guard.ThrowIfNull(input, "input");
        stream = input;
    }
    public CodeInfo[] ReadBarcodes()
    {
        // Rewinds before each read so repeated calls scan from the start; this requires a seekable
        // stream.
        stream.Seek(0L, System.IO.SeekOrigin.Begin);
        var item = new System.Collections.Generic.List<CodeInfo>();
        using (var barCodeReader = new Aspose.BarCode.BarCodeRecognition.BarCodeReader(stream, decodeTypes))
        {
            foreach (Aspose.BarCode.BarCodeRecognition.BarCodeResult barCodeResult in barCodeReader.ReadBarCodes())
            {
                item.Add(new CodeInfo(barCodeResult.CodeText, barCodeResult.CodeTypeName));
            }
        }
        // When no barcode is recognised the result is an empty array, not null.
        return item.ToArray();
    }
}
