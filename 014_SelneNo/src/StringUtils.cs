/*
 * Helpers that treat a surrogate char and the char after it as one character. CountCharacters
 * counts such units, SplitCharacters lazily yields them as one- or two-char strings, and IsBlank
 * tests for null or all whitespace.
 */
using System;
using System.Collections.Generic;

internal sealed class StringUtils
{
    /// <summary>
    /// Each surrogate, high or low, consumes the next char too. For example, "a", a surrogate pair
    /// and "b" give length 4 and count 3. A surrogate in the last position counts as one, and null
    /// input throws.
    /// </summary>
    internal static int CountCharacters(string value)
    {
        int result = 0;
        for (int i = 0; i < value.Length; i++)
        {
            var c = value[i];
            result++;
            if (char.IsHighSurrogate(c) || char.IsLowSurrogate(c))
            {
                i++;
            }
        }

        return result;
    }

    /// <summary>
    /// Null and the empty string both count as blank.
    /// </summary>
    internal static bool IsBlank(string value)
    {
        if (value == null)
        {
            return true;
        }
        for (int i = 0; i < value.Length; i++)
        {
            if (!char.IsWhiteSpace(value[i]))
            {
                return false;
            }

            continue;
        }

        return true;
    }

    internal static IEnumerable<string> SplitCharacters(string value)
    {
        return new CharEnumerable(value);
    }

    internal sealed class CharEnumerable : IEnumerable<string>
    {
        private string value;

        public CharEnumerable(string value)
        {
            this.value = value;
        }

        public IEnumerator<string> GetEnumerator()
        {
            return new CharEnumerator(this.value);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new CharEnumerator(this.value);
        }
    }

    private sealed class CharEnumerator : IEnumerator<string>
    {
        private string value;
        private int rindex;
        private string current;

        public CharEnumerator(string str)
        {
            this.value = str;
        }

        public string Current
        {
            get { return this.current; }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return this.current; }
        }

        public void Dispose()
        {
            this.current = null;
            this.value = null;
        }

        /// <summary>
        /// Follows the same rule as CountCharacters: a surrogate with a following char yields a
        /// two-char string and advances rindex by two, and a trailing lone surrogate yields itself.
        /// The value is first read here, so null input throws only on the first call, and any call
        /// after Dispose throws too.
        /// </summary>
        public bool MoveNext()
        {
            if (this.rindex >= this.value.Length)
            {
                return false;
            }

            char c = value[rindex];
            if ((char.IsHighSurrogate(c) || char.IsLowSurrogate(c)) && rindex + 1 < value.Length)
            {
                this.current = value.Substring(this.rindex, 2);
                this.rindex++;
            }
            else
            {
                this.current = value.Substring(this.rindex, 1);
            }

            this.rindex++;
            return true;
        }

        /// <summary>
        /// Rewinds to the start so the same string can be enumerated again.
        /// </summary>
        public void Reset()
        {
            this.rindex = 0;
            this.current = null;
        }
    }
}
