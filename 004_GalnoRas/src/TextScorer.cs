/*
 * Scores from 0 to 100 how well the input fits a multi-byte charset. Score pulls characters one at
 * a time from the subclass's ReadNext and counts invalid, single-byte, multi-byte and common
 * characters. It can exit early when invalid characters pile up, and otherwise picks one scoring
 * rule.
 */
using System;

internal abstract partial class TextScorer : ItemDescriptor
{
    internal abstract bool ReadNext(CharacterInfo character, CharsetDetector2 detector);

    internal int Score(CharsetDetector2 detector, int[] commonChars)
    {
        int score = 0;
        int multiByteCount = 0;
        int badCount = 0;
        int commonCount = 0;
        int singleByteCount = 0;
        int totalCount = 0;
        CharacterInfo character = new CharacterInfo();
        character.bhvs();
        while (ReadNext(character, detector))
        {
            totalCount++;
            if (character.IsInvalid)
            {
                badCount++;
            }
            else
            {
                // The mask reads the code point as unsigned, so a negative value counts as
                // multi-byte rather than single-byte.
                long codePoint = character.CodePoint & 0xFFFFFFFFL;
                if (codePoint <= 0xFF)
                {
                    singleByteCount++;
                }
                else
                {
                    multiByteCount++;
                    if (commonChars != null && ArrayComparer.auwy(commonChars, 0, commonChars.Length, (int)codePoint) >= 0)
                    {
                        commonCount++;
                    }
                }
            }

            // With 2 invalid characters and at most 10 multi-byte ones, scoring stops at once with
            // 0.
            if (badCount >= 2 && badCount * 5 >= multiByteCount)
            {
                return score;
            }
        }

        // Input with no multi-byte characters and fewer than 10 characters in total scores 0.
        // Otherwise, with no invalid characters and at most 10 multi-byte ones, the score is 10
        // plus the common count.
        if (multiByteCount <= 10 && badCount == 0)
        {
            if (multiByteCount == 0 && totalCount < 10)
            {
                score = 0;
            }
            else
            {
                score = 10 + commonCount;
            }

            return score;
        }
        else if (multiByteCount < 20 * badCount)
        {
            score = 0;
            return score;
        }
        else if (commonChars == null)
        {
            // For 50 multi-byte characters and 1 invalid one: 30 + 50 - 20 = 60, capped at 100.
            score = 30 + multiByteCount - 20 * badCount;
            if (score > 100)
            {
                score = 100;
            }
        }
        else
        {
            // Reaching here needs at least 11 multi-byte characters, so the log is positive. With
            // 40 multi-byte and 9 common characters, log(10) * (90 / log(10)) + 10 gives 100. With
            // 0 common characters, the score is 10.
            double maxValue = Math.Log(multiByteCount / 4f);
            double scaleFactor = 90 / maxValue;
            score = (int)(Math.Log(commonCount + 1) * scaleFactor + 10);
            score = Math.Min(score, 100);
        }

        return score;
    }

    internal sealed partial class CharacterInfo
    {
        internal int CodePoint;
        internal int Position;
        internal int Width;
        internal bool IsInvalid;
        internal bool IsSpecial;
    }
}
