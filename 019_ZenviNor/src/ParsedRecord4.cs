/*
 * Parses one text record at construction. The raw input is kept as the source. The code, the name
 * and the item list are then read from the text that StripBracketedSection returns, through the
 * number before the equals sign, a trimmed segment, and a split into top-level items.
 */
using System.Collections.Generic;

internal sealed class ParsedRecord4
{
    private int code;
    private string name;
    private string source;
    private List<NamedNode4> items;

    public ParsedRecord4(string a)
    {
        // The source keeps the unmodified input, including the bracketed part that the other
        // fields never see.
        this.SetSource(a);
        string text = TextSectionParser.StripBracketedSection(a);
        this.SetCode(TextSectionParser.ParseNumberBeforeEquals(text));
        this.SetName(TextSectionParser.ExtractTrimmedSegment(text));
        this.SetItems(TextSectionParser.SplitTopLevelItems(text));
    }

    public int GetCode() => this.code;
    public void SetCode(int a) => this.code = a;
    public string GetName() => this.name;
    public void SetName(string a) => this.name = a;
    public string GetSource() => this.source;
    public void SetSource(string a) => this.source = a;
    public List<NamedNode4> GetItems() => this.items;
    public void SetItems(List<NamedNode4> a) => this.items = a;
}
