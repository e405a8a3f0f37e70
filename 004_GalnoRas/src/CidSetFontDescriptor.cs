/// <summary>
/// Adds an optional /CIDSet entry to font descriptor output. The constructor creates the BitPacker2
/// only when the code map is not empty and the owner's document info requires a CID set. When one
/// exists, WriteFontDescriptor adds its reference after the base entries, and WriteFontStream packs
/// its bits and writes them after the base stream data.
/// </summary>
internal sealed class CidSetFontDescriptor : FontDictionaryBase
{
    private readonly BitPacker2 cidSet;

    internal CidSetFontDescriptor(FormFieldContext context, FontDescriptorSource source, GlyphMapperBase mapper, CodeMapSource codeMap) : base(context, source, mapper)
    {
        if (!codeMap.IsEmpty() && GetOwner().DocumentInfo.RequiresCidSet())
        {
            cidSet = new BitPacker2(context, codeMap);
        }
    }

    protected override void WriteFontDescriptor(PdfWriter writer)
    {
        base.WriteFontDescriptor(writer);
        if (cidSet != null)
        {
            writer.WriteEntry("/CIDSet", cidSet.ReferenceString);
        }
    }

    protected override void WriteFontStream(FontStream stream)
    {
        base.WriteFontStream(stream);
        if (cidSet != null)
        {
            cidSet.PackBits();
            cidSet.WriteTo(stream);
        }
    }
}
