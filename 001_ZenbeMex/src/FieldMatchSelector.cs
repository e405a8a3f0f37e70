/*
 * Picks, from the candidates passed one at a time to Value(candidate), the topmost text line or
 * block whose direction and text exactly match the target. Value() then returns that winner, or
 * null when another match shares its top. Non-text kinds and mismatches are ignored.
 */
using System;
using ZenbeMex.Fonts;

internal sealed class FieldMatchSelector : IValueHolder3
{
    private readonly string text;
    private readonly bool isRtl;

    private Candidate3 bestCandidate;
    private int duplicateCount;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="value">The text to search.</param>
    /// /// <param name="isRtl">Whether the text is right-to-left.</param>
    internal FieldMatchSelector(string value, bool isRtl)
    {
        text = value;
        this.isRtl = isRtl;
    }

    public void Value(Candidate3 candidateLine)
    {
        if (!IsMatch(candidateLine))
            return;

        if (bestCandidate == null)
        {
            bestCandidate = candidateLine;
            duplicateCount = 0;
            return;
        }
        else
        {
            // A smaller top wins. For example, if the best match has top 50 and a new match has
            // top 50, the duplicate count rises. A later match at top 30 replaces the best and
            // clears the count, while a match at top 70 is dropped.
            int temp = bestCandidate.GetTop() - candidateLine.GetTop();

            if (temp == 0)
            {
                duplicateCount++;
                return;
            }
            else if (temp > 0) // This is a higher line
            {
                bestCandidate = candidateLine;
                duplicateCount = 0;
                return;
            }
        }
    }

    private bool IsMatch(Candidate3 candidate)
    {
        MemberKind2 kind = candidate.GetKind();

        if (kind != MemberKind2.TextLine && kind != MemberKind2.TextBlock)
            return false;

        // The comparison is ordinal, so case and every character must match exactly.
        return candidate.IsRtl() == isRtl && string.Equals(candidate.GetText(), text, StringComparison.Ordinal);
    }

    /// <summary>
    /// Returns null when nothing matched or when the topmost match was not unique.
    /// </summary>
    public Candidate3 Value()
    {
        if (duplicateCount != 0)
            return null;

        return bestCandidate;
    }
}
