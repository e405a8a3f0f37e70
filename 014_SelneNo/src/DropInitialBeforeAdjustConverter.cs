/*
 * Converts between the six DropInitialBeforeAdjust values and their text, with both directions
 * using the same StringTable ids, so each value round-trips through its string. ToString throws
 * ArgumentException for any other value.
 */
using System;

internal sealed class DropInitialBeforeAdjustConverter : EnumConverterBase<Aspose.Css.Model.Type.DropInitialBeforeAdjust>
{
    public DropInitialBeforeAdjustConverter()
        : base()
    {
    }

    public override string ToString(Aspose.Css.Model.Type.DropInitialBeforeAdjust a)
    {
        switch (a)
        {
            case Aspose.Css.Model.Type.DropInitialBeforeAdjust.BeforeEdge:
                return StringTable.GetString(1522926974);
            case Aspose.Css.Model.Type.DropInitialBeforeAdjust.TextBeforeEdge:
                return StringTable.GetString(1522926952);
            case Aspose.Css.Model.Type.DropInitialBeforeAdjust.Central:
                return StringTable.GetString(1522926913);
            case Aspose.Css.Model.Type.DropInitialBeforeAdjust.Middle:
                return StringTable.GetString(1522926903);
            case Aspose.Css.Model.Type.DropInitialBeforeAdjust.Hanging:
                return StringTable.GetString(1522927084);
            case Aspose.Css.Model.Type.DropInitialBeforeAdjust.Mathematical:
                return StringTable.GetString(1522927058);
            default:
                 throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    /// <summary>
    /// Compares the lowercased input with each stored string in turn, and a match sets b and
    /// returns true. No input makes it return false, because unmatched text throws
    /// ArgumentException, and a null string throws NullReferenceException from ToLower.
    /// </summary>
    public override bool TryParse(string a, out Aspose.Css.Model.Type.DropInitialBeforeAdjust b)
    {
        // Matching relies on the stored strings being lowercase, since only the input is
        // lowercased.
        var c = a.ToLower();

        if (c == StringTable.GetString(1522926974))
        { b = Aspose.Css.Model.Type.DropInitialBeforeAdjust.BeforeEdge; return true; }
         
        if (c == StringTable.GetString(1522926952))
        { b = Aspose.Css.Model.Type.DropInitialBeforeAdjust.TextBeforeEdge; return true; }
         
        if (c == StringTable.GetString(1522926913))
        { b = Aspose.Css.Model.Type.DropInitialBeforeAdjust.Central; return true; }
         
        if (c == StringTable.GetString(1522926903))
        { b = Aspose.Css.Model.Type.DropInitialBeforeAdjust.Middle; return true; }
         
        if (c == StringTable.GetString(1522927084))
        { b = Aspose.Css.Model.Type.DropInitialBeforeAdjust.Hanging; return true; }
         
        if (c == StringTable.GetString(1522927058))
        { b = Aspose.Css.Model.Type.DropInitialBeforeAdjust.Mathematical; return true; }
         
        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }
}
