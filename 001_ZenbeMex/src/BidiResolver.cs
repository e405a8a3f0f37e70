/*
 * Reorders an array of strings from logical order to visual order with the Unicode bidirectional
 * rules W1–W7, N1–N2, I1–I2, L1 and L2. Resolve builds one instance, which flattens all paragraphs
 * into a single BidiChar array, giving each char its class, starting level and paragraph index.
 * Reorder then runs the phases over that array in a fixed order, each reading the classes or
 * levels the previous phase left, and BuildRuns produces the returned FieldRun2 array. mBaseLevel
 * and mBaseDirection come from the right-to-left flag and stand in for the missing neighbour at
 * both ends of the text. ContainsRtl is a separate static check that needs no instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Implements the bidirectional algorithm (see Unicode Standard Annex #9).
/// </summary>
internal sealed partial class BidiResolver
{
    /// <summary>
    /// 1 for a right-to-left base, else 0. It is the starting level of most chars, and L1 resets
    /// separators and trailing whitespace back to it.
    /// </summary>
    private readonly int mBaseLevel;
    /// <summary>
    /// Direction matching mBaseLevel. W1, W5, W7 and N1 use it as the neighbouring type before the
    /// first char and after the last.
    /// </summary>
    private readonly BidiClass mBaseDirection;
    private readonly bool mRightToLeft;
    /// <summary>
    /// All paragraphs concatenated in logical order. Phases rewrite each char's class and level in
    /// place, and ReorderRuns rearranges the array into visual order, so AdjustNumberLevels sees
    /// visual order.
    /// </summary>
    private BidiChar[] mChars;
    /// <summary>
    /// Set while building the array so that W1 can skip its pass when no char is a non-spacing
    /// mark.
    /// </summary>
    private bool mHasNonSpacingMarks;

    /// <summary>
    /// No public constructor.
    /// </summary>
    private BidiResolver(string[] paragraphs, bool rightToLeft)
    {
        mRightToLeft = rightToLeft;
        mBaseLevel = rightToLeft ? 1 : 0;
        mBaseDirection = GetDirectionForLevel(mBaseLevel);
        // Must follow the level assignments above, because CreateChar reads mBaseLevel for every
        // char.
        Initialize(paragraphs);
    }

    /// <summary>
    /// Reorders strings from logical order to visual order.
    /// </summary>
    /// <param name="paragraphs">Strings to reorder.</param>
    /// <param name="rightToLeft">true when the base direction is right-to-left.</param>
    internal static FieldRun2[] Resolve(string[] paragraphs, bool rightToLeft)
    {
        // The constructor has already built the array; Reorder must finish before BuildRuns reads
        // the levels and order.
        BidiResolver resolver = new BidiResolver(paragraphs, rightToLeft);
        resolver.Reorder();
        return resolver.BuildRuns();
    }

    /// <summary>
    /// Determines whether the first strong character of a text is right-to-left.
    /// </summary>
    /// <param name="text">The text to test.</param>
    /// <returns><c>true</c> when the first strong character before a paragraph separator is RTL.</returns>
    internal static bool ContainsRtl(IEnumerable<char> text)
    {
        // Weak and neutral chars are skipped until the first L, R or AL decides. Empty text, or
        // text with no strong char, gives false. Example: "12 abc" skips the digits and space,
        // meets 'a' (L) and returns false.
        foreach (char ch in text)
        {
            BidiClass type = BidiClassifier.GetBidiClass(ch);
            if (type == BidiClass.RightToLeft || type == BidiClass.ArabicLetter)
                return true;
            if (type == BidiClass.LeftToRight)
                return false;
        }
        return false;
    }

    /// <summary>
    /// Set used by W6. It includes BN, so BN chars inside a run of separators are neutralized
    /// together with them.
    /// </summary>
    private static bool IsSeparatorOrTerminator(BidiClass type)
    {
        switch (type)
        {
            case BidiClass.EuropeanSeparator:
            case BidiClass.EuropeanTerminator:
            case BidiClass.CommonSeparator:
            case BidiClass.BoundaryNeutral:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Types N1 and N2 resolve as neutrals: BN, B, S, WS and ON.
    /// </summary>
    private static bool IsNeutral(BidiClass type)
    {
        return type == BidiClass.BoundaryNeutral || type == BidiClass.ParagraphSeparator
            || type == BidiClass.SegmentSeparator || type == BidiClass.WhiteSpace
            || type == BidiClass.OtherNeutral;
    }

    /// <summary>
    /// '+', '-' and '/' count as number signs. W4 checks joining for them under an RTL base, and
    /// AdjustNumberLevels flags number runs that contain them.
    /// </summary>
    private static bool IsSignChar(char ch)
    {
        switch (ch)
        {
            case '+':
            case '-':
            case '/':
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Odd levels are right-to-left: level 1 gives RightToLeft, and levels 0 and 2 give
    /// LeftToRight.
    /// </summary>
    private static BidiClass GetDirectionForLevel(int level)
    {
        if (level % 2 != 0)
            return BidiClass.RightToLeft;
        return BidiClass.LeftToRight;
    }

    private void Initialize(string[] paragraphs)
    {
        // Array size is the sum of all paragraph lengths; chars keep their paragraph index instead
        // of separate arrays.
        int total = paragraphs.Sum(p => p.Length);
        mChars = new BidiChar[total];
        int index = 0;
        for (int paragraph = 0; paragraph < paragraphs.Length; paragraph++)
        {
            string text = paragraphs[paragraph];
            for (int i = 0; i < text.Length; i++)
            {
                mChars[index] = CreateChar(text[i], paragraph);
                // OR-accumulates, so a single non-spacing mark anywhere enables W1.
                mHasNonSpacingMarks |= mChars[index].GetBidiClass() == BidiClass.NonSpacingMark;
                index++;
            }
        }
    }

    private BidiChar CreateChar(char ch, int paragraph)
    {
        BidiClass type = BidiClassifier.GetBidiClass(ch);
        BidiChar result = new BidiChar();
        result.SetChar(ch);
        result.SetBidiClass(type);
        // Paragraph separators and BN start at level 0 even under an RTL base; every other char
        // starts at the base level.
        result.SetLevel(type != BidiClass.ParagraphSeparator && type != BidiClass.BoundaryNeutral ? mBaseLevel : 0);
        result.SetParagraph(paragraph);
        result.SetJoined(true);
        return result;
    }

    /// <summary>
    /// Reorders the text in accordance with the Unicode bidirectional algorithm.
    /// </summary>
    private void Reorder()
    {
        // The order is required. Neutral resolution needs the weak types settled, implicit levels
        // need final types, L1 needs levels, and AdjustNumberLevels works on the visual order
        // ReorderRuns produces.
        ResolveWeakTypes();
        ResolveNeutralTypes();
        ResolveImplicitLevels();
        ResetWhitespaceLevels();
        ReorderRuns();
        AdjustNumberLevels();
    }

    /// <summary>
    /// Implements rules W1 through W7.
    /// </summary>
    private void ResolveWeakTypes()
    {
        // W1
        if (mHasNonSpacingMarks)
        {
            // W1: a non-spacing mark takes the class of the previous non-BN char, or the base
            // direction at the start. Example: 'a' followed by a combining accent turns the mark
            // into L.
            BidiClass previous = mBaseDirection;
            for (int i = 0; i < mChars.Length; i++)
            {
                if (mChars[i].GetBidiClass() == BidiClass.NonSpacingMark)
                    mChars[i].SetBidiClass(previous);
                else if (mChars[i].GetBidiClass() != BidiClass.BoundaryNeutral)
                    previous = mChars[i].GetBidiClass();
            }
        }

        // W2 and W3
        BidiClass numberType = BidiClass.EuropeanNumber;
        // W2 and W3 in one pass. After an AL, European numbers become AN until the next L or R; AL
        // itself becomes R. Example: AL, EN turns into R, AN.
        for (int i = 0; i < mChars.Length; i++)
        {
            switch (mChars[i].GetBidiClass())
            {
                case BidiClass.LeftToRight:
                case BidiClass.RightToLeft:
                    numberType = BidiClass.EuropeanNumber;
                    break;
                case BidiClass.ArabicLetter:
                    numberType = BidiClass.ArabicNumber;
                    mChars[i].SetBidiClass(BidiClass.RightToLeft);
                    break;
                case BidiClass.EuropeanNumber:
                    mChars[i].SetBidiClass(numberType);
                    break;
            }
        }

        // W4
        for (int i = 1; i < mChars.Length - 1; i++)
        {
            // W4: a single ES or CS between two numbers of the same type takes that number type,
            // ignoring BN chars on either side.
            BidiClass type = mChars[i].GetBidiClass();
            if (type == BidiClass.EuropeanSeparator || type == BidiClass.CommonSeparator)
            {
                int before = i - 1;
                while (before >= 0 && mChars[before].GetBidiClass() == BidiClass.BoundaryNeutral)
                    before--;
                if (before >= 0)
                {
                    BidiClass previousType = mChars[before].GetBidiClass();
                    // EN accepts both ES and CS; AN accepts only CS. Example: "1,2" turns the
                    // comma into EN.
                    if (previousType == BidiClass.EuropeanNumber
                        || (previousType == BidiClass.ArabicNumber && type == BidiClass.CommonSeparator))
                    {
                        int after = i + 1;
                        while (after < mChars.Length && mChars[after].GetBidiClass() == BidiClass.BoundaryNeutral)
                            after++;
                        if (after < mChars.Length && mChars[after].GetBidiClass() == previousType)
                        {
                            bool skip = false;
                            // Under an RTL base, a sign char is converted only when every char
                            // from the left number to the right number reports IsJoined.
                            if (mRightToLeft && IsSignChar(mChars[i].GetChar()))
                            {
                                for (int k = before; k <= after; k++)
                                {
                                    if (!mChars[k].IsJoined())
                                    {
                                        skip = true;
                                        break;
                                    }
                                }
                            }
                            if (!skip)
                            {
                                // Rewrites everything strictly between the two numbers, including
                                // skipped BN chars.
                                for (int k = before + 1; k <= after - 1; k++)
                                    mChars[k].SetBidiClass(previousType);
                            }
                        }
                    }
                }
            }
        }

        // W5
        for (int i = 0; i < mChars.Length; i++)
        {
            // W5: a maximal run of ET and BN chars becomes EN when a European number touches it on
            // either side.
            BidiClass type = mChars[i].GetBidiClass();
            if (type == BidiClass.EuropeanTerminator || type == BidiClass.BoundaryNeutral)
            {
                // A run made only of BN chars is left unchanged.
                bool onlyBoundary = mChars[i].GetBidiClass() == BidiClass.BoundaryNeutral;
                int start = i;
                int end = i;
                while (end < mChars.Length
                    && (mChars[end].GetBidiClass() == BidiClass.EuropeanTerminator
                        || mChars[end].GetBidiClass() == BidiClass.BoundaryNeutral))
                {
                    if (mChars[end].GetBidiClass() != BidiClass.BoundaryNeutral)
                        onlyBoundary = false;
                    end++;
                }
                if (!onlyBoundary)
                {
                    // The preceding char is checked first, then the following one. At the text
                    // edges the base direction is used, and it is never EN, so an edge never
                    // qualifies. Example: "$5" turns '$' into EN.
                    BidiClass adjacent = start == 0 ? mBaseDirection : mChars[start - 1].GetBidiClass();
                    if (adjacent != BidiClass.EuropeanNumber)
                        adjacent = end == mChars.Length ? mBaseDirection : mChars[end].GetBidiClass();
                    if (adjacent == BidiClass.EuropeanNumber)
                    {
                        for (int k = start; k < end; k++)
                            mChars[k].SetBidiClass(BidiClass.EuropeanNumber);
                    }
                }
                // Jumps past the run; the loop's increment also passes the char at end, which is
                // neither ET nor BN.
                i = end;
            }
        }

        // W6
        for (int i = 0; i < mChars.Length; i++)
        {
            // W6: separators and terminators left after W4 and W5 become ON, unless their run
            // consists only of BN.
            if (IsSeparatorOrTerminator(mChars[i].GetBidiClass()))
            {
                bool onlyBoundary = mChars[i].GetBidiClass() == BidiClass.BoundaryNeutral;
                int start = i;
                int end = i + 1;
                for (; end < mChars.Length && IsSeparatorOrTerminator(mChars[end].GetBidiClass()); end++)
                {
                    if (mChars[end].GetBidiClass() != BidiClass.BoundaryNeutral)
                        onlyBoundary = false;
                }
                if (!onlyBoundary)
                {
                    for (int k = start; k < end; k++)
                        mChars[k].SetBidiClass(BidiClass.OtherNeutral);
                }
            }
        }

        // W7
        BidiClass lastStrong = mBaseDirection == BidiClass.LeftToRight ? BidiClass.LeftToRight : BidiClass.EuropeanNumber;
        // W7: EN following L, or at the start under an LTR base, becomes L. After R, or at the
        // start under an RTL base, lastStrong holds EN, so the char keeps EN.
        for (int i = 0; i < mChars.Length; i++)
        {
            BidiClass type = mChars[i].GetBidiClass();
            if (type == BidiClass.RightToLeft)
                lastStrong = BidiClass.EuropeanNumber;
            else if (type == BidiClass.LeftToRight)
                lastStrong = BidiClass.LeftToRight;
            else if (type == BidiClass.EuropeanNumber)
                mChars[i].SetBidiClass(lastStrong);
        }
    }

    /// <summary>
    /// Implements rules N1 and N2.
    /// </summary>
    private void ResolveNeutralTypes()
    {
        // N1/N2 work on maximal runs of neutrals, looking at the strong type just outside each
        // end.
        for (int i = 0; i < mChars.Length; i++)
        {
            if (IsNeutral(mChars[i].GetBidiClass()))
            {
                int start = i;
                int end = i;
                for (; end < mChars.Length; end++)
                {
                    if (!IsNeutral(mChars[end].GetBidiClass()))
                        break;
                }

                BidiClass leading;
                if (start == 0)
                {
                    leading = mBaseDirection;
                }
                else
                {
                    // Numbers count as R when resolving neutrals, as N1 requires.
                    leading = mChars[start - 1].GetBidiClass();
                    if (leading == BidiClass.EuropeanNumber || leading == BidiClass.ArabicNumber)
                        leading = BidiClass.RightToLeft;
                }

                BidiClass trailing;
                if (end == mChars.Length)
                {
                    trailing = mBaseDirection;
                }
                else
                {
                    trailing = mChars[end].GetBidiClass();
                    if (trailing == BidiClass.EuropeanNumber || trailing == BidiClass.ArabicNumber)
                        trailing = BidiClass.RightToLeft;
                }

                // If both sides agree the run takes that direction (N1), otherwise the base
                // direction (N2). Example under an LTR base: R, space, EN gives R on both sides,
                // so the space becomes R.
                BidiClass resolved = leading == trailing ? leading : mBaseDirection;
                for (int k = start; k < end; k++)
                    mChars[k].SetBidiClass(resolved);
                // Skips the run; the char at end is not neutral, so skipping it loses nothing.
                i = end;
            }
        }
    }

    /// <summary>
    /// Implements rules I1 and I2.
    /// </summary>
    private void ResolveImplicitLevels()
    {
        // I1/I2: at even levels R adds 1 and EN/AN add 2; at odd levels L, EN and AN add 1.
        // Example with base 0: R goes to 1 and EN to 2; with base 1: L and EN go to 2.
        for (int i = 0; i < mChars.Length; i++)
        {
            BidiClass type = mChars[i].GetBidiClass();
            int level = mChars[i].GetLevel();
            if (level % 2 == 0)
            {
                if (type == BidiClass.RightToLeft)
                    mChars[i].SetLevel(level + 1);
                else if (type == BidiClass.EuropeanNumber || type == BidiClass.ArabicNumber)
                    mChars[i].SetLevel(level + 2);
            }
            else
            {
                if (type == BidiClass.LeftToRight || type == BidiClass.EuropeanNumber || type == BidiClass.ArabicNumber)
                    mChars[i].SetLevel(level + 1);
            }
        }
    }

    /// <summary>
    /// Implements rule L1.
    /// </summary>
    private void ResetWhitespaceLevels()
    {
        int previousLevel = mBaseLevel;
        for (int i = 0; i < mChars.Length; i++)
        {
            // Reads the char's original class from the classifier, because the earlier phases
            // overwrote the stored classes.
            BidiClass original = BidiClassifier.GetBidiClass(mChars[i].GetChar());
            if (original == BidiClass.ParagraphSeparator || original == BidiClass.SegmentSeparator)
            {
                // A segment or paragraph separator, and the whitespace and BN immediately before
                // it, return to the base level.
                mChars[i].SetLevel(mBaseLevel);
                for (int k = i - 1; k >= 0; k--)
                {
                    BidiClass type = BidiClassifier.GetBidiClass(mChars[k].GetChar());
                    if (type != BidiClass.BoundaryNeutral && type != BidiClass.WhiteSpace)
                        break;
                    mChars[k].SetLevel(mBaseLevel);
                }
            }
            // BN takes the level of the previous char, or the base level at the start.
            if (original == BidiClass.BoundaryNeutral)
                mChars[i].SetLevel(previousLevel);
            else
                previousLevel = mChars[i].GetLevel();
        }

        // Whitespace and BN at the very end of the whole text also return to the base level.
        for (int k = mChars.Length - 1; k >= 0; k--)
        {
            BidiClass type = BidiClassifier.GetBidiClass(mChars[k].GetChar());
            if (type != BidiClass.BoundaryNeutral && type != BidiClass.WhiteSpace)
                break;
            mChars[k].SetLevel(mBaseLevel);
        }
    }

    /// <summary>
    /// Implements rule L2.
    /// </summary>
    private void ReorderRuns()
    {
        // Empty input has nothing to reverse, and Enumerable.Max would throw on an empty sequence.
        if (mChars.Length == 0)
            return;

        int highest = mChars.Max(c => c.GetLevel());
        int lowest = mChars.Min(c => c.GetLevel());
        // L2 reverses from the highest level down to the lowest odd level. Example: levels
        // [0,1,1,2,2] give a pass at 2 reversing indices 3–4, then a pass at 1 reversing indices
        // 1–4.
        int lowestOdd = lowest % 2 == 0 ? lowest + 1 : lowest;
        for (int level = highest; level >= lowestOdd; level--)
        {
            int start = -1;
            for (int i = 0; i < mChars.Length; i++)
            {
                if (mChars[i].GetLevel() >= level)
                {
                    if (start < 0)
                        start = i;
                }
                else if (start >= 0)
                {
                    ReverseRange(start, i - start);
                    start = -1;
                }
            }
            // Closes a run that extends to the end of the array.
            if (start >= 0)
                ReverseRange(start, mChars.Length - start);
        }
    }

    /// <summary>
    /// Reverses a range of characters and mirrors those at odd levels.
    /// </summary>
    private void ReverseRange(int start, int length)
    {
        // A single char needs neither reversal nor mirroring.
        if (length > 1)
        {
            Array.Reverse(mChars, start, length);
            for (int i = start; i < start + length; i++)
            {
                // After reversal, only chars at odd (RTL) levels are replaced by their
                // BracketMirror counterpart, and only when it differs.
                if (mChars[i].GetLevel() % 2 == 1)
                {
                    char ch = mChars[i].GetChar();
                    char mirrored = BracketMirror.MirrorBracket(ch);
                    if (mirrored != ch)
                        mChars[i].SetChar(mirrored);
                }
            }
        }
    }

    /// <summary>
    /// Lowers the level of runs that contain only numbers and number punctuation
    /// to the level of the neighbouring runs.
    /// </summary>
    private void AdjustNumberLevels()
    {
        // Scans runs of equal level in visual order and lowers all-number runs toward their
        // neighbours.
        int runStart = 0;
        int runLength = 0;
        int previousLevel = -1;
        int level = -1;
        bool hasDigits = false;
        bool hasOther = false;
        bool hasSigns = false;
        for (int i = 0; i <= mChars.Length; i++)
        {
            char ch;
            int charLevel;
            if (i < mChars.Length)
            {
                ch = mChars[i].GetChar();
                charLevel = mChars[i].GetLevel();
            }
            else
            {
                // Sentinel with level -1 forces the last real run to be flushed.
                ch = '\uFFFF';
                charLevel = -1;
            }

            if (charLevel != level)
            {
                // Only runs that contain digits and no disqualifying chars are adjusted.
                if (hasDigits && !hasOther)
                {
                    int lower = Math.Min(level, previousLevel);
                    int upper = Math.Min(level, charLevel);
                    int neighbour = Math.Max(lower, upper);
                    // Example: levels 1|2|1 give lower = min(2,1) = 1 and upper = 1, so the number
                    // run drops to 1. For the only run, both neighbours are -1, so the run keeps
                    // its level.
                    int newLevel = neighbour >= 0 ? Math.Min(neighbour, level) : level;
                    if (newLevel != level)
                    {
                        for (int k = 0; k < runLength; k++)
                            mChars[runStart + k].SetLevel(newLevel);
                    }
                    // Runs that end at an odd level and contain a sign char are flagged as signed
                    // numbers.
                    if (newLevel % 2 == 1 && hasSigns)
                    {
                        for (int k = 0; k < runLength; k++)
                            mChars[runStart + k].SetSignedNumber(true);
                    }
                }
                previousLevel = level;
                level = charLevel;
                runStart = i;
                runLength = 0;
                hasDigits = false;
                hasOther = false;
                hasSigns = false;
            }

            runLength++;
            // Chars are classified only in even-level runs; odd-level runs never set hasDigits, so
            // they are never changed.
            if ((level & 1) == 0)
            {
                BidiClass type = BidiClassifier.GetBidiClass(ch);
                if (type == BidiClass.EuropeanNumber || type == BidiClass.ArabicNumber)
                {
                    hasDigits = true;
                }
                else if (IsSignChar(ch))
                {
                    hasSigns = true;
                }
                else
                {
                    // Comma, full stop, colon and Arabic comma do not disqualify a run; runLength
                    // was already counted before continue.
                    if (ch == ',' || ch == '.' || ch == ':' || ch == '\u060C')
                        continue;
                    hasOther = true;
                }
            }
        }
    }
}
