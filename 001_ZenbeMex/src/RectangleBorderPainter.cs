/*
 * Draws a link as a bordered rectangle with two stored appearances, clear and selected. Both are
 * built at construction, sized to the link's mapped rectangle but placed at the origin. Both
 * appearances draw the rectangle borders, and the selected one adds two lines joining opposite
 * corners. WriteContent writes a dictionary that references both appearances and a state entry
 * chosen by isSelected. WriteExtra writes the two layouts after the base output.
 */
using System.Drawing;

internal sealed class RectangleBorderPainter : DrawingElement
{
    private readonly bool isSelected;
    private LabelLayout selectedLayout;
    private LabelLayout clearLayout;
    internal RectangleBorderPainter(ShapeRenderer4 renderer, Hyperlink2 link) : base(renderer, link)
    {
        isSelected = link.IsSelected();
        // Bounds must be set before BuildAppearances, because that method sizes both layouts from
        // GetBounds.
        SetBounds(renderer.GetPainter().MapRectangle(link.GetRectangle()));
        BuildAppearances();
    }

    protected override PartType GetKind()
    {
        return PartType.Default;
    }

    protected override void WriteContent(IBinaryWriter writer)
    {
        if (isSelected)
        {
            // This entry is written only for a selected link.
            writer.WriteStringEntry(StringTable2.Lookup(-2076952958), isSelected ? StringTable2.Lookup(-2076952907) : StringTable2.Lookup(-2076952904));
        }
        writer.WriteName(StringTable2.Lookup(-2076952925));
        writer.BeginDictionary();
        writer.WriteName(StringTable2.Lookup(-2076952871));
        writer.BeginDictionary();
        // The clear layout goes under one name and the selected layout under the other. The
        // closing state entry uses these same two names, so it selects one of them.
        writer.WriteName(StringTable2.Lookup(-2076952904));
        writer.WriteSpace();
        writer.WriteReference(clearLayout);
        writer.WriteSpace();
        writer.WriteName(StringTable2.Lookup(-2076952907));
        writer.WriteSpace();
        writer.WriteReference(selectedLayout);
        writer.EndDictionary();
        writer.EndDictionary();
        writer.WriteStringEntry(StringTable2.Lookup(-2076952880), isSelected ? StringTable2.Lookup(-2076952907) : StringTable2.Lookup(-2076952904));
    }

    protected override void WriteExtra(IClipboardLoader loader)
    {
        base.WriteExtra(loader);
        selectedLayout.WriteTo(loader);
        clearLayout.WriteTo(loader);
    }

    private void BuildAppearances()
    {
        // The link's size is kept but its position is dropped. A mapped rectangle at (100, 200) of
        // 50 by 20 becomes (0, 0, 50, 20).
        RectangleF rectangleF = new RectangleF(0f, 0f, GetBounds().Width, GetBounds().Height);
        clearLayout = new LabelLayout(GetSource());
        clearLayout.SetBounds(rectangleF);
        DrawClear(clearLayout.GetOutput(), rectangleF, GetPrimaryPaint(), GetSecondaryPaint());
        selectedLayout = new LabelLayout(GetSource());
        selectedLayout.SetBounds(rectangleF);
        DrawSelected(selectedLayout.GetOutput(), rectangleF, GetPrimaryPaint(), GetSecondaryPaint());
    }

    private static void DrawClear(Output output, RectangleF bounds, ColorValue2 border, ColorValue2 background)
    {
        WriteRectangleBorders(output, bounds, border, background);
    }

    private static void DrawSelected(Output output, RectangleF bounds, ColorValue2 border, ColorValue2 background)
    {
        WriteRectangleBorders(output, bounds, border, background);
        // After the border color is set, each segment writes two points, each followed by a
        // looked-up operator. One runs from top-left to bottom-right and the other from
        // bottom-left to top-right.
        WriteColorTag(output, border, true);
        output.WriteFloat(bounds.Left);
        output.WriteSpace();
        output.WriteFloat(bounds.Top);
        output.WriteOperator(StringTable2.Lookup(-2076951369));
        output.WriteFloat(bounds.Right);
        output.WriteSpace();
        output.WriteFloat(bounds.Bottom);
        output.WriteOperator(StringTable2.Lookup(-2076952882));
        output.WriteFloat(bounds.Left);
        output.WriteSpace();
        output.WriteFloat(bounds.Bottom);
        output.WriteOperator(StringTable2.Lookup(-2076951369));
        output.WriteFloat(bounds.Right);
        output.WriteSpace();
        output.WriteFloat(bounds.Top);
        output.WriteOperator(StringTable2.Lookup(-2076952882));
    }
}
