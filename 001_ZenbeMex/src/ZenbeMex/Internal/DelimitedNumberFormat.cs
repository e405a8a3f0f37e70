using System;
#if !NETSTANDARD2_0
#endif

using ZenbeMex.Lists;

namespace ZenbeMex.Internal
{
    /// <summary>
    ///A list marker formatter working with a set of bullet characters and a separator.
    /// </summary>
    internal class DelimitedNumberFormat : NumberFormatterBase
    {
        /// <summary>
        ///Initializes a new instance of the <see cref="DelimitedNumberFormat" /> class.
        /// </summary>
        /// <param name="bullets">Valid bullet characters.</param>
        /// <param name="separator">A separator following a bullet.</param>
        /// <param name="numberStyle">The number style passed to the base formatter.</param>
        /// <exception cref="ArgumentNullException"><paramref name="bullets" /> is <c>null</c>.</exception>
        internal DelimitedNumberFormat(char[] bullets, char separator, NumberStyle numberStyle)
            : base(false, false, numberStyle)
        {
            if (bullets == null)
                throw new ArgumentNullException(nameof(bullets));
            this.bullets = bullets;
            this.separator = separator;
        }

        /// <summary>
        ///Determines whether the specified <paramref name="str" /> starts with the first bullet character.
        /// </summary>
        /// <param name="str">An input string to check.</param>
        /// <returns>
        ///  <c>true</c> if specified string starts with the first bullet; otherwise, <c>false</c>.
        /// </returns>
        internal override bool StartsWithDelimiter(string str)
        {
            return str.Length != 0 && this.bullets[0] == str[0];
        }

        /// <summary>
        ///Gets the bullet following the specified one, or an empty string.
        /// </summary>
        /// <param name="str">A bullet character.</param>
        internal override string GetCharAfterDelimiter(string str)
        {
            int num = this.IndexOfBullet(str);
            if (num != -1 && num != this.bullets.Length - 1)
            {
                return Convert.ToString(this.bullets[num + 1]);
            }
            return string.Empty;
        }

        /// <summary>
        ///Parses a bullet followed by the separator.
        /// </summary>
        /// <param name="str">A bullet and a separator.</param>
        internal override NamedValues ParseDelimitedToken(string str)
        {
            if (str.Length < 2 || str[1] != this.separator)
            {
                return null;
            }
            for (int i = 0; i < this.bullets.Length; i++)
            {
                if (str[0] == this.bullets[i])
                {
                    return new NamedValues(Convert.ToString(this.bullets[i]), str.Substring(0, 2));
                }
            }
            return null;
        }

        /// <summary>
        ///Gets a marker followed by the separator.
        /// </summary>
        internal override string GetPrefixedSeparator(int ilvl)
        {
            return "*" + this.separator.ToString();
        }

        /// <summary>
        ///Returns an index of the specified bullet.
        /// </summary>
        private int IndexOfBullet(string str)
        {
            if (str.Length != 1)
            {
                return -1;
            }
            for (int i = 0; i < this.bullets.Length; i++)
            {
                if (this.bullets[i] == str[0])
                {
                    return i;
                }
            }
            return -1;
        }

        private readonly char[] bullets;

        private readonly char separator;
    }
}
