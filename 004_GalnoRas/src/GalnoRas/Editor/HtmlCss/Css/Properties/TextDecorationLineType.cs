namespace GalnoRas.Editor.HtmlCss.Css.Properties
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents CSS type of value for text-decoration-line property
    /// </summary>
    [ComVisible(false)]
    public partial struct TextDecorationLineType : ICssProperty, IEquatable<TextDecorationLineType>
    {
        /// <summary>
        /// CSS value 'none'
        /// </summary>
        public static readonly TextDecorationLineType None = new TextDecorationLineType(0);

        /// <summary>
        /// CSS value 'underline'
        /// </summary>
        public static readonly TextDecorationLineType Underline = new TextDecorationLineType(4);

        /// <summary>
        /// CSS value 'overline'
        /// </summary>
        public static readonly TextDecorationLineType Overline = new TextDecorationLineType(2);

        /// <summary>
        /// CSS value 'line-through'
        /// </summary>
        public static readonly TextDecorationLineType LineThrough = new TextDecorationLineType(1);

        /// <summary>
        /// <see langword="Default"/> value
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte _value;

        /// <summary>
        /// Each named value owns one bit: underline 4, overline 2, line-through 1. Any mix of the
        /// three therefore fits in 0 to 7, and default(TextDecorationLineType) is None.
        /// </summary>
        private TextDecorationLineType(byte value)
        {
            this._value = value;
        }

        /// <summary>
        /// Confirms that the <see langword="Default"/> of this instance of the
        /// <see cref="TextDecorationLineType"/> type is best represented by its zero value.
        /// </summary>
        /// <returns><c>true</c> if this instance is the <see langword="Default"/> of the
        /// <see cref="TextDecorationLineType"/> type, otherwise, <c>false</c>
        /// (implies this instance has an underlying value > <c>0</c>)</returns>
        public bool IsInitial => this._value == 0;

        /// <summary>
        /// Confirms whether this instance of the
        /// <see cref="TextDecorationLineType"/> type is best represented by its [<c>underline</c>]
        /// flag
        /// </summary>
        /// <returns><c>true</c> if this instance is best interpreted as included [<c>underline</c>]
        /// value, otherwise, <c>false</c></returns>
        /// <remarks>This method is used to choose proper output CSS value -
        /// <see cref="TextDecorationLineType.Value"/></remarks>
        public bool IsUnderline => (this._value >> 2) == 1;

        /// <summary>
        /// Confirms whether this instance of the
        /// <see cref="TextDecorationLineType"/> type is best represented by its [<c>overline</c>]
        /// flag
        /// </summary>
        /// <returns><c>true</c> if this instance is best interpreted as included [<c>overline</c>]
        /// value, otherwise, <c>false</c></returns>
        /// <remarks>This method is used to choose proper output CSS value -
        /// <see cref="TextDecorationLineType.Value"/></remarks>
        public bool IsOverline => ((this._value >> 1) & 1) == 1;

        /// <summary>
        /// Confirms whether this instance of the
        /// <see cref="TextDecorationLineType"/> type is best represented by its [<c>line-through</c>]
        /// flag
        /// </summary>
        /// <returns><c>true</c> if this instance is best interpreted as included [<c>LineThrough</c>]
        /// value, otherwise, <c>false</c></returns>
        /// <remarks>This method is used to choose proper output CSS value -
        /// <see cref="TextDecorationLineType.Value"/></remarks>
        public bool IsLineThrough => (this._value & 1) == 1;

        /// <summary>
        /// Returns proper value for CSS property 'text-decoration-line'
        /// </summary>
        /// <returns>CSS value for 'text-decoration-line'</returns>
        public string Value
        {
            get
            {
                // Zero is tested first, so an empty flag set gives 'none' and never reaches the
                // exception below.
                if (this.IsInitial)
                {
                    return "none";
                }

                // The seven non-zero combinations are tested one by one. Words are always written
                // in the order underline, overline, line-through, so value 5 gives 'underline
                // line-through'.
                if (this.IsUnderline && !this.IsOverline && !this.IsLineThrough)
                {
                    return "underline";
                }

                if (!this.IsUnderline && this.IsOverline && !this.IsLineThrough)
                {
                    return "overline";
                }

                if (!this.IsUnderline && !this.IsOverline && this.IsLineThrough)
                {
                    return "line-through";
                }

                if (this.IsUnderline && this.IsOverline && !this.IsLineThrough)
                {
                    return "underline overline";
                }

                if (this.IsUnderline && !this.IsOverline && this.IsLineThrough)
                {
                    return "underline line-through";
                }

                if (!this.IsUnderline && this.IsOverline && this.IsLineThrough)
                {
                    return "overline line-through";
                }

                if (this.IsUnderline && this.IsOverline && this.IsLineThrough)
                {
                    return "underline overline line-through";
                }

                // Reached only when bits above the lowest three are set. For value 8, IsUnderline
                // sees 8 >> 2 == 2, IsOverline and IsLineThrough see 0, and no branch above
                // matches.
                throw new InvalidOperationException(
                    "Internal error - Value of this 'TextDecorationLineType' instance is corrupted");
            }
        }

        /// <inheritdoc />
        public override string ToString() => this.Value;

        /// <inheritdoc />
        public bool Equals(TextDecorationLineType other) => this._value == other._value;

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // A boxed instance is unboxed and compared by its byte; null or any other type gives
            // false.
            return other != null &&
                   other is TextDecorationLineType &&
                   this.Equals((TextDecorationLineType)other);
        }

        /// <inheritdoc />
        public override int GetHashCode() => this._value.GetHashCode();

        /// <summary>
        /// Equality is by the underlying byte, so a value built by FromFlags, TryParse or the
        /// operators equals the named value with the same bits.
        /// </summary>
        public static bool operator ==(TextDecorationLineType first, TextDecorationLineType second) =>
            first.Equals(second);

        public static bool operator !=(TextDecorationLineType first, TextDecorationLineType second) =>
            !first.Equals(second);

        /// <summary>
        /// Composes this 'Value type' from individual flags
        /// </summary>
        /// <param name="isUnderline">Decides whether CSS value 'underline' should be included</param>
        /// <param name="isOverline">Decides whether CSS value 'overline' should be included</param>
        /// <param name="isLineThrough">Decides whether CSS value 'line-through' should be included</param>
        /// <returns>Composition of this 'Value type' from individual flags</returns>
        public static TextDecorationLineType FromFlags(bool isUnderline, bool isOverline, bool isLineThrough)
        {
            // The sum below would also give zero; this just skips it.
            if (!isUnderline && !isOverline && !isLineThrough)
            {
                return None;
            }

            // Operator + is a bitwise OR, so the order of terms does not matter: (true, false,
            // true) gives 4 | 1 = 5.
            return
                (isUnderline ? Underline : None) +
                (isOverline ? Overline : None) +
                (isLineThrough ? LineThrough : None);
        }

        /// <summary>
        /// Parses CSS-value into the 'Value type'
        /// </summary>
        /// <param name="input">CSS-value required to be parsed</param>
        /// <param name="output">The 'Value type' composed from <paramref name="input"/></param>
        /// <returns><c>true</c> in case you pass valid CSS-value for parsing, <c>false</c> otherwise
        /// (in that case the value of <paramref name="output"/> will be zeroed)</returns>
        public static bool TryParse(string input, out TextDecorationLineType output)
        {
            // Reset first so that every false return leaves output at None.
            output = None;

            // Null, empty and whitespace-only input fail here; they are not read as 'none'.
            if (string.IsNullOrWhiteSpace(input))
            {
                return false;
            }

            // The special word 'none' represents CSS zero value
            if (string.Equals("none", input.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                // 'none' is accepted only on its own. Mixed with other words it is not recognised
                // in the loop and the whole input fails.
                return true;
            }

            // Take words from the input as individual CSS-values
            string[] individualWords = input.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            // The string 'input' must contain at least 1 CSS-value and can contain just up to 3 CSS-values
            if (individualWords.Length == 0 || individualWords.Length > 3)
            {
                return false;
            }

            // Iterate words and recognize CSS-values
            for (int i = 0; i < individualWords.Length; i++)
            {
                // Words were split on the space character only, so tabs or newlines stay inside a
                // word and make it unrecognised. Matching ignores case: 'Underline OVERLINE'
                // parses to 6.
                string word = individualWords[i];

                if (string.Equals("underline", word, StringComparison.OrdinalIgnoreCase))
                {
                    // Repetition of the word 'underline' makes the whole input invalid
                    if (output.IsUnderline)
                    {
                        // Output is reset before failing, so a partly built value never leaks to
                        // the caller.
                        output = None;
                        return false;
                    }

                    // A bitwise OR. The duplicate check above ensures each bit is added at most
                    // once.
                    output += Underline;
                    continue;
                }

                if (string.Equals("overline", word, StringComparison.OrdinalIgnoreCase))
                {
                    // Repetition of the word 'overline' makes the whole input invalid
                    if (output.IsOverline)
                    {
                        output = None;
                        return false;
                    }

                    output += Overline;
                    continue;
                }

                if (string.Equals("line-through", word, StringComparison.OrdinalIgnoreCase))
                {
                    // Repetition of the word 'line-through' makes the whole input invalid
                    if (output.IsLineThrough)
                    {
                        output = None;
                        return false;
                    }

                    output += LineThrough;
                    continue;
                }

                // All what we don't recognize is invalid CSS-value
                output = None;
                return false;
            }

            // Reached only when every word, one to three of them, was a distinct keyword.
            return true;
        }
    }
}
