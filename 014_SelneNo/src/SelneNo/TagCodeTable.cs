/*
 * A static table linking short names to integer codes, plus bit tests that sort a code into
 * classes and kinds. Class is taken from bits 0xE000 and kind from bits 0xE0. GetMaskedValue keeps
 * bits 0xF8 of class-two codes for the ordering tests. Name and code lookups are linear searches
 * over two parallel arrays.
 */
namespace SelneNo
{
    using System;

    internal sealed class TagCodeTable
    {
        private TagCodeTable()
        {
        }

        /// <summary>
        /// Parallel to tagCodes: the name at index i belongs to the code at index i, so both arrays
        /// must keep the same length and order. Names that differ only by case, such as QUAD and
        /// quad or Int and int, are separate entries.
        /// </summary>
        protected static readonly string[] tagNames = new string[]
                                                            {
                                                                "", "SPACE", "EXQUAD", "QUAD", "quad", "en", "per2", 
                                                                "per3", "per4", "per5", "per6", "per7", "per8", 
                                                                "per9", "per10", "Or", "And", "Pi", "Int", "Del", 
                                                                "Prod", "Sum", "x", "fractions", "int"
                                                            };

        protected static readonly int[] tagCodes = new int[]
                                                         {
                                                             0, 8192, 8193, 8208, 8209, 8210, 8211, 8212, 8213, 8214, 8215, 8216, 
                                                             8217, 16519, 16481, 16475, 16466, 16457, 16416, 16417, 16412, 
                                                             16403, 16394, 16393, 24580
                                                         };

        private static readonly char[] trimChars = new char[] { (char)0x20, '\t' };

        public static string[] GetTagNames()
        {
            return tagNames;
        }

        public static int[] GetTagCodes()
        {
            return tagCodes;
        }

        public static bool IsClassOne(int code)
        {
            // 8208 is 0x2010, whose top three bits are 0x2000, so it is class one.
            return (code & 0xE000) == 0x2000; // 8192
        }

        public static bool IsClassOneExtended(int code)
        {
            if (!IsClassOne(code))
            {
                return false;
            }

            // A low byte of 16 or more qualifies: 8208 (0x2010) passes, 8193 (0x2001) does not.
            return (code & 0xff) >= 16;
        }

        public static bool IsClassTwo(int code)
        {
            // 16519 is 0x4087, whose top three bits are 0x4000, so it is class two.
            return (code & 0xE000) == 0x4000; // 16384
        }

        public static bool IsClassTwoKindZero(int code)
        {
            if (!IsClassTwo(code))
            {
                return false;
            }

            // The kind is bits 5-7. 16416 (0x4020) has 0x20 and is kind one; 16519 (0x4087) has
            // 0x80 and is kind four.
            return (code & 0xe0) == 0;
        }

        public static bool IsClassTwoKindFour(int code)
        {
            if (!IsClassTwo(code))
            {
                return false;
            }

            return (code & 0xe0) == 128;
        }

        public static bool IsClassTwoKindThree(int code)
        {
            if (!IsClassTwo(code))
            {
                return false;
            }

            return (code & 0xe0) == 96;
        }

        public static bool IsClassTwoKindTwo(int code)
        {
            if (!IsClassTwo(code))
            {
                return false;
            }

            return (code & 0xe0) == 64;
        }

        public static bool IsClassTwoKindOne(int code)
        {
            if (!IsClassTwo(code))
            {
                return false;
            }

            return (code & 0xe0) == 32;
        }

        /// <summary>
        /// Order tests compare masked values, and a code outside class two masks to 0. Such a code
        /// is always below 16417 (masked 32) and never at least 16481 (masked 96). Codes that
        /// differ only in their low three bits compare equal: 16416 and 16417 both mask to 32.
        /// </summary>
        public static bool IsBelow16417(int code)
        {
            return GetMaskedValue(code) < GetMaskedValue(16417);
        }

        public static bool IsAtLeast16481(int code)
        {
            return GetMaskedValue(code) >= GetMaskedValue(16481);
        }

        public static bool IsAtLeast16417(int code)
        {
            return GetMaskedValue(code) >= GetMaskedValue(16417);
        }

        public static bool IsAtLeast16457(int code)
        {
            return GetMaskedValue(code) >= GetMaskedValue(16457);
        }

        public static bool IsAtLeast16466(int code)
        {
            return GetMaskedValue(code) >= GetMaskedValue(16466);
        }

        public static bool IsAtLeast16475(int code)
        {
            return GetMaskedValue(code) >= GetMaskedValue(16475);
        }

        /// <summary>
        /// Keeps bits 3-7, so 16457 (0x4049) gives 0x48, which is 72.
        /// </summary>
        public static int GetMaskedValue(int code)
        {
            if (!IsClassTwo(code))
            {
                return 0;
            }

            return code & 248;
        }

        /// <summary>
        /// The query is trimmed of spaces and tabs and compared case-insensitively. A null name
        /// throws NullReferenceException.
        /// </summary>
        public static bool IsKnownName(string name)
        {
            name = name.ToLower().Trim(trimChars);
            for (int i = 0; i < GetTagNames().Length; i++)
            {
                if (GetTagNames()[i].ToLower() == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the name of the first equal code; an unknown code throws
        /// InvalidOperationException.
        /// </summary>
        public static string GetNameForCode(int code)
        {
            for (int i = 0; i < GetTagCodes().Length; i++)
            {
                if (GetTagCodes()[i] == code)
                {
                    return GetTagNames()[i];
                }
            }

            throw new InvalidOperationException(@"No such CHR284.");
        }

        public static int GetCodeForName(string name)
        {
            // Tries an exact, case-sensitive match first, so quad and QUAD each resolve to their
            // own code. It then falls back to a case-insensitive pass that takes the first match:
            // Quad lowers to quad and first matches QUAD, giving 8208. Unknown names throw
            // ArgumentException.
            name = name.Trim(trimChars);
            for (int i = 0; i < GetTagNames().Length; i++)
            {
                if (GetTagNames()[i] == name)
                {
                    return GetTagCodes()[i];
                }
            }

            name = name.ToLower();
            for (int i = 0; i < GetTagNames().Length; i++)
            {
                if (GetTagNames()[i].ToLower() == name)
                {
                    return GetTagCodes()[i];
                }
            }

            throw new ArgumentException(@"Character " + name + @" is not a fontname");
        }
    }
}
