/*
 * Parses one shape element from the loader's current reader into a Shape. Build makes a single-use
 * builder whose TryBuild checks the element name, runs ReadShape, and turns a name mismatch or any
 * thrown exception into a null result. ReadShape registers the shape with the loader between
 * BeginNode and EndNode and routes each recognised child to a CachedFlagNode adapter. ReadGroup
 * and ReadItems follow one nested element path, looking for the same child name that ReadShape
 * hands to ChildFactory.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapeBuilder2 : ParserBase2
{
    private Shape mShape;
    private readonly DocumentLoader5 mLoader;

    private ShapeBuilder2(DocumentLoader5 loader)
    {
        mLoader = loader;
    }

    internal static Shape Build(DocumentLoader5 loader)
    {
        ShapeBuilder2 builder = new ShapeBuilder2(loader);
        return builder.TryBuild();
    }

    private Shape TryBuild()
    {
        try
        {
            if (GetReader().GetLocalName() != StringTable.GetString(1247250067))
                return null;

            ReadShape();
            return mShape;
        }
        catch
        {
            // Every exception is swallowed, so a shape that fails partway through comes back as
            // null instead of half-read.
            return null;
        }
    }

    private void ReadShape()
    {
        mShape = new Shape(mLoader.GetDocument(), ShapeMarkupLanguage.Dml);
        mLoader.BeginNode(mShape);
        CachedFlagNode adapter = new CachedFlagNode();
        mShape.SetAdapter(adapter);

        // The shape's own element name is captured once, so ReadChild keeps being asked about this
        // element and not about whichever child name the reader last reported.
        string elementName = GetReader().GetLocalName();
        while (GetReader().ReadChild(elementName))
        {
            string name = GetReader().GetLocalName();
            if (name == StringTable.GetString(1247602770))
            {
                // A later matching child, here or inside a group, calls SetTarget again on the
                // same adapter.
                adapter.SetTarget((ChildNode4)(object)ChildFactory.Create(mLoader));
            }
            else if (name == StringTable.GetString(1247603440))
            {
                NodeAppender.Append(mLoader, adapter);
            }
            else if (name == StringTable.GetString(1247103895))
            {
                adapter.Formatting(ValueParser3.Parse(GetReader(), mLoader.GetState()));
            }
            else if (name == StringTable.GetString(1247596421))
            {
                adapter.SetShapeData(new NewElement());
                NodeAppender.Append(adapter.GetShapeData(), mLoader);
            }
            else if (name == StringTable.GetString(1247603485))
            {
                adapter.SetEffectList(ExtensionFactory.ReadEffectList(mLoader));
            }
            else if (name == StringTable.GetString(1247601021))
            {
                ReadGroup(adapter);
            }
            else
            {
                // Unrecognised children are skipped, so the loop can go on to the next sibling.
                ParserBase2.Skip(GetReader());
            }
        }

        mLoader.EndNode(NodeType.Shape);
    }

    private void ReadGroup(ChildSink sink)
    {
        while (GetReader().ReadChild(StringTable.GetString(1247601021)))
        {
            string name = GetReader().GetLocalName();
            if (name == StringTable.GetString(1247600998))
            {
                ParserBase2.SkipEmpty(GetReader());
            }
            else if (name == StringTable.GetString(1247600977))
            {
                ReadItems(sink);
            }
            else
            {
                ParserBase2.Skip(GetReader());
            }
        }
    }

    private void ReadItems(ChildSink sink)
    {
        while (GetReader().ReadChild(StringTable.GetString(1247600977)))
        {
            // The sink is cast to CachedFlagNode, so passing any other ChildSink throws
            // InvalidCastException, which TryBuild turns into null.
            if (GetReader().GetLocalName() == StringTable.GetString(1247602770))
            {
                ((CachedFlagNode)(object)sink).SetTarget((ChildNode4)(object)ChildFactory.Create(mLoader));
            }
            else
            {
                ParserBase2.Skip(GetReader());
            }
        }
    }

    private TokenReader3 GetReader()
    {
        return mLoader.CurrentContext();
    }
}
