/// <summary>
/// Converts FileFormat2 values to and from resource-backed names, with five formats supported in
/// each direction. Encode throws ArgumentException for any other value. TryParse lowercases the
/// input with the current culture and compares it to the same five strings. A match only succeeds
/// where the resource string equals that lowercased text. If nothing matches, it sets the default
/// value and returns false.
/// </summary>
internal sealed class FormatConverter : EnumConverterBase<FileFormat2>
{
    // ----- public methods -----
    public override string Encode(FileFormat2 aFileFormat)
    {
        if (aFileFormat == FileFormat2.Unknown)
            return ResourceStrings2.GetString(-923326288);
        else if (aFileFormat == FileFormat2.Bmp)
            return ResourceStrings2.GetString(-923519961);
        else if (aFileFormat == FileFormat2.Jpeg)
            return ResourceStrings2.GetString(-923519945);
        else if (aFileFormat == FileFormat2.Png)
            return ResourceStrings2.GetString(-923519944);
        else if (aFileFormat == FileFormat2.Gif)
            return ResourceStrings2.GetString(-923519979);
        else
            throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));

    }

    public override bool TryParse(string value, out FileFormat2 aFileFormat)
    {
        // A null value throws here, because ToLower is called on it before any comparison.
        string lowered = value.ToLower();

        if (lowered == ResourceStrings2.GetString(-923326288))
        {
            aFileFormat = FileFormat2.Unknown;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923519961))
        {
            aFileFormat = FileFormat2.Bmp;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923519945))
        {
            aFileFormat = FileFormat2.Jpeg;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923519944))
        {
            aFileFormat = FileFormat2.Png;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923519979))
        {
            aFileFormat = FileFormat2.Gif;
            return true;
        }

        aFileFormat = default(FileFormat2);
        return false;
    }
}
