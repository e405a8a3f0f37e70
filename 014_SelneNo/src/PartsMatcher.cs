/*
 * Keeps a list of text parts, filled by subclasses, and exposes them joined with a fixed separator
 * and as prefixes to test strings against.
 */
using System.Collections.Generic;
using System.Text;

internal class PartsMatcher : ImageOperationBase
{
    protected List<string> parts = new List<string>();
    protected string joinedText;

    protected virtual string JoinParts()
    {
        // Built once and cached: later changes to parts are not reflected until joinedText is set
        // back to null. Parts a, b, c become a, separator, b, separator, c, with no trailing
        // separator.
        if (this.joinedText == null)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < this.parts.Count; i++)
            {
                sb.Append(this.parts[i]);
                if (i != (this.parts.Count - 1))
                {
                    sb.Append(StringDecoder.DecodeString(312690111));
                }
            }
            this.joinedText = sb.ToString();
        }

        return this.joinedText;
    }

    public override void Accept(DocumentBase document)
    {
        this.ProcessNamed(document, document.GetDescription());
    }

    protected void ProcessNamed(DocumentBase document, string name)
    {
    }

    protected virtual bool MatchesAnyPrefix(string text)
    {
        // Null or empty text never matches, even when parts contains an empty string.
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }

        foreach (string current in this.parts)
        {
            if (text.StartsWith(current))
            {
                return true;
            }
        }

        return false;
    }
}
