/*
 * Decides word boundaries in a string by testing the characters next to a position against a set
 * of separator characters. Default holds whitespace and common punctuation.
 */
using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed partial class WordSeparators
    {
        public static readonly WordSeparators Default = new WordSeparators(new char[]
        {
            ' ', '\t', '\r', '\n', '\v', '\f', '.', ',', ';', ':', '!', '?', '(', ')', '[', ']', '{', '}', '"'
        });

        private readonly char[] separators;

        public WordSeparators(char[] separators)
        {
            // A null argument falls back to the Default set. The given array is kept by reference,
            // not copied.
            this.separators = separators ?? Default.separators;
        }

        public bool IsSeparator(char character)
        {
            return Array.IndexOf(separators, character) > -1;
        }

        public bool IsWordStart(string text, int index)
        {
            bool inRange = index >= 0 && index < text.Length;
            // A position starts a word at index 0 or right after a separator; in "a b", index 2
            // qualifies because text[1] is a space. The character at index itself is not tested.
            return inRange && (index == 0 || IsSeparator(text[index - 1]));
        }

        public bool IsWordEnd(string text, int index)
        {
            bool inRange = index >= 0 && index < text.Length;
            // This mirrors IsWordStart: true at the last index or when the next character is a
            // separator, and false for any index out of range.
            return inRange && (index + 1 == text.Length || IsSeparator(text[index + 1]));
        }
    }
}
