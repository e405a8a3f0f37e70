using System;
using System.Collections;
using ZenbeMex.Fields.Expressions;
using ZenbeMex.NaturalLanguage;

namespace ZenbeMex.RW.Doc
{
	/// <summary>
	/// Compares variables using aspose standard.
	/// Aspose standard is similar to Ordinal standard, except that all punctuation goes before all digits which go before all letters.
	/// Variable names must start with a letter and only contain alphabet, digits, and underscores. However, non-conforming names may also be encountered.
	/// </summary>
	public class DocVariableNameComparer : IComparer
	{
		/// <summary>
		/// Use this instance to compare variable names.
		/// </summary>
		public static readonly IComparer Default = new DocVariableNameComparer();

        private static readonly Hashtable m_primaryCharCategories;

        private DocVariableNameComparer()
        {
        }

        /// <summary>
        /// Each listed punctuation character gets its list position as its rank, so '!' is 0 and
        /// '&gt;' is 31.
        /// </summary>
        static DocVariableNameComparer()
        {
            m_primaryCharCategories = new Hashtable();
            int[] punc = {
                '!', '\"', '#', '$', '%', '&', '(', ')', '*', ',', '.', '/', ':', ';', '?', '@', '[', '\\', '\'', 
                '-', ']', '^', '_', '`', '{', '|', '}', '~', 
                '+', '<', '=', '>' };
            foreach(int c in punc)
                m_primaryCharCategories.Add(c, m_primaryCharCategories.Count);
        }

        public int Compare(object a, object b)
        {
            if (a == b)
                return 0;
            if (a == null)
                return -1;
            if (b == null)
                return 1;
            string a1 = (string)a;
            string b1 = (string)b;
            int x1, y1;
            int al1 = a1.Length;
            int bl1 = b1.Length;
            // The characters are compared by rank only, not by code, so names differing only in
            // letter case or in unlisted punctuation compare equal up to their length.
            for (x1 = 0, y1 = 0; x1 < al1 && y1 < bl1; ++x1, ++y1)
            {
                int ax1 = GetPrimaryCategory(a1[x1]);
                int bx1 = GetPrimaryCategory(b1[y1]);
                if (ax1 != bx1)
                    return ax1 - bx1;
            }
            // When one name is a prefix of the other, the shorter name sorts first.
            return al1 - bl1;
        }

        private static int GetPrimaryCategory(char c)
        {
            // Unlisted punctuation and whitespace get rank 0, the same as '!'.
            if (false == Char.IsLetterOrDigit(c))
            {
                const int UnknownPrimaryCategory = int.MinValue;
                object category = m_primaryCharCategories[(int)c];
                int res1 = (null == category) ? UnknownPrimaryCategory : (int)category;
                if (UnknownPrimaryCategory != res1)
                    return res1;
                // ignore all remaining punctuation.
                return 0;
            }
            // In the standard primary char classification, punctuation chars go first, (then whitespaces), then digits, then letters.
            // We add the punctuation count so digits and letters go after all punctuation.
            return (Char.ToLower(c) - '0') + m_primaryCharCategories.Count;
        }
    }
}
