/*
 * Builds text for a number by greedily repeating the decoder's code/text pairs from the largest
 * code down. It falls back to the decoder's node for negative values, for zero without a zero-code
 * pair, and for any pair that would be needed more than three times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal sealed class SortedTextFormatter : LabelAlphabetBase
{
    public override string BuildText(int value)
    {
        if (value < 0)
        {
            return base.GetDecoder().FindNode().BuildText(value);
        }
        // Sorts the decoder's own list in place with the largest code first, so later readers of
        // GetPairs see this order too.
        base.GetDecoder().GetPairs().Sort(ComparePairs);
        if (value == 0)
        {
            // After the descending sort the last pair has the smallest code, so a zero code can
            // only be there.
            if (base.GetDecoder().GetPairs()[base.GetDecoder().GetPairs().Count - 1].GetCode() == 0)
            {
                return base.GetDecoder().GetPairs()[base.GetDecoder().GetPairs().Count - 1].GetText();
            }
            return base.GetDecoder().FindNode().BuildText(value);
        }
        StringBuilder text = new StringBuilder();
        IEnumerator<EscapedTextDecoder.CodePair> enumerator = base.GetDecoder().GetPairs().GetEnumerator();
        int remaining = value;
        while (remaining > 0 && enumerator.MoveNext())
        {
            // With pairs 5 to "V" and 1 to "I", 8 yields "VIII", but 4 would need four "I"s and
            // falls back.
            int repeat = remaining / enumerator.Current.GetCode();
            if (repeat > 3)
            {
                return base.GetDecoder().FindNode().BuildText(value);
            }
            while (repeat > 0)
            {
                text.Append(enumerator.Current.GetText());
                remaining -= enumerator.Current.GetCode();
                repeat--;
            }
        }
        return text.ToString();
    }
    private static int ComparePairs(EscapedTextDecoder.CodePair first, EscapedTextDecoder.CodePair second)
    {
        return first.GetCode().CompareTo(second.GetCode()) * -1;
    }
}
