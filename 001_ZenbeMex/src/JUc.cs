/*
 * Creates barcode field results and classifies barcode field switches. t asks CreateBarcodeNode
 * for one node and uses it as both ends of an RUF. That node is an inline image Shape when the
 * document's BarcodeGenerator returns a stream that c7 accepts; otherwise it is a Run carrying a
 * fixed text. n maps a switch name to an XUW value of 0, 1 or 2. d changes a field's type to
 * FieldDisplayBarcode after updating n3().
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

internal static class JUc
{
    internal static void d(Field field)
    {
        // The n3() updates run before y() changes the field type, and O() and N() run after it.
        field.n3().v3(0, field.Result);
        field.n3().G(YFP.O(-746049836));
        field.y(FieldType.FieldDisplayBarcode);
        field.O();
        field.N();
    }

    private static Node CreateBarcodeNode(FieldType fieldType, Document document, BarcodeParameters parameters)
    {
        qCF runFormat = new qCF();
        runFormat.x3(aw.c);
        IBarcodeGenerator generator = document.FieldOptions.BarcodeGenerator;
        // Without a generator no image is attempted and a Run with the aw.c format is returned.
        if (generator == null)
        {
            return new Run(document, YFP.O(-746049855), runFormat);
        }
        Stream image = GetBarcodeImage(generator, fieldType, parameters);
        if (image == null)
        {
            return new Run(document, YFP.O(-746049899), runFormat);
        }
        // A stream that c7 rejects is disposed before the fallback Run is returned, just as a
        // stream that is accepted is disposed after SetImage copies it in.
        if (!c7.N3(c7.t(image)))
        {
            image.Dispose();
            return new Run(document, YFP.O(-746049933), runFormat);
        }
        Shape shape = new Shape(document, ShapeType.Image);
        shape.ImageData.SetImage(image);
        image.Dispose();
        shape.z3();
        shape.WrapType = WrapType.Inline;
        return shape;
    }

    /// <summary>
    /// FieldBarcode uses GetOldBarcodeImage and FieldDisplayBarcode uses GetBarcodeImage. Any other
    /// type yields null, which CreateBarcodeNode turns into a Run.
    /// </summary>
    private static Stream GetBarcodeImage(IBarcodeGenerator generator, FieldType fieldType, BarcodeParameters parameters)
    {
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

    internal static RUF t(FieldType fieldType, Document document, BarcodeParameters parameters)
    {
        Node node = CreateBarcodeNode(fieldType, document, parameters);
        return new RUF(node, node);
    }

    /// <summary>
    /// Returns 0 for a null name, for a name whose length is not 2, and for any unmatched name. The
    /// switch on the second character leaves one exact string comparison per case, and several
    /// cases share a result.
    /// </summary>
    internal static XUW n(string switchName)
    {
        if (switchName != null)
        {
            int length = switchName.Length;
            if (length == 2)
            {
                switch (switchName[1])
                {
                    case 't':
                        if (switchName == YFP.O(-745934857))
                            return (XUW)1;
                        break;
                    case 'd':
                        if (switchName == YFP.O(-745975152))
                            return (XUW)1;
                        break;
                    case 'x':
                        if (switchName == YFP.O(-746051284))
                            return (XUW)1;
                        break;
                    case 'h':
                        if (switchName == YFP.O(-746049537))
                            return (XUW)2;
                        break;
                    case 'r':
                        if (switchName == YFP.O(-745934879))
                            return (XUW)2;
                        break;
                    case 's':
                        if (switchName == YFP.O(-745916636))
                            return (XUW)2;
                        break;
                    case 'f':
                        if (switchName == YFP.O(-745934870))
                            return (XUW)2;
                        break;
                    case 'b':
                        if (switchName == YFP.O(-745934893))
                            return (XUW)2;
                        break;
                    case 'p':
                        if (switchName == YFP.O(-746049568))
                            return (XUW)2;
                        break;
                    case 'c':
                        if (switchName == YFP.O(-746051255))
                            return (XUW)2;
                        break;
                    case 'q':
                        if (switchName == YFP.O(-746049559))
                            return (XUW)2;
                        break;
                }
            }
        }
        return (XUW)0;
    }
}
