/// <summary>
/// Turns a numeric code into text by greedy decomposition over the source's entries, each pairing a
/// value with a text: entries are sorted by descending value, and each one's text is appended as
/// many times as its value fits, at most three times. Negative codes, zero without a zero-valued
/// entry, and any entry needed more than three times go to the source's fallback.
/// </summary>
internal sealed class SizedTextFormatter : FontSourceReader
    {
        public override string GetNameForCode(int code)
        {
            if (code < 0)
            {
                return GetSource().GetFallback().GetNameForCode(code);
            }
            // Sorts the source's own list in place on every call.
            GetSource().GetEntries().Sort(new System.Comparison<CachedObject.LengthText>(CompareDescending));
            if (code == 0)
            {
                // After the descending sort the last entry has the smallest value, so zero maps to
                // its text only when that value is 0.
                if (GetSource().GetEntries()[GetSource().GetEntries().Count - 1].GetValue() == 0)
                {
                    return GetSource().GetEntries()[GetSource().GetEntries().Count - 1].GetText();
                }
                return GetSource().GetFallback().GetNameForCode(code);
            }
            else
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                System.Collections.Generic.IEnumerator<CachedObject.LengthText> enumerator = GetSource().GetEntries().GetEnumerator();
                int i = code;
                while (i > 0)
                {
                    if (!enumerator.MoveNext())
                    {
                        break;
                    }
                    // Example with entries 10 X, 5 V and 1 I: code 13 gives X, then 3/5 is 0, then
                    // III, so XIII; code 14 leaves 4, and 4/1 is 4, over three, so it falls back.
                    // If the entries run out first, the text built so far is returned.
                    int num = i / enumerator.Current.GetValue();
                    if (num > 3)
                    {
                        return GetSource().GetFallback().GetNameForCode(code);
                    }
                    while (num > 0)
                    {
                        stringBuilder.Append(enumerator.Current.GetText());
                        i -= enumerator.Current.GetValue();
                        num--;
                    }
                }
                return stringBuilder.ToString();
            }
        }

        private static int CompareDescending(CachedObject.LengthText first, CachedObject.LengthText second)
        {
            return first.GetValue().CompareTo(second.GetValue()) * -1;
        }
    }
