/*
 * Accepts three format names and returns one reader over the whole source stream, read as XML text
 * content.
 */
using System.IO;
using System.Text;

sealed class TextReaderFactory : DocumentBase
{
    public override bool IsValid(string format)
    {
        if (format == ResourceStrings.GetString(844097990) || format == ResourceStrings.GetString(844098618) || format == ResourceStrings.GetString(844098601))
        {
            return true;
        }
        return false;
    }

    public override TextReader GetPageReader(int? pageIndex, FlagsState options)
    {
        // Only a null page index gives a reader; any specific page index yields null.
        if (!pageIndex.HasValue)
        {
            return new XmlTextContentReader(GetSource().GetStream(), false);
        }
        return null;
    }
}
