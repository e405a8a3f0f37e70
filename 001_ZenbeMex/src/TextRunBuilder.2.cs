/*
 * Accumulates field text one character at a time, alongside a parallel list of per-character run
 * styles, and records the formats that bound the field and its font range. The text and run
 * builders are created on first append and kept across Clear. Append2 moves another builder's
 * content onto this one and empties the source, keeping this builder's start format if it already
 * had content.
 */
using System.Text;
using ZenbeMex;

internal sealed class TextRunBuilder {
    private StringBuilder text;
    private RunBuilder2 runs;
    private FieldFormat2 startFormat;
    private FieldFormat2 endFormat;
    /// <summary>
    /// The font range bounds are tracked apart from startFormat and endFormat. Empty means the
    /// bound has not been seen yet.
    /// </summary>
    private FieldFormat2 fontStart = FieldFormat2.Empty;
    private FieldFormat2 fontEnd = FieldFormat2.Empty;
    internal TextRunBuilder() {
        startFormat = FieldFormat2.Empty;
        endFormat = FieldFormat2.Empty;
    }

    internal void AppendRun(IFieldInfo info) {
        // The first run to arrive fixes the start format; later runs leave it alone.
        if (!HasContent()) {
            startFormat = info.Format();
        }
        // Only Character fields add text. Because the same separator goes into both the text and
        // the runs, the two stay one-for-one.
        if (info.Code() == FieldResult4.Character) {
            GetTextBuilder().Append(info.Separator());
            GetRunBuilder().AppendCharWithStyle(info.Separator(), GetRunStyle(info.Node()));
        }
    }

    private static FontProperties GetRunStyle(Node node) {
        Run run = node as Run;
        if (run == null) {
            return new FontProperties();
        }
        return run.GetFontProperties();
    }

    internal void CaptureFontStart(IFieldInfo info) {
        // The font start is captured only while no start format exists.
        if (startFormat.IsEmpty()) {
            fontStart = FieldFormat2.FromStart(info.Node());
        }
    }

    internal void CaptureFormat(IFieldInfo info) {
        // Once a start format exists, each call overwrites the end format, so the last call wins.
        if (!startFormat.IsEmpty()) {
            endFormat = info.Format();
        }
        // The font end comes from an End field, and only after a font start was captured.
        if (!fontStart.IsEmpty() && info.Code() == FieldResult4.End) {
            fontEnd = FieldFormat2.FromEnd(info.Node());
        }
    }

    internal void AppendChar(char c, FontProperties style) {
        GetTextBuilder().Append(c);
        // A null style is replaced with default properties, so every character still gets a style
        // entry.
        if (style == null) {
            style = new FontProperties();
        }
        GetRunBuilder().AppendCharWithStyle(c, style);
    }

    /// <summary>
    /// Keeps the builders for reuse and only empties them; text and runs are created
    /// independently, so either may be null here.
    /// </summary>
    internal void Clear() {
        if (text != null) {
            text.Length = 0;
        }
        if (runs != null) {
            runs.Clear();
        }
        startFormat = FieldFormat2.Empty;
        endFormat = FieldFormat2.Empty;
        fontStart = FieldFormat2.Empty;
        fontEnd = FieldFormat2.Empty;
    }

    internal void Append2(TextRunBuilder other) {
        if (!other.HasContent()) {
            return;
        }
        if (!HasContent()) {
            startFormat = other.startFormat;
        }
        // The other builder's content comes last, so its end format replaces this one's.
        endFormat = other.endFormat;
        GetTextBuilder().Append(other.GetText());
        for (int i = 0; i < other.GetRunStyles().Count(); i++) {
            GetRunBuilder().Append(other.GetRunStyles().GetAt(i));
        }
        // Clearing the source moves the content rather than sharing it.
        other.Clear();
    }

    internal NodeRange GetFormat() {
        return new NodeRange(startFormat, endFormat);
    }

    internal NodeRange GetFontFormat() {
        return new NodeRange(fontStart, fontEnd);
    }

    internal string GetText() {
        if (text == null) {
            return string.Empty;
        }
        return text.ToString();
    }

    internal FieldValue2 GetRunStyles() {
        if (runs == null) {
            return FieldValue2.Empty;
        }
        return runs.Snapshot();
    }

    internal int GetLength() {
        if (text == null) {
            return 0;
        }
        return text.Length;
    }

    internal bool HasContent() {
        if (GetLength() > 0) {
            return true;
        }
        // Formats with no text still count as content, so an empty field keeps its bounds.
        return !startFormat.IsEmpty() || !endFormat.IsEmpty();
    }

    internal void RemoveLeadingBackslash() {
        if (GetLength() == 0) {
            return;
        }
        // Only a single leading backslash is removed, together with its matching style entry.
        if (GetText()[0] != '\\') {
            return;
        }
        text.Remove(0, 1);
        runs.RemoveRange(0, 1);
    }

    private StringBuilder GetTextBuilder() {
        return text ?? (text = new StringBuilder());
    }

    private RunBuilder2 GetRunBuilder() {
        return runs ?? (runs = new RunBuilder2());
    }
}
