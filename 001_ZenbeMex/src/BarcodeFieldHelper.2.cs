/*
 * Turns barcode fields into document content and sorts two-character names into argument kinds.
 * ConfigureBarcodeField rewrites a field's code as a display-barcode field. BuildBarcodeRange asks
 * the document's barcode generator for an image through GetBarcodeImage and wraps the resulting
 * node in a one-node range. CreateBarcodeNode returns a text run instead whenever no usable image
 * comes back.
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

internal static class BarcodeFieldHelper
{
    internal static void ConfigureBarcodeField(Field field)
    {
        // The field's current result becomes the start of its code and a table string is appended.
        // RebuildCode runs only after these edits and the type change, so it sees all of them.
        field.GetCodeBuilder().Insert(0, field.Result);
        field.GetCodeBuilder().Append(StringTable2.Lookup(-2076804995));
        field.SetFieldType(FieldType.FieldDisplayBarcode);
        field.RebuildCode();
        field.MarkDirty();
    }

    private static Node CreateBarcodeNode(FieldType fieldType, Document document, BarcodeParameters parameters)
    {
        // Each of the three failure cases returns a text run in this font, told apart only by its
        // table string: no generator, a null image, or a format the codec helper rejects.
        FontProperties font = new FontProperties();
        font.ApplyFlag(BoolValueWrapper.True);
        IBarcodeGenerator generator = document.FieldOptions.BarcodeGenerator;
        if (generator == null)
        {
            return new Run(document, StringTable2.Lookup(-2076805024), font);
        }
        Stream image = GetBarcodeImage(generator, fieldType, parameters);
        if (image == null)
        {
            return new Run(document, StringTable2.Lookup(-2076804932), font);
        }
        if (!ImageCodecHelper.IsSupportedFormat(ImageCodecHelper.DetectFormat(image)))
        {
            image.Dispose();
            return new Run(document, StringTable2.Lookup(-2076804906), font);
        }
        Shape shape = new Shape(document, ShapeType.Image);
        // The stream is disposed once the image data has taken it, and also on the rejected-format
        // path, so every stream this method receives is closed.
        shape.ImageData.SetImage(image);
        image.Dispose();
        shape.ApplyImageSize();
        shape.WrapType = WrapType.Inline;
        return shape;
    }

    private static Stream GetBarcodeImage(IBarcodeGenerator generator, FieldType fieldType, BarcodeParameters parameters)
    {
        // Any field type other than these two yields null, which CreateBarcodeNode turns into its
        // no-image text run.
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

    internal static NodeRange BuildBarcodeRange(FieldType fieldType, Document document, BarcodeParameters parameters)
    {
        Node node = CreateBarcodeNode(fieldType, document, parameters);
        return new NodeRange(node, node);
    }

    internal static ArgumentKind ClassifyFieldName(string name)
    {
        if (name == null || name.Length != 2)
        {
            return ArgumentKind.None;
        }
        // A case is picked by the second character, and then the whole name must equal that case's
        // table string. A name with the right second character but a different first character
        // still gives None. Three cases are flags and eight take an argument.
        switch (name[1])
        {
            case 't':
                return MatchOrNone(name, -2076722810, ArgumentKind.Flag);
            case 'd':
                return MatchOrNone(name, -2076763414, ArgumentKind.Flag);
            case 'x':
                return MatchOrNone(name, -2076805115, ArgumentKind.Flag);
            case 'h':
                return MatchOrNone(name, -2076804278, ArgumentKind.WithArgument);
            case 'r':
                return MatchOrNone(name, -2076722764, ArgumentKind.WithArgument);
            case 's':
                return MatchOrNone(name, -2076938063, ArgumentKind.WithArgument);
            case 'f':
                return MatchOrNone(name, -2076722781, ArgumentKind.WithArgument);
            case 'b':
                return MatchOrNone(name, -2076722726, ArgumentKind.WithArgument);
            case 'p':
                return MatchOrNone(name, -2076804287, ArgumentKind.WithArgument);
            case 'c':
                return MatchOrNone(name, -2076805096, ArgumentKind.WithArgument);
            case 'q':
                return MatchOrNone(name, -2076804232, ArgumentKind.WithArgument);
            default:
                return ArgumentKind.None;
        }
    }

    private static ArgumentKind MatchOrNone(string name, int key, ArgumentKind kind)
    {
        return name == StringTable2.Lookup(key) ? kind : ArgumentKind.None;
    }
}
