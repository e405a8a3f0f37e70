/*
 * Converts BookmarkState values to and from keyword strings held in StringTable. ToString and
 * TryParse use the same two keys, so any string that ToString produces is matched again by
 * TryParse.
 */
using System;
using Aspose.Css;
using Aspose.Css.Model.Type;
/// <summary>
/// BookmarkState enum conversion class.
/// </summary>
internal sealed class BookmarkStateConverter : EnumConverterBase<BookmarkState>
{
    public BookmarkStateConverter() { }

    public override string ToString(BookmarkState value)
    {
        switch (value)
        {
            case BookmarkState.Open:
                {
                    return StringTable.GetString(1522927451);
                }
            case BookmarkState.Closed:
                {
                    return StringTable.GetString(1522927436);
                }
            // Any value other than Open or Closed throws an ArgumentException.
            default:
                {
                    throw new System.ArgumentException(StringTable.GetString(1522930929));
                }
        }
    }

    public override bool TryParse(string text, out BookmarkState result)
    {
        // The text is lowercased before it is compared, so null text throws a
        // NullReferenceException. Text that matches no key throws an ArgumentException instead of
        // returning false, which means this method never returns false.
        switch (text.ToLower())
        {
            case var @case when @case == StringTable.GetString(1522927451):
                {
                    result = BookmarkState.Open;
                    return true;
                }
            case var case1 when case1 == StringTable.GetString(1522927436):
                {
                    result = BookmarkState.Closed;
                    return true;
                }
            default:
                {
                    throw new System.ArgumentException(StringTable.GetString(1522930929));
                }
        }
    }
}
