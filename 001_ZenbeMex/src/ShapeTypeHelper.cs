/*
 * Maps integer codes to display names and reports whether a code is one of the named ones. NameOf
 * and IsKnown list the same 41 codes: 0–25, 27, 28, 35, 41–45, 47–51, 54 and 65281. Any other code
 * gets the default name from NameOf and false from IsKnown. Describe builds on NameOf to give a
 * name together with its number. A code added to one switch must also be added to the other, or
 * the two will disagree.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Tables;
using ZenbeMex.Shaping;
using ZenbeMex.Lists;
using ZenbeMex.Layout;
using ZenbeMex.Math;

internal abstract class ShapeTypeHelper
{
    /// <summary>
    /// Each listed code returns its own looked-up string. Gaps such as 26, 29–34, 36–40, 46, 52,
    /// 53, values above 54 other than 65281, and negatives all reach the default case.
    /// </summary>
    public static string NameOf(int r)
    {
        switch (r)
        {
            case 0: return StringTable2.Lookup(-2077824338);
            case 1: return StringTable2.Lookup(-2077824292);
            case 2: return StringTable2.Lookup(-2077824262);
            case 3: return StringTable2.Lookup(-2077824283);
            case 4: return StringTable2.Lookup(-2077823729);
            case 5: return StringTable2.Lookup(-2077823694);
            case 6: return StringTable2.Lookup(-2077823707);
            case 7: return StringTable2.Lookup(-2077823670);
            case 8: return StringTable2.Lookup(-2077823617);
            case 9: return StringTable2.Lookup(-2077823636);
            case 10: return StringTable2.Lookup(-2077823588);
            case 11: return StringTable2.Lookup(-2077823611);
            case 12: return StringTable2.Lookup(-2077823570);
            case 13: return StringTable2.Lookup(-2077823580);
            case 14: return StringTable2.Lookup(-2077823551);
            case 15: return StringTable2.Lookup(-2077822532);
            case 16: return StringTable2.Lookup(-2077823502);

            case 17: return StringTable2.Lookup(-2077823987);
            case 18: return StringTable2.Lookup(-2077823947);
            case 19: return StringTable2.Lookup(-2077823926);
            case 20: return StringTable2.Lookup(-2077823884);
            case 21: return StringTable2.Lookup(-2076936594);
            case 22: return StringTable2.Lookup(-2077823850);
            case 23: return StringTable2.Lookup(-2077823809);
            case 24: return StringTable2.Lookup(-2077823782);
            case 25: return StringTable2.Lookup(-2077823794);
            case 27: return StringTable2.Lookup(-2077823748);

            case 28: return StringTable2.Lookup(-2077823207);
            case 35: return StringTable2.Lookup(-2077823231);
            case 41: return StringTable2.Lookup(-2077823180);
            case 42: return StringTable2.Lookup(-2077823137);
            case 43: return StringTable2.Lookup(-2077823154);
            case 44: return StringTable2.Lookup(-2077823115);
            case 45: return StringTable2.Lookup(-2077823136);
            case 47: return StringTable2.Lookup(-2077823101);

            case 48: return StringTable2.Lookup(-2077823059);
            case 49: return StringTable2.Lookup(-2077823021);
            case 50: return StringTable2.Lookup(-2077822983);
            case 51: return StringTable2.Lookup(-2077823463);
            case 54: return StringTable2.Lookup(-2077823479);

            case 65281: return StringTable2.Lookup(-2077823427);

            // Shared by every code IsKnown rejects, so NameOf(26) and NameOf(52) give the same
            // string.
            default: return StringTable2.Lookup(-2076496570);
        }
    }

    /// <summary>
    /// Joins the name, a looked-up string, the raw number and a closing looked-up string. For an
    /// unknown code such as 26, the name is the default one, but the number still tells apart codes
    /// that share it.
    /// </summary>
    public static string Describe(int r)
    {
        return NameOf(r) + StringTable2.Lookup(-2076844192) + r + StringTable2.Lookup(-2076844136);
    }

    /// <summary>
    /// True only for the codes that have their own case in NameOf. Every listed case returns true
    /// and nothing else is checked.
    /// </summary>
    public static bool IsKnown(int r)
    {
        switch (r)
        {
            case 0: return true;
            case 1: return true;
            case 2: return true;
            case 3: return true;
            case 4: return true;
            case 5: return true;
            case 6: return true;
            case 7: return true;
            case 8: return true;
            case 9: return true;
            case 10: return true;
            case 11: return true;
            case 12: return true;
            case 13: return true;
            case 14: return true;
            case 15: return true;
            case 16: return true;

            case 17: return true;
            case 18: return true;
            case 19: return true;
            case 20: return true;
            case 21: return true;
            case 22: return true;
            case 23: return true;
            case 24: return true;
            case 25: return true;
            case 27: return true;

            case 28: return true;
            case 35: return true;
            case 41: return true;
            case 42: return true;
            case 43: return true;
            case 44: return true;
            case 45: return true;
            case 47: return true;
            case 48: return true;
            case 49: return true;
            case 50: return true;
            case 51: return true;
            case 54: return true;

            case 65281: return true;
        }
        // Reached for every code without a case, for example 26, 46 or 65280.
        return false;
    }
}
