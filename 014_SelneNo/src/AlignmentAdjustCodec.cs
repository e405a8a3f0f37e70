/*
 * Converts AlignmentAdjust values to and from text through StringTable ids. ToString and TryParse
 * pair each of the twelve listed members with the same id, so text written by ToString is read
 * back by TryParse whenever the table string equals its own lowercased form. An enum value outside
 * the twelve cases in ToString, and any text that matches no id in TryParse, ends in an
 * ArgumentException whose message is another table string.
 */
using System;

internal sealed class AlignmentAdjustCodec : EnumConverterBase<Aspose.Css.Model.Type.AlignmentAdjust>
{
    public override string ToString(Aspose.Css.Model.Type.AlignmentAdjust a)
    {
        // Each case returns the table string for its id, and the ids differ from case to case.
        switch (a)
        {
            case Aspose.Css.Model.Type.AlignmentAdjust.Auto:
                return StringTable.GetString(1522926965);
            case Aspose.Css.Model.Type.AlignmentAdjust.Baseline:
                return StringTable.GetString(1522928260);
            case Aspose.Css.Model.Type.AlignmentAdjust.BeforeEdge:
                return StringTable.GetString(1522926974);
            case Aspose.Css.Model.Type.AlignmentAdjust.TextBeforeEdge:
                return StringTable.GetString(1522926952);
            case Aspose.Css.Model.Type.AlignmentAdjust.Central:
                return StringTable.GetString(1522926913);
            case Aspose.Css.Model.Type.AlignmentAdjust.Middle:
                return StringTable.GetString(1522926903);
            case Aspose.Css.Model.Type.AlignmentAdjust.AfterEdge:
                return StringTable.GetString(1522926906);
            case Aspose.Css.Model.Type.AlignmentAdjust.TextAfterEdge:
                return StringTable.GetString(1522926869);
            case Aspose.Css.Model.Type.AlignmentAdjust.Ideographic:
                return StringTable.GetString(1522926851);
            case Aspose.Css.Model.Type.AlignmentAdjust.Alphabetic:
                return StringTable.GetString(1522927101);
            case Aspose.Css.Model.Type.AlignmentAdjust.Hanging:
                return StringTable.GetString(1522927084);
            case Aspose.Css.Model.Type.AlignmentAdjust.Mathematical:
                return StringTable.GetString(1522927058);
            default:
                // Reached by any value outside the twelve cases, such as an integer cast to the
                // enum that names none of them.
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string a, out Aspose.Css.Model.Type.AlignmentAdjust b)
    {
        // Lowering the input lets "Auto" and "AUTO" reach the same comparison, but the table
        // strings are compared as they are with ordinal ==, so they must be lowercase for such
        // input to match. A null input throws NullReferenceException here, before any comparison.
        string c = a.ToLower();

        // The checks run in the same order as the ToString cases and stop at the first equal
        // string, setting b and returning true.
        if (c == StringTable.GetString(1522926965))
        {
            b = Aspose.Css.Model.Type.AlignmentAdjust.Auto;
            return true;
        }

        if (c == StringTable.GetString(1522928260))
        {
            b = Aspose.Css.Model.Type.AlignmentAdjust.Baseline;
            return true;
        }

        if (c == StringTable.GetString(1522926974))
        {
            b = Aspose.Css.Model.Type.AlignmentAdjust.BeforeEdge;
            return true;
        }

        if (c == StringTable.GetString(1522926952))
        {
            b = Aspose.Css.Model.Type.AlignmentAdjust.TextBeforeEdge;
            return true;
        }

        if (c == StringTable.GetString(1522926913))
        {
            b = Aspose.Css.Model.Type.AlignmentAdjust.Central;
            return true;
        }

        if (c == StringTable.GetString(1522926903))
        {
            b = Aspose.Css.Model.Type.AlignmentAdjust.Middle;
            return true;
        }

        if (c == StringTable.GetString(1522926906))
        {
            b = Aspose.Css.Model.Type.AlignmentAdjust.AfterEdge;
            return true;
        }

        if (c == StringTable.GetString(1522926869))
        {
            b = Aspose.Css.Model.Type.AlignmentAdjust.TextAfterEdge;
            return true;
        }

        if (c == StringTable.GetString(1522926851))
        {
            b = Aspose.Css.Model.Type.AlignmentAdjust.Ideographic;
            return true;
        }

        if (c == StringTable.GetString(1522927101))
        {
            b = Aspose.Css.Model.Type.AlignmentAdjust.Alphabetic;
            return true;
        }

        if (c == StringTable.GetString(1522927084))
        {
            b = Aspose.Css.Model.Type.AlignmentAdjust.Hanging;
            return true;
        }

        if (c == StringTable.GetString(1522927058))
        {
            b = Aspose.Css.Model.Type.AlignmentAdjust.Mathematical;
            return true;
        }

        // No id matched, so the method leaves by throwing; every return in this method returns
        // true.
        throw new System.ArgumentException(StringTable.GetString(1522928160));
    }
}
