/*
 * A two-state button field node. The constructor takes the on or off state from the shape's Value
 * and builds two appearance writers, each over its own MemoryStream with a rectangle at the origin
 * sized to the field's bounding box. The off appearance holds only a rectangle, and the on
 * appearance adds a cross. WriteHeaderExtras refers to both writers by index and WriteReferences
 * writes them out, so Initialize_ must run before either.
 */
using System.Drawing;
using System.IO;

internal sealed class ClipPathNode : ElementBase2
{
    private readonly bool isOn;

    private TransformedContentWriter onAppearance;

    private TransformedContentWriter offAppearance;

    internal ClipPathNode(PageRenderer4 page, LabeledShape representation) : base(page, representation)
    {
        isOn = representation.Value;
        Initialize_();
    }

    protected override FieldKind GetBlockType()
    {
        return FieldKind.Btn;
    }

    /// <summary>
    /// The first key is written only when the field is on. The nested dictionary always maps the
    /// off name to offAppearance and the on name to onAppearance. The final key repeats whichever
    /// of those two names matches isOn.
    /// </summary>
    protected override void WriteHeaderExtras(IndexWriter writer)
    {
        string name = StringDecoder.DecodeString(312833832);
        if (!isOn)
        {
            name = StringDecoder.DecodeString(312833854);
        }

        if (isOn)
        {
            writer.WriteKeyValue(StringDecoder.DecodeString(312833845), name);
        }

        writer.WriteToken(StringDecoder.DecodeString(312833739));
        writer.BeginDictionary();
        writer.WriteToken(StringDecoder.DecodeString(312833331));
        writer.BeginDictionary();
        writer.WriteValue(StringDecoder.DecodeString(312833854));
        writer.WriteValue(offAppearance.DescribeIndex());
        writer.WriteValue(StringDecoder.DecodeString(312833832));
        writer.WriteValue(onAppearance.DescribeIndex());
        writer.EndDictionary();
        writer.EndDictionary();
        writer.WriteKeyValue(StringDecoder.DecodeString(312833729), isOn ? StringDecoder.DecodeString(312833832) : StringDecoder.DecodeString(312833854));
    }

    protected override void WriteReferences(IndexWriter writer)
    {
        onAppearance.Write(writer);
        offAppearance.Write(writer);
    }

    private void Initialize_()
    {
        RectangleF bounds = GetBoundingBox();
        float x = 0f;
        float y = 0f;
        float width = bounds.Width;
        RectangleF rectangleF = GetBoundingBox();
        // Only width and height come from the bounding box; both appearances start at 0,0.
        RectangleF bounds2 = new RectangleF(x, y, width, rectangleF.Height);
        offAppearance = new TransformedContentWriter(context);
        offAppearance.SetBounds(bounds2);
        offAppearance.SetContentStream(new MemoryStream());
        ElementBase2.WriteRectangle(new ActionTarget(offAppearance.GetContentStream()), offAppearance.GetBounds());
        onAppearance = new TransformedContentWriter(context);
        onAppearance.SetBounds(bounds2);
        onAppearance.SetContentStream(new MemoryStream());
        ActionTarget target = new ActionTarget(onAppearance.GetContentStream());
        ElementBase2.WriteRectangle(target, bounds2);
        WriteCross(target, bounds2);
    }

    /// <summary>
    /// Writes the two diagonals, top-left to bottom-right and then bottom-left to top-right. Each
    /// end point is preceded by one fixed token and followed by another, and a further token opens
    /// the sequence.
    /// </summary>
    private static void WriteCross(ActionTarget target, RectangleF rectangle)
    {
        target.WriteToken(StringDecoder.DecodeString(312833751));
        target.WriteToken(rectangle.Left);
        target.WriteSpace();
        target.WriteToken(rectangle.Top);
        target.WriteToken(StringDecoder.DecodeString(312833770));
        target.WriteToken(rectangle.Right);
        target.WriteSpace();
        target.WriteToken(rectangle.Bottom);
        target.WriteToken(StringDecoder.DecodeString(312833760));
        target.WriteToken(rectangle.Left);
        target.WriteSpace();
        target.WriteToken(rectangle.Bottom);
        target.WriteToken(StringDecoder.DecodeString(312833770));
        target.WriteToken(rectangle.Right);
        target.WriteSpace();
        target.WriteToken(rectangle.Top);
        target.WriteToken(StringDecoder.DecodeString(312833760));
    }
}
