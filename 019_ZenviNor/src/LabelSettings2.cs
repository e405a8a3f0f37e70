/*
 * Holds a label's thickness, fill kind, brush settings and text as four independent fields. Each
 * setter stores its value as given, with no checks and no link to the other fields.
 */
using ZenviNor.FileFormats.Cad.CadConstants;

internal sealed class LabelSettings2 : ContextHolder7
{
    private float thickness;

    private RecordKind4 fill;

    private BrushSettings brush;

    private string text;

    public float GetThickness()
    {
        return thickness;
    }

    public void SetThickness(float value)
    {
        thickness = value;
    }

    public RecordKind4 GetFill()
    {
        return fill;
    }

    public void SetFill(RecordKind4 value)
    {
        fill = value;
    }

    public BrushSettings GetBrush()
    {
        return brush;
    }

    public void SetBrush(BrushSettings value)
    {
        brush = value;
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }
}
