/// <summary>
/// Sorts a layout entity into a khk category: kinds 10754 and 10782 map directly, kind 9217 is
/// judged by its text only when the entity is a TextRun4, and all other kinds stay ffwm.
/// </summary>
internal sealed class CharacterClassifier
{
    internal static khk ClassifyNode(LayoutEntity entity)
    {
        khk result = khk.ffwm;
        switch (entity.EntityKind)
        {
            case 10754:
                result = khk.ffwo;
                break;
            case 10782:
                result = khk.ffwn;
                break;
            case 9217:
                if (entity is TextRun4)
                {
                    result = CharacterClassifier.ClassifyRun((TextRun4)entity);
                }

                break;
        }

        return result;
    }

    private static khk ClassifyRun(TextRun4 run)
    {
        // Only the first character is examined, so Text must hold at least one character; an ffwm
        // from ClassifyChar becomes ffwp, so a run never yields ffwm.
        khk result = CharacterClassifier.ClassifyChar(run.Text[0], run.GetLevel());
        if (result == khk.ffwm)
        {
            result = khk.ffwp;
        }

        return result;
    }

    private static khk ClassifyChar(char c, int level)
    {
        switch (CharRules.aufm(c, level))
        {
            case CharRules.dhk.ck:
                return khk.ffws;
            case CharRules.dhk.dd:
                return khk.ffwt;
            case CharRules.dhk.de:
                return khk.ffwu;
            default:
                // Characters that aufm leaves outside its three handled kinds become ffwn if aufo
                // or IsMathOperator accepts them.
                if (!CharRules.aufo(c) && !CharClassifier.IsMathOperator(c))
                {
                    return khk.ffwm;
                }
                return khk.ffwn;
        }
    }
}
