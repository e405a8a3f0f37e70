/// <summary>
/// Reads a drawing shape element into a Shape. ReadShape checks the current element name and pushes
/// a new Shape onto the loader. ReadShapeType then fills a ShapeTypeData from the element's
/// attributes, referenced parts and child elements, and ReadShape attaches that data as the shape's
/// adapter before popping the node.
/// </summary>
internal sealed class ShapeReader2 : ParserBase2
{
    private ShapeReader2()
    {
    }

    internal static ZenbeMex.Drawing.Shape ReadShape(DocumentLoader5 loader)
    {
        // Any other element returns null, and the method reads nothing from it.
        if (loader.CurrentContext().GetLocalName() != StringTable.Get(1247600333))
        {
            return null;
        }

        ZenbeMex.Drawing.Shape result = new ZenbeMex.Drawing.Shape(loader.GetDocument(), ZenbeMex.Drawing.ShapeMarkupLanguage.Dml);
        loader.PushNode(result);

        result.SetShapeAdapter(ReadShapeType(loader));

        loader.PopNode(ZenbeMex.NodeType.Shape);

        return result;
    }

    private static ShapeTypeData ReadShapeType(DocumentLoader5 loader)
    {
        ShapeTypeData result = new ShapeTypeData();
        TokenReader3 reader = loader.CurrentContext();
        LoadContext context = loader.GetLoadContext();

        result.Apply(DrawingEnumConverter.ParseFillType(reader.GetAttribute(StringTable.Get(1247600292), StringTable.Get(1247159308))));
        string typeReference = reader.GetAttribute(StringTable.Get(1247139446), string.Empty);
        result.Apply(loader.ResolvePartByName(loader.ResolvePartName(typeReference)));
        // Part references not yet resolved are looked up by part name and stored under their key;
        // references that are already resolved are left as they are.
        foreach (CustomXmlPartRef partRef in result.GetPartRefs().GetItems())
        {
            if (!partRef.IsResolved())
            {
                DocumentSource3 part = loader.ResolvePartByName(result.GetPartRefs().GetPartName(partRef));
                result.GetResolvedParts()[partRef.GetKey()] = part;
            }
        }

        reader.MoveToContent();

        string parentName = reader.GetLocalName();
        // Children are read until the parent element ends, and unrecognised children are skipped
        // rather than left unread. Shape data is created only when the first image-data child
        // appears.
        while (reader.ReadChild(parentName))
        {
            string elementName = reader.GetLocalName();

            if (elementName == StringTable.Get(1247600279))
            {
                if (result.GetShapeData() == null)
                    result.SetShapeData(new DefaultKindProvider2());

                NodeAppender.ReadImageData(result.GetShapeData(), loader);
            }
            else if (elementName == StringTable.Get(1247604664))
            {
                result.Geometry = BooleanReader.ReadPath(reader, context);
            }
            else if (elementName == StringTable.Get(1247603485))
            {
                result.SetEffectList(ExtensionFactory.CreateFormulas(loader));
            }
            else if (elementName == StringTable.Get(1247600249))
            {
                SkipLockElement(reader);
            }
            else
            {
                SkipElement(reader);
            }
        }

        return result;
    }
}
