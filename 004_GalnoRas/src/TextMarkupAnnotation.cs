/*
 * Stores the data of one text markup annotation and writes it as entries of a PDF annotation
 * dictionary. The constructor hands structParent, rect and border to the base class and keeps the
 * rest. The PdfWriter overload of WriteContent emits the keys, and the FontStream overload
 * delegates to WriteTo.
 */
using System;


/// <summary>
/// A text markup annotation written to a PDF document.
/// </summary>
internal sealed class TextMarkupAnnotation : PdfAnnotation2
{
    private readonly float[] quadPoints;

    private readonly string name;

    private readonly string contents;

    private readonly string subject;

    private readonly string parent;

    private readonly ArgbColor3 color;

    private readonly System.DateTime modified;

    internal TextMarkupAnnotation(FormFieldContext structParent,
                                System.Drawing.RectangleF rect,
                                float[] quadPoints,
                                string nm,
                                string contents,
                                string subject,
                                string parent,
                                AnnotationSubtype border,
                                ArgbColor3 color,
                                System.DateTime modified)
        : base(structParent, rect, border)
    {
        this.quadPoints = quadPoints;
        this.name = nm;
        this.contents = contents;
        this.subject = subject;
        this.parent = parent;
        this.color = color;
        this.modified = modified;
    }

    /// <summary>
    /// Outputs the user dictionary.
    /// </summary>
    /// <param name="writer">The PDF writer.</param>
    protected override void WriteContent(PdfWriter writer)
    {
        // The /F entry is written only when the owner's document info reports PDF/A compliance.
        if (GetOwner().DocumentInfo().IsPdfACompliant())
            writer.WriteValue("/F", 28);

        writer.WriteValue("/QuadPoints", quadPoints);
        writer.WriteText("/T", name);
        writer.WriteText("/Contents", contents);
        // The border is written as a fixed array here rather than from any stored value.
        writer.WriteRaw("/Border", "[0 0 0]");
        writer.WriteRaw("/C", GetRGBString(color));
        writer.WriteValue("/M", modified);
        // The parent name is resolved through the owner's layout, and /IRT is omitted when no
        // reference is found.
        string reference = GetOwner().Layout().GetReference(parent); if (reference != null) { writer.WriteRaw("/IRT", reference); }
        // /StructParent appears only for a positive priority, so zero or negative values write
        // nothing.
        if (GetPriority() > 0)
            writer.WriteValue("/StructParent", GetPriority());
    }

    /// <summary>
    /// Outputs the specified writer.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="pfile">The pfile.</param>
    internal override void WriteContent(FontStream writer, StringKeyDictionary<PdfDestination> pfile)
    {
        // Delegates to WriteTo, which comes from the base type.
        WriteTo(writer);
    }

    /// <summary>
    /// Derives the colour space from the colour itself and wraps its name for the colour in
    /// brackets. If GetNameFor returns "X", the result is "[X]".
    /// </summary>
    static string GetRGBString(ArgbColor3 color)
    {
        ColorSpace3 colorType = ColorSpace3.FromImageInfo(color);
        return string.Format("[{0}]", colorType.GetNameFor(color));
    }
}
