/*
 * Maps the Box values BorderBox, PaddingBox and ContentBox to keyword strings from StringTable and
 * back. Each value uses the same table entry in both directions.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class BoxKeywordConverter : EnumConverterBase<Box>
{
    public BoxKeywordConverter()
    {
    }

    public override string ToString(Box value)
    {
        return value switch
        {
            Box.BorderBox => StringTable.GetString(1522927216), 
            Box.PaddingBox => StringTable.GetString(1522927203), 
            Box.ContentBox => StringTable.GetString(1522927197), 
            _ => throw new ArgumentException(StringTable.GetString(1522930929)), 
        };
    }

    public override bool TryParse(string text, out Box value)
    {
        // Only the input is lower-cased, so the table keywords are compared exactly as stored.
        string keyword = text.ToLower();
        if (keyword == StringTable.GetString(1522927216))
        {
            value = Box.BorderBox;
            return true;
        }
        if (keyword == StringTable.GetString(1522927203))
        {
            value = Box.PaddingBox;
            return true;
        }
        if (keyword == StringTable.GetString(1522927197))
        {
            value = Box.ContentBox;
            return true;
        }
        // Unknown keywords throw with the same message as ToString's default case instead of
        // returning false, so callers never see a false result.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
