/// <summary>
/// Registers its buffer with the context when font data is created and keeps a Length object set to
/// the buffer's byte count; that object is written after the body and referenced by /Length1 in
/// this element's dictionary, named /FontFile2.
/// </summary>
internal sealed class EmbeddedFontFile : ContextualElement
{
    private Length m_lengths;

    protected override void CreateFontData()
    {
        GetContext().Register(GetBuffer());
        m_lengths = new Length(GetOwner());
        m_lengths.InitLength((int)GetBuffer().Length);
    }

    protected override void WriteBody(FontStream writer)
    {
        base.WriteBody(writer);
        m_lengths.WriteTo(writer);
    }

    internal override void WriteDictionaryEntries(PdfWriter writer)
    {
        PdfWriter textWriter = writer;
        textWriter.WriteProperty("/Length1", m_lengths.ReferenceString());
    }

    internal override string GetName()
    {
        return "/FontFile2";
    }
}
