/// <summary>
/// Maps a run node to a direction class. Nodes of kind 10754 become Separator and nodes of kind
/// 10782 become Neutral, and any other kind stays None. Kind 9217 counts only when the node is a
/// TextRun4: it is classified by the first character of DisplayText, which must be non-empty,
/// together with its faqn script, and a result of None becomes Other. A character gets LeftToRight,
/// RightToLeft or ArabicLetter from dhi.aryw; otherwise it is Neutral when dhi.aryy or
/// CharClassifier.apej accepts it, and None if neither does.
/// </summary>
internal sealed class ScriptClassifier
{
    internal static keh Classify(IRunCollection item)
    {
        keh result = keh.None;
        switch (item.NodeKind)
        {
            case 10754:
                result = keh.Separator;
                break;
            case 10782:
                result = keh.Neutral;
                break;
            case 9217:
                if (item is TextRun4 run)
                {
                    result = Classify(run);
                }

                break;
        }

        return result;
    }

    private static keh Classify(TextRun4 run)
    {
        keh kind = Classify(run.DisplayText[0], run.faqn());
        if (kind == keh.None)
        {
            kind = keh.Other;
        }

        return kind;
    }

    private static keh Classify(char c, int script)
    {
        switch (dhi.aryw(c, script))
        {
            case dhi.dhl.LeftToRight:
                return keh.LeftToRight;
            case dhi.dhl.RightToLeft:
                return keh.RightToLeft;
            case dhi.dhl.ArabicLetter:
                return keh.ArabicLetter;
        }

        if (dhi.aryy(c) || CharClassifier.apej(c))
        {
            return keh.Neutral;
        }

        return keh.None;
    }
}
