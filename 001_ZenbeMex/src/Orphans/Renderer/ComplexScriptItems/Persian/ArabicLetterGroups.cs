/*
 * Sorts Arabic-script code points and UTF-16 chars into letter groups using fixed membership
 * tests. Every method is a stateless predicate, so they can be called in any order. Groups can
 * overlap: 1728 is both Teh Marbuta and Heh, and 1578 and 1657 are both Teh and Beh. The int
 * methods take code points, while the char methods take single UTF-16 units within the
 * U+0600–U+06FF block.
 */
namespace Orphans.Renderer.ComplexScriptItems.Persian;
internal static class ArabicLetterGroups
{
    internal static bool IsSeenGroup(int codePoint)
    {
        // The Seen group is 1587–1590 (U+0633–U+0636), 1690–1694 (U+069A–U+069E), 1786 (U+06FA)
        // and 1787 (U+06FB). A value that fails all three tests falls through to the innermost
        // return false.
        if (codePoint < 1587 || codePoint > 1590)
        {
            if (codePoint < 1690 || codePoint > 1694)
            {
                if (codePoint != 1786)
                {
                    return codePoint == 1787;
                }
            }
        }

        return true;
    }

    internal static bool IsNoonGroup(int codePoint)
    {
        // The negated upper bound makes 1721–1725 (U+06B9–U+06BD) an inclusive range; 1606 is
        // U+0646.
        return codePoint == 1606 || (codePoint >= 1721 && !(codePoint > 1725));
    }

    internal static bool IsMeem(int codePoint)
    {
        return codePoint == 1605;
    }

    internal static bool IsTehMarbutaGroup(int codePoint)
    {
        // 1728 (U+06C0) also passes IsHehGroup, so a caller that checks both groups gets true from
        // each.
        return codePoint == 1577 || codePoint == 1728;
    }

    internal static bool IsDalGroup(int codePoint)
    {
        return codePoint == 1583 || codePoint == 1584 || codePoint == 1672 || codePoint == 1673 || codePoint == 1680;
    }

    internal static bool IsHahGroup(int codePoint)
    {
        // This accepts the inclusive ranges 1581–1582 (U+062D–U+062E) and 1665–1671
        // (U+0681–U+0687), plus 1727 (U+06BF).
        if (1581 > codePoint || codePoint > 1582)
        {
            if (1665 > codePoint || codePoint > 1671)
            {
                return codePoint == 1727;
            }
        }

        return true;
    }

    internal static bool IsHehGroup(int codePoint)
    {
        // The members are 1607 (U+0647) plus 1726, 1728, 1729 and 1730 (U+06BE, U+06C0–U+06C2).
        // 1727 is left out here and belongs to IsHahGroup instead.
        switch (codePoint)
        {
            case 1607:
                return true;
            default:
                switch (codePoint)
                {
                    case 1726:
                        return true;
                    case 1728:
                        return true;
                    default:
                        if (codePoint != 1729)
                        {
                            return codePoint == 1730;
                        }

                        return true;
                }
        }
    }

    internal static bool IsTehGroup(int codePoint)
    {
        // 1578 and 1657 (U+062A, U+0679) also pass IsBehGroup; the other members are 1660 and 1661
        // (U+067C, U+067D).
        if (codePoint == 1578 || codePoint == 1657 || codePoint == 1660)
        {
            return true;
        }

        return codePoint == 1661;
    }

    internal static bool IsBehGroup(int codePoint)
    {
        switch (codePoint)
        {
            case 1576:
            case 1578:
                return true;
            default:
                switch (codePoint)
                {
                    case 1579:
                    case 1657:
                        return true;
                    default:
                        return codePoint == 1664;
                }
        }
    }

    internal static bool IsRehGroup(int codePoint)
    {
        // This accepts 1585 (U+0631) or the inclusive range 1681–1689 (U+0691–U+0699). Zain (1586)
        // is excluded, and IsRehOrZain adds it back.
        return codePoint == 1585 || (codePoint >= 1681 && !(codePoint > 1689));
    }

