/*
 * Encodes a list of name and kind pairs as text such as "a=1,b=3" and decodes it again. ParsePairs
 * splits on commas and then on '=', and AppendPair adds one pair to a node's text, putting a comma
 * first only when text is already there.
 */
using System;
using System.Text;
internal static class PairListCodec
{
    internal static ResourceReference[] ParsePairs(string value)
    {
        // An empty string yields no pairs, since splitting it would produce one empty pair with no
        // '=' part.
        if (value == string.Empty)
        {
            return new ResourceReference[0];
        }
        string[] pairs = value.Split(new char[]
        {
            ','
        });
        ResourceReference[] references = new ResourceReference[pairs.Length];
        for (int i = 0; i < pairs.Length; i++)
        {
            string[] parts = pairs[i].Split(new char[]
            {
                '='
            });
            // The kind is parsed as an int and cast: "Sheet1=2" becomes
            // ResourceReference("Sheet1", (CellValueKind)2).
            references[i] = new ResourceReference(parts[0], (CellValueKind)int.Parse(parts[1]));
        }
        return references;
    }
    internal static void AppendPair(IXmlNode node, string name, CellValueKind kind)
    {
        string text = node.Value();
        StringBuilder stringBuilder = new StringBuilder(text.Length + name.Length + 4);
        stringBuilder.Append(text);
        bool flag = text != string.Empty;
        if (flag)
        {
            stringBuilder.Append(',');
        }
        stringBuilder.Append(name);
        stringBuilder.Append('=');
        stringBuilder.Append((int)kind);
        node.SetText(stringBuilder.ToString());
    }
}
