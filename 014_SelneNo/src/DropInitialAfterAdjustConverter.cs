/*
 * Converts between the eight DropInitialAfterAdjust members and their text form through
 * StringTable, with one key per member. TryParse checks the same keys as ToString, in the same
 * order.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class DropInitialAfterAdjustConverter : EnumConverterBase<DropInitialAfterAdjust>
{
    public DropInitialAfterAdjustConverter()
    {
    }
    /// <summary>
    /// An unlisted value, such as an integer cast to the enum, falls through to the
    /// ArgumentException.
    /// </summary>
    public override string ToString(DropInitialAfterAdjust value)
    {
        switch (value)
        {
            case DropInitialAfterAdjust.Central: return StringTable.GetString(1522926913);
            case DropInitialAfterAdjust.Middle: return StringTable.GetString(1522926903);
            case DropInitialAfterAdjust.AfterEdge: return StringTable.GetString(1522926906);
            case DropInitialAfterAdjust.TextAfterEdge: return StringTable.GetString(1522926869);
            case DropInitialAfterAdjust.Ideographic: return StringTable.GetString(1522926851);
            case DropInitialAfterAdjust.Alphabetic: return StringTable.GetString(1522927101);
            case DropInitialAfterAdjust.Hanging: return StringTable.GetString(1522927084);
            case DropInitialAfterAdjust.Mathematical: return StringTable.GetString(1522927058);

        }
        throw new ArgumentException(StringTable.GetString(1522930929));
    }

    public override bool TryParse(string value, out DropInitialAfterAdjust output)
    {
        // Input is lowered with the current culture before the ordinal == comparisons. A null
        // input fails here with NullReferenceException.
        string lowered = value.ToLower();
        if (lowered == StringTable.GetString(1522926913))
        {
            output = DropInitialAfterAdjust.Central;
            return true;
        }
        if (lowered == StringTable.GetString(1522926903))
        {
            output = DropInitialAfterAdjust.Middle;
            return true;
        }
        if (lowered == StringTable.GetString(1522926906))
        {
            output = DropInitialAfterAdjust.AfterEdge;
            return true;
        }
        if (lowered == StringTable.GetString(1522926869))
        {
            output = DropInitialAfterAdjust.TextAfterEdge;
            return true;
        }
        if (lowered == StringTable.GetString(1522926851))
        {
            output = DropInitialAfterAdjust.Ideographic;
            return true;
        }
        if (lowered == StringTable.GetString(1522927101))
        {
            output = DropInitialAfterAdjust.Alphabetic;
            return true;
        }
        if (lowered == StringTable.GetString(1522927084))
        {
            output = DropInitialAfterAdjust.Hanging;
            return true;
        }
        if (lowered == StringTable.GetString(1522927058))
        {
            output = DropInitialAfterAdjust.Mathematical;
            return true;
        }
        // No match throws, using the same message key as ToString's failure, so TryParse never
        // returns false.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
