/*
 * Maps an integer locale id to default page margins, tab stop, indent and paper size. GetMargins
 * tries explicit ids first, then the id's low byte, then a shared default. GetDefaultIndent reuses
 * GetDefaultTabStop. GetPaperSize picks a PaperSize kind and passes it to yCB.a for a Size. Every
 * method is static and keeps no state, so calls may come in any order.
 */
using System.Drawing;
using ZenbeMex;
internal static class LocaleDefaults
{
    /// <summary>
    /// Immutable margin set; the constructor takes left, right, top, bottom in that order, so new
    /// PageMargins(1701, 850, 1134, 1134) gives Left 1701 and Right 850.
    /// </summary>
    internal sealed class PageMargins
    {
        private readonly int left;
        private readonly int right;
        private readonly int top;
        private readonly int bottom;
        internal PageMargins(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }
        internal int Left() { return this.left; }
        internal int Right() { return this.right; }
        internal int Top() { return this.top; }
        internal int Bottom() { return this.bottom; }
    }
    internal static PageMargins GetMargins(int localeId)
    {
        // Listed ids return at once, one margin set per group; some sets have unequal sides, as
        // 1041 gets 1985 on top and 1701 elsewhere.
        switch (localeId)
        {
            case 1033:
            case 2057:
            case 3081:
            case 4105:
            case 5129:
                return new PageMargins(1440, 1440, 1440, 1440);
            case 1032:
            case 1037:
            case 2052:
                return new PageMargins(1800, 1800, 1440, 1440);
            case 1041:
                return new PageMargins(1701, 1701, 1985, 1701);
            case 1026:
            case 1029:
            case 1036:
            case 1043:
            case 1044:
            case 1045:
            case 1050:
            case 1053:
            case 1055:
            case 2060:
            case 2067:
            case 4108:
                return new PageMargins(1417, 1417, 1417, 1417);
            case 1031:
            case 2055:
            case 3079:
            case 4103:
            case 5127:
                return new PageMargins(1417, 1417, 1417, 1134);
            case 1046:
            case 2058:
            case 2070:
            case 3082:
            case 11274:
            case 13322:
                return new PageMargins(1701, 1701, 1417, 1417);
            case 1030:
                return new PageMargins(1134, 1134, 1701, 1701);
            case 1049:
            case 1092:
                return new PageMargins(1701, 850, 1134, 1134);
            case 1040:
            case 2064:
                return new PageMargins(1134, 1134, 1417, 1134);
            case 1058:
                return new PageMargins(1417, 850, 850, 850);
            case 1063:
                return new PageMargins(1701, 567, 1701, 1134);
        }
        // Masking with 0xff keeps the low 8 bits, so an unlisted id shares a group's margins by
        // low byte; 6153 is 0x1809, masks to 9 and gets 1440 on all sides.
        if ((localeId & 0xff) == 9)
        {
            return new PageMargins(1440, 1440, 1440, 1440);
        }
        if ((localeId & 0xff) == 7)
        {
            return new PageMargins(1417, 1417, 1417, 1134);
        }
        if ((localeId & 0xff) == 10)
        {
            return new PageMargins(1701, 1701, 1417, 1417);
        }
        // Ids matching no case and no low byte of 9, 7 or 10 end here, zero included.
        return new PageMargins(1417, 1417, 1417, 1417);
    }
    internal static int GetDefaultTabStop(int localeId)
    {
        // Only 1033 gets 720; every other id, unknown ones too, gets 708.
        if (localeId != 1033)
        {
            return 708;
        }
        return 720;
    }
    /// <summary>
    /// Indent always equals the tab stop for the same id.
    /// </summary>
    internal static int GetDefaultIndent(int localeId) { return GetDefaultTabStop(localeId); }
    internal static Size GetPaperSize(int localeId) { return yCB.a(GetPaperSizeKind(localeId)); }
    private static PaperSize GetPaperSizeKind(int localeId)
    {
        // Only these four ids get A4; every other id falls through to Letter.
        switch (localeId)
        {
            case 1031:
            case 1041:
            case 1049:
            case 5129:
                return PaperSize.A4;
            default:
                return PaperSize.Letter;
        }
    }
}
