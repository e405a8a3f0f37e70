/*
 * Scores how alike two characters look. Identical characters score 5. Characters whose lowercase
 * forms share one of seven look-alike groups score 3. Anything else, including null strings or
 * out-of-range indexes, scores -3.
 */
namespace ZenbeMex.Drawing.Charts {
    using ZenbeMex.Comparison;
    using System.Collections.ObjectModel;

    /// <summary>
    /// The default implementation of the similarity rules provider interface.
    /// </summary>
    internal sealed class DefaultSimilarityRules : qFL {

        /// <summary>
        /// Exactly seven groups are built in the constructor. A character may sit in several
        /// groups: "l" appears in three.
        /// </summary>
        private readonly Collection<string>[] lookAlikeGroups = new Collection<string>[7];

        public DefaultSimilarityRules() {
            this.lookAlikeGroups[0] = new Collection<string>();
            this.lookAlikeGroups[0].Add("\u0020");
            this.lookAlikeGroups[0].Add("\u2002");
            this.lookAlikeGroups[1] = new Collection<string>();
            this.lookAlikeGroups[1].Add("\u0027");
            this.lookAlikeGroups[1].Add("\u200b");
            this.lookAlikeGroups[2] = new Collection<string>();
            this.lookAlikeGroups[2].Add("I");
            this.lookAlikeGroups[2].Add("l");
            this.lookAlikeGroups[3] = new Collection<string>();
            this.lookAlikeGroups[3].Add("l");
            this.lookAlikeGroups[3].Add("1");
            this.lookAlikeGroups[4] = new Collection<string>();
            this.lookAlikeGroups[4].Add("O");
            this.lookAlikeGroups[4].Add("0");
            this.lookAlikeGroups[4].Add("Д");
            this.lookAlikeGroups[5] = new Collection<string>();
            this.lookAlikeGroups[5].Add("-");
            this.lookAlikeGroups[5].Add("–");
            this.lookAlikeGroups[5].Add("␣");
            this.lookAlikeGroups[5].Add("l");
            this.lookAlikeGroups[5].Add("—");
            this.lookAlikeGroups[6] = new Collection<string>();
            this.lookAlikeGroups[6].Add("ſ");
            this.lookAlikeGroups[6].Add("ẞ");
        }

        /// <summary>
        /// Assigns a value between -3 and 5 that indicates how likely two characters are to look the same.
        /// </summary>
        /// <returns>Character pair similarity. Min is -3, max is 5.</returns>
        public override double GetCharPairSimilarity(string s1, int i1, string s2, int i2) {

            // This starting value is returned as-is when either string is null, and it equals
            // GuardEqualityCharPairSimilarity.
            double result = -3;

            if (s1 != null && s2 != null) {

                // A negative index or one past the end scores -3, so an empty string always scores
                // -3.
                if (s1.Length <= i1 || i1 < 0) {
                    return -3;
                }

                if (s2.Length <= i2 || i2 < 0) {
                    return -3;
                }

                // This is an ordinal, case-sensitive char comparison. So 'I' versus 'i' falls
                // through to the groups, where both lower to "i" and match group 2, scoring 3.
                if (s1[i1] == s2[i2]) {
                    return 5;
                }

                // Lowercasing is applied to stored entries as well, so upper-case entries such as
                // "I" or "O" still match a lowered input.
                string s1Char = s1[i1].ToString().ToLowerInvariant();
                string s2Char = s2[i2].ToString().ToLowerInvariant();

                // Every hit gives the same score of 3, so the break only stops the search early.
                // Example: 'O' versus '0' lower to "o" and "0", which both match group 4.
                for (int i = 0; i < this.lookAlikeGroups.Length; i++) {
                    if (ContainsLowered(this.lookAlikeGroups[i], s1Char) && ContainsLowered(this.lookAlikeGroups[i], s2Char)) {
                        result = 3;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Lowers each stored entry on every call and compares whole strings. Each entry here is a
        /// single character.
        /// </summary>
        private static bool ContainsLowered(Collection<string> group, string value) {
            foreach (string entry in group) {
                if (entry.ToLowerInvariant() == value) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Equals the score returned for identical characters.
        /// </summary>
        public override double MaxSimilarity => 5.0d;

        public override double GuardEqualityCharPairSimilarity => -3.0d;

        public override string SupportedLanguage => "*";
    }
}
