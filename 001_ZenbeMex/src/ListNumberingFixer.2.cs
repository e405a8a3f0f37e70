/*
 * Gathers the paragraphs from every locator and, for isolated bullets in a Roman style, tries the
 * matching letter style instead, keeping it only when it lines up with a neighboring bullet. A
 * bullet counts as isolated when, in neither direction, the nearest related bullet carries the
 * value one step away. The check is rerun after switching, so it compares the converted value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeMex;

internal sealed class ListNumberingFixer : IRangeAppender
{
    private List<Paragraph2> paragraphs;

    public void AppendRange(IEnumerable<RunPropertyLocator> locators)
    {
        paragraphs = locators.SelectMany(locator => locator.dnft()).ToList();
        FixRomanNumbering();
    }

    /// <summary>
    /// Only values listed here are converted, and LetterIndexToRomanValue holds exactly the inverse
    /// pairs, so converting and then reverting restores the original dfdp() value.
    /// </summary>
    private static readonly Dictionary<int, int> RomanValueToLetterIndex = 
        new Dictionary<int, int>
        {
            { 1, 9 },
            { 5, 22 },
            { 10, 24 },
            { 50, 12 },
            { 100, 3 },
            { 500, 4 },
            { 1000, 13 }
        };

    private static readonly Dictionary<int, int> LetterIndexToRomanValue = 
        new Dictionary<int, int>
        {
            { 9, 1 },
            { 22, 5 },
            { 24, 10 },
            { 12, 50 },
            { 3, 100 },
            { 4, 500 },
            { 13, 1000 }
        };

    private static bool IsRoman(NumberStyle style)
    {
        return
            style == NumberStyle.LowercaseRoman ||
            style == NumberStyle.UppercaseRoman;
    }

    /// <summary>
    /// Keeps the case: UppercaseRoman becomes UppercaseLetter, anything else the lowercase letter
    /// style. The caller's ContainsKey check keeps the lookup from throwing.
    /// </summary>
    private static void ConvertRomanToLetter(BulletInfo bullet)
    {
        bool upper = bullet.GetNumberStyle() == NumberStyle.UppercaseRoman;

        bullet.SetNumberStyle(upper ? NumberStyle.UppercaseLetter : NumberStyle.LowercaseLetter);
        bullet.dfdn(RomanValueToLetterIndex[bullet.dfdp()]);
    }

    private static void ConvertLetterToRoman(BulletInfo bullet)
    {
        bool upper = bullet.GetNumberStyle() == NumberStyle.UppercaseLetter;

        bullet.SetNumberStyle(upper ? NumberStyle.UppercaseRoman : NumberStyle.LowercaseRoman);
        bullet.dfdn(LetterIndexToRomanValue[bullet.dfdp()]);
    }

    private void FixRomanNumbering()
    {
        for (int index = 0; index < paragraphs.Count; index++)
        {
            BulletInfo bullet = paragraphs[index].FirstSection().cusn() as BulletInfo;

            if (bullet != null
                && IsRoman(bullet.GetNumberStyle())
                && RomanValueToLetterIndex.ContainsKey(bullet.dfdp())
                && !HasNeighborInSequence(bullet, index))
            {
                ConvertRomanToLetter(bullet);

                // Reverts when the letter value has no neighbor either; e.g. 5 becomes 22, and if
                // no related bullet holds 21 before it or 23 after it, the bullet goes back to
                // Roman 5.
                if (!HasNeighborInSequence(bullet, index))
                    ConvertLetterToRoman(bullet);
            }
        }
    }

    private bool HasNeighborInSequence(BulletInfo bullet, int index)
    {
        return
            HasNeighborInSequence(bullet, index, false) ||
            HasNeighborInSequence(bullet, index, true);
    }

    /// <summary>
    /// Walks outward from index, skipping paragraphs without a BulletInfo and bullets for which
    /// ParagraphHelper.bhgr is false. The first related bullet decides, matching only if its value
    /// equals this bullet's current value plus step. Running off either end yields false.
    /// </summary>
    private bool HasNeighborInSequence(BulletInfo bullet, int index, bool forward)
    {
        int step = forward ? 1 : -1;
        int expectedValue =
            bullet.dfdp() + step;

        int current = index + step;
        while (current > -1 && current < paragraphs.Count)
        {
            BulletInfo neighbor = paragraphs[current].FirstSection().cusn() as BulletInfo;

            if (neighbor != null
                && ParagraphHelper.bhgr(neighbor, bullet))
            {
                return neighbor.dfdp() == expectedValue;
            }

            current += step;
        }

        return false;
    }
}
