/*
 * Writes a form-field annotation for a page through an ImageResourceWriter and gives subclasses
 * helpers that write PDF content text through a PdfWriter. The constructor copies the field's
 * location, editability and bounds and builds the annotation name from the field and the layer
 * index. ApplyTo writes the fixed entries, a rectangle flipped against the page height and the
 * flags. It then lets the subclass write its body before the entry is closed and finished, and its
 * trailer after. WriteTarget returns the font that WriteNamed later uses to write text.
 */
using System;
using System.Drawing;
using Aspose.Rendering;
internal abstract class FormFieldWriter : AdjustmentLayerBase {
private readonly string annotationName;
private readonly PointF location = PointF.Empty;
private readonly bool editable = true;
private RectangleF bounds = RectangleF.Empty;
protected readonly CanvasRenderer page;
[AutoporterFlag(true)]
protected abstract void WriteBody(ImageResourceWriter writer);
[AutoporterFlag(true)]
protected abstract void WriteTrailer(ImageResourceWriter writer);
/// <summary>
/// Accumulates bits across ApplyTo calls: each call ORs in GetFlags() and nothing clears it.
/// </summary>
private int flags;

protected FormFieldWriter(CanvasRenderer page, GarmenixFormField field) : base(page.GetLayer()) {
annotationName = String.Format(StringTable.DecodeString(2109587955), field.avpc(), GetLayerIndex());
location = field.avpb();
editable = field.avpd();
bounds = field.aopu();
this.page = page;
}

public override void ApplyTo(ImageResourceWriter writer) {
writer.SetEncryptor(GetSelectionMask());
writer.AddEntry(this);
writer.WriteOpen();
writer.WriteNamedValue(StringTable.DecodeString(2109726219), StringTable.DecodeString(2109725977));
writer.WriteNamedValue(StringTable.DecodeString(2109725962), StringTable.DecodeString(2109726005));
writer.WriteNamedValue(StringTable.DecodeString(2109725991), page.DescribeIndex());
writer.WriteNamedValue(StringTable.DecodeString(2109725996), PdfNameTables.GetPdfName(GetFlags()));
writer.WriteNamedInt(StringTable.DecodeString(2109726042), 4);
// Y is flipped against the page height: a page height of 800 and bounds.Y of 100 give Y 700, while
// width and height are kept.
RectangleF rectangle = new RectangleF(bounds.X, page.Height() - bounds.Y, bounds.Width, bounds.Height);
writer.WriteNamedRectangle(StringTable.DecodeString(2109726019), rectangle);
flags |= GetFlags();
// The flags entry is written only when a bit is set; an editable field whose subclass adds no bits
// writes none.
if (HasFlags()) {
writer.WriteNamedInt(StringTable.DecodeString(2109726031), flags);
}
writer.WriteNamedUnicode(StringTable.DecodeString(2109726069), annotationName);
WriteBody(writer);
writer.WriteClose();
writer.Finish();
WriteTrailer(writer);
}

/// <summary>
/// Returns 1 for a read-only field and 0 otherwise; the name lookup above and the accumulated flags
/// both use the result, including any bits an override adds.
/// </summary>
protected virtual int GetFlags() {
if (!editable) {
return 1;
}
return 0;
}

/// <summary>
/// Formats the color, font description and size into one string, resolving the font the same way as
/// WriteTarget.
/// </summary>
protected string DescribeTarget(TextFontMetrics metrics, RgbColor color) {
FontDescriptorBase font = ComponentFactory.aphv().zkb(metrics);
return string.Format(StringTable.DecodeString(2109726050), PdfWriter.ColorToString(color), font.GetDescription(), PdfWriter.FormatFloat(metrics.GetSize()));
}

/// <summary>
/// Writes the rectangle, then a second one offset by +1 at left and top and by -2 at right and
/// bottom: 10, 20, 110, 70 gives 11, 21, 108, 68.
/// </summary>
protected static void WriteRectangle(PdfWriter writer, RectangleF rectangle) {
writer.WriteText(StringTable.DecodeString(2109725848));
writer.WriteFloat(rectangle.Left);
writer.WriteNewLine();
writer.WriteFloat(rectangle.Top);
writer.WriteNewLine();
writer.WriteFloat(rectangle.Right);
writer.WriteNewLine();
writer.WriteFloat(rectangle.Bottom);
writer.WriteText(StringTable.DecodeString(2109725831));
writer.WriteText(StringTable.DecodeString(2109725872));
writer.WriteFloat(rectangle.Left + 1);
writer.WriteNewLine();
writer.WriteFloat(rectangle.Top + 1);
writer.WriteNewLine();
writer.WriteFloat(rectangle.Right - 2);
writer.WriteNewLine();
writer.WriteFloat(rectangle.Bottom - 2);
writer.WriteText(StringTable.DecodeString(2109725831));
}

protected static void WriteOpen(PdfWriter writer) {
writer.WriteText(StringTable.DecodeString(2109725887));
}

protected static void WriteEnd(PdfWriter writer) {
writer.WriteText(StringTable.DecodeString(2109725916));
}

protected static void WriteReference(PdfWriter writer, RgbColor color) {
writer.WriteText(PdfWriter.ColorToString(color));
writer.WriteText(StringTable.DecodeString(2109725941));
}

/// <summary>
/// Returns the resolved font so the caller can pass it to WriteNamed for text drawn in it.
/// </summary>
protected FontDescriptorBase WriteTarget(PdfWriter writer, TextFontMetrics metrics) {
writer.WriteText(StringTable.DecodeString(2109493067));
FontDescriptorBase font = ComponentFactory.aphv().zkb(metrics);
writer.WriteText(font.GetDescription());
writer.WriteNewLine();
writer.WriteFloat(metrics.GetSize());
writer.WriteText(StringTable.DecodeString(2109725920));
return font;
}

protected static void WriteNumber(PdfWriter writer, float value) {
writer.WriteText(StringTable.DecodeString(2109725935));
writer.WriteFloat(value);
writer.WriteText(StringTable.DecodeString(2109725724));
}

protected static void WritePair(PdfWriter writer, float first, float second) {
writer.WriteNewLine();
writer.WriteFloat(first);
writer.WriteNewLine();
writer.WriteFloat(second);
writer.WriteText(StringTable.DecodeString(2109725707));
}

/// <summary>
/// A FontStyleWriter records glyphs; any other font is cast to TextFormatWriter, and a font of
/// neither type makes that cast throw.
/// </summary>
protected static void WriteNamed(PdfWriter writer, string text, FontDescriptorBase font) {
FontStyleWriter styleWriter = font as FontStyleWriter;
if (styleWriter != null) {
WriteDnvEntry(writer, text, styleWriter);
} else {
WriteGazEntry(writer, text, (TextFormatWriter)font);
}
}

protected static void WriteDnvEntry(PdfWriter writer, string text, FontStyleWriter font) {
writer.WriteText(StringTable.DecodeString(2109500800));
font.RecordGlyphs(text, writer);
writer.WriteText(StringTable.DecodeString(2109725750));
}

protected static void WriteGazEntry(PdfWriter writer, string text, TextFormatWriter font) {
writer.WriteText(StringTable.DecodeString(2109500800));
// The font is told which characters occur, then the text is written unchanged.
font.MarkCharacters(text);
writer.WriteText(text);
writer.WriteText(StringTable.DecodeString(2109725750));
}

private bool HasFlags() {
return !(flags == 0);
}

internal PointF Location() {
return location;
}

internal string AnnotationName() {
return annotationName;
}

internal RectangleF Bounds() {
return bounds;
}

internal void SetBounds(RectangleF value) {
bounds = value;
}

internal CanvasRenderer Page() {
return page;
}
}
