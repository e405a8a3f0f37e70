/*
 * Builds a PDF checkbox annotation from a positioned item, with one prepared appearance for each
 * state. The constructor records the checked flag and the bounds, then draws an off stream (a
 * bordered box) and an on stream (the same box crossed by both diagonals). When the annotation
 * dictionary is written, ApplyAppearance points the normal appearance at both streams and picks
 * the current one. RegisterResources writes the two streams out after the base resources.
 */
using System.Drawing;

internal sealed class CheckBoxAnnotation : AnnotationBase2
{
    private readonly bool isChecked;
    private AppearanceStream onAppearance;
    private AppearanceStream offAppearance;

    internal CheckBoxAnnotation(PdfPageWriter writer, PositionedItem item) : base(writer, item)
    {
        isChecked = item.IsSelected();
        this.SetBounds(item.Bounds());
        // Must come after SetBounds, because CreateAppearances sizes both streams from GetBounds.
        this.CreateAppearances();
    }

    protected override AnnotationFlag ApplyAppearance()
    {
        return AnnotationFlag.CheckBox;
    }

    protected override void ApplyAppearance(PdfWriter writer)
    {
        // A default value entry is written only for checked boxes; unchecked ones get just the /AS
        // entry below.
        if (isChecked)
        {
            writer.WriteEntry("/DV", isChecked ? "/On" : "/Off");
        }

        // /AP holds a /N (normal) dictionary that maps the state names /Off and /On to references
        // of the two streams, so both states are on hand.
        writer.Write("/AP");
        writer.BeginDictionary();
        writer.Write("/N");
        writer.BeginDictionary();
        writer.WriteValue("/Off");
        writer.WriteValue(offAppearance.ReferenceString());
        writer.WriteValue("/On");
        writer.WriteValue(onAppearance.ReferenceString());
        writer.EndDictionary();
        writer.EndDictionary();
        // /AS names the entry of /N to show now, following isChecked.
        writer.WriteEntry("/AS", isChecked ? "/On" : "/Off");
    }

    protected override void RegisterResources(FontStream stream)
    {
        base.RegisterResources(stream);
        // Both state streams are written after the base resources; /AP only refers to them by
        // reference.
        onAppearance.WriteTo(stream);
        offAppearance.WriteTo(stream);
    }

    private void CreateAppearances()
    {
        System.Drawing.RectangleF bounds = GetBounds();
        float width = bounds.Width;
        System.Drawing.RectangleF currentBounds = GetBounds();
        float left = 0f;
        float top = 0f;
        // The box starts at 0,0 with the annotation's size, because an appearance stream draws in
        // its own local space rather than at the page position. For example, bounds at (100, 200)
        // sized 20 by 10 give a box of 0,0,20,10.
        System.Drawing.RectangleF box = new System.Drawing.RectangleF(left, top, width, currentBounds.Height);
        this.offAppearance = new AppearanceStream(this.GetOwner());
        this.offAppearance.SetBoundingBox(box);
        this.offAppearance.SetContent(new System.IO.MemoryStream());
        // Each stream gets a fresh MemoryStream as its content before a PdfWriter is wrapped
        // around it, so the drawing calls fill that stream.
        DrawOffState(new PdfWriter(this.offAppearance.GetContent()), box, this.GetBorderColor(), this.GetBackgroundColor());
        this.onAppearance = new AppearanceStream(this.GetOwner());
        this.onAppearance.SetBoundingBox(box);
        this.onAppearance.SetContent(new System.IO.MemoryStream());
        DrawOnState(new PdfWriter(this.onAppearance.GetContent()), box, this.GetBorderColor(), this.GetBackgroundColor());
    }

    private static void DrawOffState(PdfWriter writer, System.Drawing.RectangleF box, ArgbColor3 borderColor, ArgbColor3 backgroundColor)
    {
        AnnotationBase2.DrawBox(writer, box, borderColor, backgroundColor);
    }

    private static void DrawOnState(PdfWriter writer, System.Drawing.RectangleF box, ArgbColor3 borderColor, ArgbColor3 backgroundColor)
    {
        AnnotationBase2.DrawBox(writer, box, borderColor, backgroundColor);
        // The cross is drawn in the border colour.
        AnnotationBase2.SetColor(writer, borderColor, true);
        // Draws two lines with the PDF m (move), l (line) and s (close and stroke) operators:
        // Left,Top to Right,Bottom, then Left,Bottom to Right,Top. For a 0,0,20,10 box that is 0 0
        // to 20 10 and 0 10 to 20 0, an X across the box.
        writer.Write(box.Left);
        writer.WriteSpace();
        writer.Write(box.Top);
        writer.Write(" m ");
        writer.Write(box.Right);
        writer.WriteSpace();
        writer.Write(box.Bottom);
        writer.Write(" l s ");
        writer.Write(box.Left);
        writer.WriteSpace();
        writer.Write(box.Bottom);
        writer.Write(" m ");
        writer.Write(box.Right);
        writer.WriteSpace();
        writer.Write(box.Top);
        writer.Write(" l s ");
    }
}
