/*
 * Splits text into nested lod children using separator matches, recursing into each enabled child.
 * A shared IntList of start positions prevents any start offset from producing more than one
 * child.
 */
using System.Text.RegularExpressions;

internal static class FieldScanner
{
    /// <summary>
    /// Built once from a string-table pattern and compiled.
    /// </summary>
    private static readonly Regex FieldPattern = new Regex(StringTable2.Lookup(-2076253806), RegexOptions.Compiled);
    /// <summary>
    /// Runs only for certain combinations of the parent's kinds. The regex for the parent's host
    /// separator is matched from offset parent.crbz() onward, and each child covers the text from
    /// the end of one match to the start of the next match, or to the end of text. For example,
    /// matches at 0 (length 5) and 20 give a child at 5 with length 15.
    /// </summary>
    private static void ScanFields(string text, lod parent, IntList positions)
    {
        if (parent.crca().crbw().IsThirdKind() || parent.crca().crbw().IsSecondKind() || parent.crca().crbw().IsFourthKind() || (parent.crca().crbw().IsFirstKind() && parent.crbw().IsSecondKind()))
        {
            MatchCollection matchCollection = CreateSeparatorRegex(parent.crbw().GetHost()).Matches(text, parent.crbz());
            for (int i = 0; i < matchCollection.Count; i++)
            {
                Match match = matchCollection[i];
                if (match.Success)
                {
                    // A match whose second group succeeded ends the scan for this parent, and
                    // later matches are ignored.
                    if (match.Groups[2].Success)
                    {
                        break;
                    }
                    int start = match.Index + match.Length;
                    int length = ((i < matchCollection.Count - 1) ? matchCollection[i + 1].Index : text.Length) - start;
                    RequestContext2 context = bps.amof(text, start, length, false);
                    int index = positions.dkxe(start);
                    // A negative dkxe result means this start is not recorded yet. Its complement
                    // is passed with start to dkxf, and only then is the child created and added,
                    // so revisited starts are skipped.
                    if (index < 0)
                    {
                        index = ~index;
                        positions.dkxf(index, start);
                        lod child = new lod(text, parent, context, start, length);
                        parent.crbx().Add(child);
                        if (context.GetIsEnabled() && (int)child.crbw().GetKind() != 0)
                        {
                            ScanFields(text, child, positions);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// A new Regex is built on each call from the string-table format, with the separator escaped
    /// so its characters match literally.
    /// </summary>
    private static Regex CreateSeparatorRegex(string separator)
    {
        return new Regex(string.Format(StringTable2.Lookup(-2076253726), Regex.Escape(separator)), RegexOptions.Multiline);
    }
}