    internal static bool IsZain(int codePoint)
    {
        return codePoint == 1586;
    }

    internal static bool IsRehOrZain(int codePoint)
    {
        if (!IsZain(codePoint))
        {
            return IsRehGroup(codePoint);
        }

        return true;
    }

    internal static bool IsYehGroup(int codePoint)
    {
        // The members are U+0626, U+0649, U+064A, U+0678, U+06CC, U+06CE, U+06D0 and U+06D1.
        switch (codePoint)
        {
            case 1574:
            case 1609:
                return true;
            default:
                switch (codePoint)
                {
                    case 1610:
                    case 1656:
                    case 1740:
                    case 1742:
                    case 1744:
                        return true;
                    default:
                        return codePoint == 1745;
                }
        }
    }

    internal static bool IsWawGroup(int codePoint)
    {
        // The members are U+0624, U+0648, U+0676, U+0677, the inclusive range 1732–1739
        // (U+06C4–U+06CB) and 1743 (U+06CF).
        switch (codePoint)
        {
            case 1572:
            case 1608:
            case 1654:
                return true;
            default:
                if (codePoint != 1655)
                {
                    if (codePoint >= 1732 && codePoint <= 1739)
                    {
                        return true;
                    }

                    return codePoint == 1743;
                }

                return true;
        }
    }

    internal static bool IsAinGroup(int codePoint)
    {
        if (codePoint == 1593 || codePoint == 1594 || codePoint == 1696 || codePoint == 1788)
        {
            return true;
        }

        return false;
    }

    internal static bool IsQafGroup(int codePoint)
    {
        if (codePoint == 1602 || codePoint == 1703)
        {
            return true;
        }

        return codePoint == 1704;
    }

    internal static bool IsFehGroup(int codePoint)
    {
        // This accepts 1601 (U+0641) or the inclusive range 1697–1702 (U+06A1–U+06A6).
        return codePoint == 1601 || (codePoint >= 1697 && !(codePoint > 1702));
    }

    /// <summary>
    /// A char is a single UTF-16 unit, so this and the methods below cannot match anything above
    /// U+FFFF; the test spans the whole U+0600–U+06FF block.
    /// </summary>
    internal static bool IsArabicBlock(char ch)
    {
        return ch >= '\u0600' && ch <= '\u06ff';
    }

    /// <summary>
    /// Order matters: only a Lam-group char followed by an Alef-group char matches, and the
    /// reversed pair returns false.
    /// </summary>
    internal static bool IsLamAlef(char first, char second)
    {
        if (IsLamGroup(first))
        {
            return IsAlefGroup(second);
        }

        return false;
    }

    internal static bool IsLamGroup(char ch)
    {
        return ch == 'ل' || (ch >= '\u06B5' && ch <= '\u06B8');
    }

    internal static bool IsAlefGroup(char ch)
    {
        switch (ch)
        {
            case 'ا':
            case '\u0622':
            case 'ٱ':
            case '\u0623':
            case '\u0625':
            case 'ٲ':
            case 'ٳ':
            case 'ٵ':
                return true;
            default:
                return false;
        }
    }

    internal static bool IsKafGroup(char ch)
    {
        return ch == '\u0643' || (ch >= '\u06AC' && ch <= '\u06AE');
    }

    /// <summary>
    /// 'ک' and 'ګ' are accepted here even though neither falls in IsKafGroup's U+06AC–U+06AE range;
    /// the inclusive range U+06AF–U+06B4 is also accepted.
    /// </summary>
    internal static bool IsGafGroup(char ch)
    {
        if (ch != 'ک' && ch != 'ګ')
        {
            if (ch >= '\u06AF')
            {
                return ch <= '\u06B4';
            }

            return false;
        }

        return true;
    }
}
