/*
 * Extends CellRef with a title, subtitle, category and byte array. The constructor copies the
 * font-related properties from another CellRef one at a time. Equals and GetHashCode combine the
 * base state with the three strings, and the byte array takes part in neither.
 */
using System.Drawing;

internal class TitledEntry : CellRef
{
    private byte[] data;
    private string title;
    private string subtitle;
    private string category;

    /// <summary>
    /// Copies the listed properties from source in turn. Any CellRef property not listed keeps
    /// whatever the base constructor set.
    /// </summary>
    internal TitledEntry(CellRef source)
    {
        base.SetName(source.GetName());
        SetSize(source.GetSize());
        SetStyle(source.GetStyle());
        SetUnit(source.GetUnit());
        SetCharSet(source.GetCharSet());
        base.SetVerticalFont(source.GetVerticalFont());
        SetAscent(source.GetAscent());
        SetDescent(source.GetDescent());
        base.SetLineSpacing(source.GetLineSpacing());
        base.SetEmHeight(source.GetEmHeight());
        base.SetWeight(source.GetWeight());
        base.SetItalic(source.GetItalic());
        base.SetUnderline(source.GetUnderline());
        base.SetStrikeout(source.GetStrikeout());
    }

    internal string GetTitle()
    {
        return title;
    }

    internal void SetTitle(string value)
    {
        title = value;
    }

    internal string GetSubtitle()
    {
        return subtitle;
    }

    internal void SetSubtitle(string value)
    {
        subtitle = value;
    }

    internal string GetCategory()
    {
        return category;
    }

    internal void SetCategory(string value)
    {
        category = value;
    }

    public byte[] GetData()
    {
        return data;
    }

    /// <summary>
    /// Stores the array reference as given, so later changes made through that reference show up
    /// through GetData.
    /// </summary>
    public void SetData(byte[] value)
    {
        data = value;
    }

    public override Font GetFont(ValueSink sink)
    {
        return base.GetFont(sink);
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings.GetString(-1405826458), base.ToString(), GetTitle(), GetSubtitle(), GetCategory());
    }

    protected bool MatchesOther(TitledEntry other)
    {
        if (base.Matches(other) && string.Equals(title, other.title) && string.Equals(subtitle, other.subtitle))
        {
            return string.Equals(category, other.category);
        }
        return false;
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
        // Requires the exact same runtime type, so a subclass instance never equals a plain
        // TitledEntry, even when all fields match.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return MatchesOther((TitledEntry)obj);
    }

    public override int GetHashCode()
    {
        // Folds each field in as hash*397 ^ next, with null strings counting as 0. Entries that
        // are equal under Equals therefore get equal hashes.
        return (((base.GetHashCode() * 397 ^ ((title != null) ? title.GetHashCode() : 0)) * 397) ^ ((subtitle != null) ? subtitle.GetHashCode() : 0)) * 397 ^ ((category != null) ? category.GetHashCode() : 0);
    }
}
