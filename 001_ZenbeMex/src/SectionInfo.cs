/*
 * Mutable holder for a header string, a footer string and a Section, each with a plain getter and
 * setter; all three stay null until set, because the constructor assigns nothing.
 */
using ZenbeMex;

internal sealed class SectionInfo : LabelValuePair
{
    private string headerText;
    private string footerText;
    private Section section;

    public SectionInfo()
    {
    }

    internal string GetHeaderText()
    {
        return headerText;
    }

    internal void SetHeaderText(string value)
    {
        headerText = value;
    }

    internal string GetFooterText()
    {
        return footerText;
    }

    internal void SetFooterText(string value)
    {
        footerText = value;
    }

    internal ZenbeMex.Section GetSection()
    {
        return section;
    }

    internal void SetSection(ZenbeMex.Section value)
    {
        section = value;
    }
}
