internal static partial class PluralRuleRegistry
{
    /// <summary>
    /// Matches words ending in -iest after a non-vowel and turns the ending into -y (e.g. happiest -> happy).
    /// </summary>
    private sealed class IestSuffixRule : PathResolver
    {
        #region Overrides

        protected override bool CanProcess(string input)
        {
            int length = input.Length;
            // Requiring more than four characters makes index length - 5 valid. The shortest match
            // is five letters, such as "xiest".
            if (length > 4)
            {
                char last = input[length - 1];
                char secondLast = input[length - 2];
                char thirdLast = input[length - 3];
                char fourthLast = input[length - 4];
                char fifthLast = input[length - 5];

                // A vowel in the fifth-from-last position rejects the word before the ending is
                // checked.
                if (!LetterClasses.Vowels[fifthLast])
                {
                    // These comparisons are case-sensitive, so "HAPPIEST" does not match.
                    if (fourthLast == 'i' && thirdLast == 'e' && secondLast == 's' && last == 't')
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        protected override string Process(string input)
        {
            // Drops the four-letter ending and appends "y", so "happiest" keeps "happ" and becomes
            // "happy". It relies on CanProcess having returned true.
            return input.Substring(0, input.Length - 4) + "y";
        }
        #endregion
    }
}
