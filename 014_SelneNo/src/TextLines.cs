/*
 * Keeps a list of lines alongside the inherited Text, which is the lines joined with no separator.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed class TextLines : ColorEntry
{
    private List<string> lines = new List<string>();

    public TextLines()
    {
    }

    public override string Name => StringDecoder.DecodeString(312957498);

    public void SetLines(List<string> value)
    {
        // The caller's list itself is kept and changed. The current Text is added to it, then Text
        // is rebuilt: with Text "c" and ["a","b"], the list becomes ["a","b","c"] and Text becomes
        // "abc".
        lines = value;
        lines.Add(Text);
        Text = string.Empty;
        lines.ForEach(AppendText);
    }

    public override List<string> CopyWithSuffix()
    {
        var copy = new List<string>(lines);
        // An empty list gives index -1, and the indexer then throws ArgumentOutOfRangeException.
        var lastIndex = copy.Count - 1;
        copy[lastIndex] = copy[lastIndex] + StringDecoder.DecodeString(312958071);
        return copy;
    }

    private void AppendText(string line)
    {
        Text += line;
    }
}
