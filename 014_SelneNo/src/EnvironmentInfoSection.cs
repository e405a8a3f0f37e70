/*
 * Writes one indexed object whose body is a dictionary of decoded key names, with values taken
 * from a font builder and a font descriptor, and ends it with a nested dictionary. The descriptor
 * is then written as its own object straight after this one. It is built in the constructor from
 * the same context and builder, so both objects are drawn from one font.
 */
using System;

internal sealed class EnvironmentInfoSection : ContentNodeBase
{
    private readonly TrueTypeFontBuilder fontBuilder;

    private readonly FontDescriptor descriptor;

    internal EnvironmentInfoSection(RenderContext2 context, TrueTypeFontBuilder builder) : base(context)
    {
        fontBuilder = builder;
        descriptor = new FontDescriptor(context, builder);
    }

    public override void Write(IndexWriter writer)
    {
        writer.BeginObject(GetHandle());
        writer.WriteEntry(this);
        writer.BeginDictionary();
        writer.WriteKeyValue(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312833202));
        writer.WriteKeyValue(StringDecoder.DecodeString(312833024), GetSubtype());
        writer.WriteKeyValue(StringDecoder.DecodeString(312834249), string.Format(StringDecoder.DecodeString(312833094), fontBuilder.GetDisplayName()));
        writer.WriteKeyValue(StringDecoder.DecodeString(312834265), StringDecoder.DecodeString(312834276));
        // The descriptor's index goes into this dictionary before the descriptor itself is
        // written, at the end of Write.
        writer.WriteKeyValue(StringDecoder.DecodeString(312834292), descriptor.DescribeIndex());
        writer.WriteKeyValue(StringDecoder.DecodeString(312834206), 1000);
        writer.WriteKeyValue(StringDecoder.DecodeString(312834196), fontBuilder.BuildWidthMap(1000));
        writer.WriteKey(StringDecoder.DecodeString(312834221));
        writer.BeginDictionary();
        writer.WriteName(StringDecoder.DecodeString(312834231), StringDecoder.DecodeString(312834119), true);
        writer.WriteName(StringDecoder.DecodeString(312834134), StringDecoder.DecodeString(312518266), true);
        writer.WriteKeyValue(StringDecoder.DecodeString(312834150), 0);
        writer.EndDictionary();
        writer.EndDictionary();
        writer.WriteFooter();
        descriptor.Write(writer);
    }

    private string GetSubtype()
    {
        // Two builder categories share one subtype string and a third has its own. Any other
        // category throws InvalidOperationException, which leaves Write after its dictionary has
        // already been begun.
        switch (fontBuilder.GetOptions())
        {
            case FontCategory.TrueType:
            case FontCategory.OpenTypeTrueType:
                return StringDecoder.DecodeString(312834164);
            case FontCategory.OpenTypeCff:
                return StringDecoder.DecodeString(312834048);
            default:
                throw new InvalidOperationException(StringDecoder.DecodeString(312834092));
        }
    }
}
