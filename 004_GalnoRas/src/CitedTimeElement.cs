/*
 * Stores an optional citation and date for an element that reports itself as flow and phrasing
 * content with no content category of its own, and turns them into cite and datetime attributes
 * when FinalizeAttributes runs.
 */
using System;
using System.Runtime.CompilerServices;

internal abstract class CitedTimeElement : ParentElement, IFinalizable
{
    private string cite;
    private DateTime date;

    private static string FormatDate(DateTime date)
    {
        string text = date.ToString("yyyy-MM-dd");
        // A time of exactly midnight is written as a bare date. The Z suffix is added whatever
        // the DateTime kind.
        if (date.TimeOfDay != TimeSpan.Zero)
        {
            text = text + " " + date.ToString("HH:mm:ss") + "Z";
        }

        return text;
    }

    public string GetCite()
    {
        CitedTimeElement t = this;
        return t.cite;
    }

    public void SetCite(string value)
    {
        this.cite = value;
    }

    public DateTime GetDate()
    {
        CitedTimeElement t = this;
        return t.date;
    }

    public void SetDate(DateTime value)
    {
        this.date = value;
    }

    [SpecialName]
    public override ElementCategory GetNodeType()
    {
        return ElementCategory.Flow | ElementCategory.Phrasing;
    }

    [SpecialName]
    protected internal override ElementCategory ContentCategory()
    {
        return ElementCategory.None;
    }

    /// <summary>
    /// Any child is answered with ErrorMessage.Empty, whatever its type.
    /// </summary>
    public override ErrorMessage ValidateChild<T>(T child)
    {
        return ErrorMessage.Empty;
    }

    public void FinalizeAttributes()
    {
        CitedTimeElement t = this;

        // DateTime.MinValue, the default for a date never set, suppresses the datetime attribute.
        if (t.date != DateTime.MinValue)
        {

            base.attributes.SetAttribute("datetime", FormatDate(this.date));
        }

        // Only a null cite is skipped; any other string is written as given.
        if (this.cite != null)
        {

            base.attributes.SetAttribute("cite", this.cite);
        }
    }
}
