internal sealed class PdfObjectReferenceWriter : ContextHolder2
{
    private readonly PdfIndirectObject target;
    private readonly string pageReference;

    public PdfObjectReferenceWriter(PdfIndirectObject withId, string pageRef)
    {
        this.target = withId;
        this.pageReference = pageRef;
    }

    /// <summary>
    /// Writes the object reference dictionary of the target object.
    /// </summary>
    /// <param name="writer">The PDF writer.</param>
    public override void Apply(PdfWriter writer)
    {
        // Writes the object reference dictionary (/Type /OBJR) that links a page with one indirect
        // object.
        writer.BeginDictionary();
        writer.WriteEntry("/Type", "/OBJR");
        // The page reference is written as given, so it must already be in reference form.
        writer.WriteEntry("/Pg", this.pageReference);
        writer.WriteEntry("/Obj", this.target.ReferenceString());
        writer.EndDictionary();
    }

    /// <summary>
    /// Writes nothing for a font stream.
    /// </summary>
    /// <param name="fontStream">The font stream.</param>
    public override void Apply(FontStream fontStream)
    {
    }
}
