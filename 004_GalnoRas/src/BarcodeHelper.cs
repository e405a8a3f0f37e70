/*
 * Connects domain barcode settings to Aspose.BarCode. It copies a Padding onto an exporter, maps a
 * text alignment to a code location, and reads decoded text from a reader. ReadBarcodeText goes
 * through the reader's results and gets the text of each one from GetResultText.
 */
using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Signature.Domain;
using CodeLocation = Aspose.BarCode.Generation.CodeLocation;

internal static class BarcodeHelper
{
    public static void ApplyPadding(Padding padding, IImageExporter exporter)
    {
        // If either argument is null, nothing happens and the exporter keeps its current padding.
        if (padding != null && exporter != null)
        {
            exporter.Parameters().Barcode.Padding.Left.Pixels = padding.Left;
            exporter.Parameters().Barcode.Padding.Right.Pixels = padding.Right;
            exporter.Parameters().Barcode.Padding.Top.Pixels = padding.Top;
            exporter.Parameters().Barcode.Padding.Bottom.Pixels = padding.Bottom;
        }
    }

    public static CodeLocation ToCodeLocation(CodeTextAlignment alignment)
    {
        // Any alignment other than Above or Below falls through to None.
        CodeLocation result = CodeLocation.None;
        switch (alignment)
        {
        case CodeTextAlignment.Above:
            result = CodeLocation.Above;
            break;
        case CodeTextAlignment.Below:
            result = CodeLocation.Below;
            break;
        }

        return result;
    }

    internal static string ReadBarcodeText(BarCodeReader reader, bool skipEmpty)
    {
        string text = "";
        BarCodeResult[] array = reader.ReadBarCodes();
        if (array == null || array.Length == 0)
        {
            return text;
        }

        foreach (BarCodeResult barCodeResult in array)
        {
            text = GetResultText(barCodeResult);
            // With skipEmpty false, the first result's text is returned. With skipEmpty true, the
            // first non-empty text is returned; if every result is empty, the last result's text
            // is returned.
            if ((skipEmpty && !string.IsNullOrEmpty(text)) || !skipEmpty)
            {
                break;
            }
        }

        return text;
    }

    internal static string GetResultText(BarCodeResult result)
    {
        var text = "";
        // A non-empty extended 1D value is preferred over CodeText. A null result makes this
        // return null rather than an empty string.
        if (string.IsNullOrEmpty(result?.Extended?.OneD?.Value))
        {
            text = result?.CodeText;
        }
        else
        {
            text = result?.Extended?.OneD?.Value;
        }

        return text;
    }
}
