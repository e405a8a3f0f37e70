/*
 * Reads shape elements from the reader held in a ReaderContext. ParseShape brackets the pass with
 * akia and akic, and one parser handles each child of the container. For each element,
 * ParseElement collects a position, a size and a shape built by a factory chosen from the child's
 * name, then applies them. ReadPoint takes x and y from attributes and lets child elements
 * override them.
 */
using System.Drawing;
using ZenbeMex.Drawing;
namespace ZenbeMex;

internal sealed class ShapeParser : ReaderBase
{
    private readonly ReaderContext context;

    private ShapeParser(ReaderContext readerContext)
    {
        context = readerContext;
    }

    internal static void ParseShape(ReaderContext readerContext, string source)
    {
        readerContext.akia(source);
        ParseShapes(readerContext);
        readerContext.akic();
    }

    private static void ParseShapes(ReaderContext readerContext)
    {
        ShapeParser parser = new ShapeParser(readerContext);
        while (readerContext.akhr().bcub(StringTable2.Lookup(-2076327483)))
        {
            parser.ParseElement();
        }
    }

    private void ParseElement()
    {
        // Stays null unless a child yields a shape, and a later shape-producing child replaces an
        // earlier one; with no shape nothing is applied.
        ShapeBase shapeBase = null;
        PointF position = PointF.Empty;
        PointF size = PointF.Empty;
        string tagName = GetReader().GetLocalName();
        while (GetReader().bcub(tagName))
        {
            string text = GetReader().GetLocalName();
            if (text == StringTable2.Lookup(-2076326874))
            {
                position = ReadPoint();
            }
            else if (text == StringTable2.Lookup(-2076326829) || text == StringTable2.Lookup(-2076325249))
            {
                size = ReadPoint();
            }
            else if (text == StringTable2.Lookup(-2076766694) || text == StringTable2.Lookup(-2076794071))
            {
                shapeBase = LineShapeFactory.dtdy(context);
            }
            else if (text == StringTable2.Lookup(-2076794075))
            {
                shapeBase = GroupShapeBuilder.TryCreateFlaggedGroup(context);
            }
            else if (text == StringTable2.Lookup(-2076794061))
            {
                shapeBase = ShapeBuilder2.Build(context);
            }
            else if (text == StringTable2.Lookup(-2076793998))
            {
                ReaderBase.agvd(GetReader());
            }
            else
            {
                ReaderBase.agve(GetReader());
            }
        }
        if (shapeBase != null)
        {
            // An empty group is removed and the method returns before position, size and flag are
            // set.
            if (shapeBase.IsGroup && !shapeBase.HasChildNodes)
            {
                shapeBase.Remove();
                return;
            }
            shapeBase.femx(position);
            shapeBase.fekm(size);
            // A second femx call, this time with the flag derived from the element's own tag name
            // instead of the position.
            shapeBase.femx(GetShapeFlag(tagName));
        }
    }

    private PointF ReadPoint()
    {
        string text = GetReader().GetLocalName();
        // Attributes give starting values, with 0.0 as the fallback argument; matching children
        // read later override them, so attribute x of 1 with a child holding 2 gives x = 2.
        float x = (float)GetReader().GetAttributeDouble(StringTable2.Lookup(-2076717929), 0.0);
        float y = (float)GetReader().GetAttributeDouble(StringTable2.Lookup(-2076717938), 0.0);
        while (GetReader().bcub(text))
        {
            string childName = GetReader().GetLocalName();
            if (childName == StringTable2.Lookup(-2076896511) || childName == StringTable2.Lookup(-2076717929))
            {
                x = (float)NumberFormatter3.dxgw(GetReader().ReadText());
            }
            else if (childName == StringTable2.Lookup(-2076887426) || childName == StringTable2.Lookup(-2076717938))
            {
                y = (float)NumberFormatter3.dxgw(GetReader().ReadText());
            }
            else
            {
                ReaderBase.agve(GetReader());
            }
        }
        return new(x, y);
    }

    private static ShapeFlag GetShapeFlag(string tagName)
    {
        // Only one tag name maps to Absolute; every other name, unknown ones included, gives
        // Relative.
        if (tagName == StringTable2.Lookup(-2076326838))
        {
            return ShapeFlag.Absolute;
        }
        return ShapeFlag.Relative;
    }

    private ReaderBase2 GetReader() => context.akhr();
}
