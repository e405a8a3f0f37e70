/*
 * Node holding two patterns wrapped as StringItem, both created with the flag false; BuildResult
 * reports ValueKind2.Regex whatever the patterns hold.
 */
using System;
using System.Text.RegularExpressions;

internal sealed class RegexFilterRule : NodeBase
{
    private StringItem m_firstPattern;
    private StringItem m_secondPattern;
    public RegexFilterRule(String _expr1, String _expr2)
    {
        // A pattern replaced later through its setter skips this wrapping, so the caller chooses
        // the flag.
        SetFirstPattern(new StringItem(_expr1, false));
        SetSecondPattern(new StringItem(_expr2, false));
    }
    public StringItem GetFirstPattern()
    {
        return m_firstPattern;
    }
    public void SetFirstPattern(StringItem v)
    {
        m_firstPattern = v;
    }
    public StringItem GetSecondPattern()
    {
        return m_secondPattern;
    }
    public void SetSecondPattern(StringItem v)
    {
        m_secondPattern = v;
    }
    public override ValueKind2 BuildResult()
    {
        return ValueKind2.Regex;
    }
}
