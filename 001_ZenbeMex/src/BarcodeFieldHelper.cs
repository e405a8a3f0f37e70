/*
 * Turns a field into barcode output. UpdateBarcodeField rewrites a field's code in place so that
 * it becomes a display-barcode field, with its former result at the front of the code.
 * BuildBarcodeResult asks the document's barcode generator for an image through CreateBarcodeNode
 * and GetBarcodeImage, and wraps the image in an inline shape. When there is no generator, no
 * image or no valid image data, it returns a placeholder text run instead. ParseFieldKind sorts a
 * two-character switch into a flag, a switch that takes an argument, or neither.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

internal static class BarcodeFieldHelper
{
    internal static void UpdateBarcodeField(Field field)
    {
        // The current result text is inserted at position 0 before the code's name is replaced, so
        // it becomes the first part of the rebuilt code.
        field.GetFieldCode().Insert(0, field.Result);
        field.GetFieldCode().SetName(StringTable.GetString(1247240029));
        // The type is switched before RebuildCode and UpdateResultNodes run, so both of them see
        // the display-barcode type.
        field.ChangeFieldType(FieldType.FieldDisplayBarcode);
        field.RebuildCode();
        field.UpdateResultNodes();
    }

    private static Node CreateBarcodeNode(FieldType fieldType, Document document, BarcodeParameters parameters)
    {
        var format = new RunFormat();
        // All three fallback runs below use this format, which carries the Placeholder export
        // flag.
        format.SetFlag(ExportFlag.Placeholder);
        var generator = document.FieldOptions.BarcodeGenerator;
        if (generator == null)
        {
            // With no generator configured, GetBarcodeImage is never called and a string-table
            // text run stands in for the image.
            return new Run(document, StringTable.GetString(1247240000), format);
        }

        // A field type other than the two barcode types yields null here and takes the next
        // fallback.
        var imageStream = GetBarcodeImage(generator, fieldType, parameters);
        if (imageStream == null)
        {
            return new Run(document, StringTable.GetString(1247239964), format);
        }

        // When BytesHelper.IsImageData rejects the bytes, no shape takes the stream, so it is
        // disposed here before the fallback run is returned.
        if (!BytesHelper.IsImageData(BytesHelper.ReadBytes(imageStream)))
        {
            imageStream.Dispose();
            return new Run(document, StringTable.GetString(1247239926), format);
        }

        var image = new Shape(document, ShapeType.Image);
        image.ImageData.SetImage(imageStream);
        // The stream is disposed once SetImage has run; the shape is then sized from the image and
        // set inline with the text.
        imageStream.Dispose();
        image.ApplyImageSize();
        image.WrapType = WrapType.Inline;
        return image;
    }

    private static System.IO.Stream GetBarcodeImage(IBarcodeGenerator generator, FieldType fieldType, BarcodeParameters parameters)
    {
        // FieldBarcode maps to GetOldBarcodeImage and FieldDisplayBarcode to GetBarcodeImage; any
        // other type returns null.
        switch (fieldType)
        {
            case FieldType.FieldBarcode:
                return generator.GetOldBarcodeImage(parameters);
            case FieldType.FieldDisplayBarcode:
                return generator.GetBarcodeImage(parameters);
            default:
                return null;
        }
    }

    internal static BarcodeResult BuildBarcodeResult(FieldType fieldType, Document document, BarcodeParameters parameters)
    {
        var node = CreateBarcodeNode(fieldType, document, parameters);
        // The same node, whether an image shape or a fallback run, fills both arguments of the
        // result.
        return new BarcodeResult(node, node);
    }

    internal static FieldKind2 ParseFieldKind(string switchText)
    {
        if (switchText != null)
        {
            int length = switchText.Length;
            // A null switch, or one whose length is not 2, falls through to None.
            if (length == 2)
            {
                // The second character picks a single candidate, and the whole text must then
                // equal that table string. For example, a second character of 'z', or a first
                // character that differs from the candidate's, gives None.
                switch (switchText[1])
                {
                    case 't':
                        if (switchText == StringTable.GetString(1247189139))
                        {
                            return FieldKind2.Flag;
                        }

                        break;

                    case 'd':
                        if (switchText == StringTable.GetString(1247165767))
                        {
                            return FieldKind2.Flag;
                        }

                        break;

                    case 'h':
                        if (switchText == StringTable.GetString(1247239786))
                        {
                            return FieldKind2.Argument;
                        }

                        break;

                    case 'r':
                        if (switchText == StringTable.GetString(1247189121))
                        {
                            return FieldKind2.Argument;
                        }

                        break;

                    case 's':
                        if (switchText == StringTable.GetString(1247105432))
                        {
                            return FieldKind2.Argument;
                        }

                        break;

                    case 'f':
                        if (switchText == StringTable.GetString(1247189112))
                        {
                            return FieldKind2.Argument;
                        }

                        break;

                    case 'b':
                        if (switchText == StringTable.GetString(1247189111))
                        {
                            return FieldKind2.Argument;
                        }

                        break;

                    case 'p':
                        if (switchText == StringTable.GetString(1247239777))
                        {
                            return FieldKind2.Argument;
                        }

                        break;

                    case 'x':
                        if (switchText == StringTable.GetString(1247240101))
                        {
                            return FieldKind2.Flag;
                        }

                        break;

                    case 'c':
                        if (switchText == StringTable.GetString(1247240120))
                        {
                            return FieldKind2.Argument;
                        }

                        break;

                    case 'q':
                        if (switchText == StringTable.GetString(1247239768))
                        {
                            return FieldKind2.Argument;
                        }

                        break;
                }
            }
        }

        return FieldKind2.None;
    }
}
