/*
 * Extends a TitledEntry with a FontHandle and includes that handle in ToString, equality and
 * hashing. The constructor copies the title, subtitle, category and data from the source entry,
 * but the font handle starts as null until SetFontData is called.
 */
using System;
using SD = System.Drawing;

internal sealed class TextStyle2 : TitledEntry
{
    private FontHandle fontData;

    internal TextStyle2(TitledEntry source) : base(source)
    {
        SetTitle(source.GetTitle());
        SetSubtitle(source.GetSubtitle());
        SetCategory(source.GetCategory());
        SetData(source.GetData());
    }

    /// <summary>
    /// Despite its name, this returns the font handle and not the inherited title.
    /// </summary>
    internal FontHandle GetTitle()
    {
        return fontData;
    }

    internal void SetFontData(FontHandle value)
    {
        fontData = value;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings.GetString(-1405826156), (object)base.ToString(), (object)GetTitle());
    }

    protected bool FieldsEqual(TextStyle2 other)
    {
        // object.Equals treats two null handles as equal and one null handle as unequal.
        return base.MatchesOther(other) && object.Equals((object)fontData, (object)other.fontData);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        // Only objects of exactly the same runtime type can be equal, so a subclass instance never
        // equals a TextStyle2.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return FieldsEqual((TextStyle2)obj);
    }

    public override int GetHashCode()
    {
        // A null handle contributes 0, so objects that are equal under FieldsEqual also produce
        // the same hash, provided the base hash follows the same rule.
        return base.GetHashCode() * 397 ^ ((fontData != null) ? fontData.GetHashCode() : 0);
    }

    public override SD.Font GetFont(ValueSink sink)
    {
        return base.GetFont(sink);
    }
}
