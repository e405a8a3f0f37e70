/// <summary>
/// Writes a filter block to a PdfWriter: the filter text, an opened group with a fixed name value,
/// a fixed pair taken from the string table, and FileName as a string-table prefix followed by the
/// filter file name, then the close. The five factories differ only in the file name they pass in.
/// </summary>
internal sealed class TagWriter : JumpAction
{
    readonly string m_filterName;

    public TagWriter(string filterName)
    {
        m_filterName = filterName;
    }

    public override void Execute(PdfWriter writer)
    {
        writer.WriteText("filter");
        writer.WriteOpen();
        writer.WriteNamedValue("name", "Gaussian Blur");
        writer.WriteNamedValue(StringTable.DecodeString(2109726241), StringTable.DecodeString(2109726293));
        writer.WriteNamedValue("FileName", StringTable.DecodeString(2109493067) + m_filterName);
        writer.WriteClose();
    }

    public static TagWriter CreateFirstVariant()
    {
        return new TagWriter("High Pass.8BF");
    }
    public static TagWriter CreateSecondVariant()
    {
        return new TagWriter("Maximum.8BF");
    }

    public static TagWriter CreateThirdVariant()
    {
        return new TagWriter("Minimum.8BF");
    }

    public static TagWriter CreateFourthVariant()
    {
        return new TagWriter("Dust & Scratches.8BF");
    }

    public static TagWriter CreateFifthVariant()
    {
        return new TagWriter("Median.8BF");
    }

}
