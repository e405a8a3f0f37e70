/*
 * Reads a VML v:shape element into a Shape node. ReadShape passes the shape to context.ha before
 * its properties are read and calls la(NodeType.Shape) afterward. ReadProperties collects
 * attributes and then loops over child elements: imagedata, textbox and fill are parsed, and wrap
 * and all others go to Q9 helpers.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class VmlShapeReader : Q9
{
    private VmlShapeReader()
    {
    }
    internal static Shape ReadShape(DEa context)
    {
        string name = context.AEa1RIb().z();
        // For any other element name, null is returned before a Shape is created, so the caller
        // can try other readers.
        if (!(name == "v:shape"))
        {
            return null;
        }
        Shape shape = new Shape(context.AEa1RIa(), ShapeMarkupLanguage.Vml);
        context.ha(shape);
        shape.zd(ReadProperties(context));
        context.la(NodeType.Shape);
        return shape;
    }
    private static U6 ReadProperties(DEa context)
    {
        U6 properties = new U6();
        Mua reader = context.AEa1RIb();
        Rva readerContext;
        string text;
        readerContext = context.kb();
        properties.e(W6.X(reader.i("type", "shapetype")));
        string key = reader.i("href", string.Empty);
        properties.g(context.L(context.AEa1RIg(key)));
        // Only entries whose i() is false are resolved through context.L and stored in h() under
        // their f() key.
        foreach (rt item2 in properties.f().r())
        {
            if (!item2.i())
            {
                pt item = context.L(properties.f().j(item2));
                properties.h()[item2.f()] = item;
            }
        }
        reader.q();
        string text2 = reader.z();
        // text2 is the element name at loop start and is passed to d on every pass, so the loop
        // runs until d returns false for it.
        while (reader.d(text2))
        {
            text = reader.z();
            if (text == "imagedata")
            {
                // G() is created only on the first imagedata, so later imagedata children are read
                // into the same object.
                if (properties.G() == null)
                {
                    properties.H(new o9());
                }
                hxa.c(properties.G(), context);
            }
            else if (text == "textbox")
            {
                properties.a = rxa.d(reader, readerContext);
            }
            else if (text == "fill")
            {
                properties.n01RIb(dxa.c(context));
            }
            else if (text == "wrap")
            {
                Q9.a(reader);
            }
            else
            {
                Q9.b(reader);
            }
        }
        return properties;
    }
}
