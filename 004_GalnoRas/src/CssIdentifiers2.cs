using System;
using System.Text;

    /// <summary>
    /// Contains CSS-related checks and sanitation 
    /// </summary>
    internal static class CssIdentifiers2
    {
        #region Identifiers and sanitation
        
        #region Identifier (class name)
        /// <summary>
        /// https://www.w3.org/TR/CSS21/grammar.html#scanner
        /// https://www.w3.org/TR/CSS21/syndata.html#nonascii-characters
        /// https://www.w3.org/TR/css-values-3/#identifier-value
        /// 
        /// Validates a class name: it may start from a hyphen-minus, an underscore, a Latin letter or a non-ASCII character;
        /// if it starts from a hyphen-minus, its 2nd character should be a Latin letter or an underscore;
        /// the subsequent characters may be hyphen-minus, underscore, Latin letter, digit or non-ASCII character.
        /// </summary>
        internal static ErrorDetails ValidateClassName(string className, bool trimLeading)
        {
            // Returns null when the name is valid, otherwise only the first problem found, since
            // the checks run in order.
            if (className == null)
                return new ErrorDetails(null, "Value of class name cannot be NULL");

            // Leading whitespace is trimmed first, then leading dots, so "  .btn" is checked as
            // "btn". Trailing whitespace stays and fails the character loop.
            if (trimLeading)
                className = className.TrimStart(Array.Empty<char>()).TrimStart('.'); // Remove white space characters.

            if (className == string.Empty)
                return new ErrorDetails(null, "Value of class name cannot be an empty string");

            if (TextDirectionAlt.bxfi(className))
                return new ErrorDetails(SubString.CreateFrom(className, 0), "Class name cannot contain only whitespaces");

            // Indexing is safe here because empty strings were rejected above.
            char firstChar = className[0];
            if (!IsIdentStartChar(firstChar))
                return new ErrorDetails(SubString.Create(className, 0, 1), $"Class name cannot start from the '{firstChar}' character");

            int startIndex = 1;
            // A leading '-' needs a letter or '_' after it. "-a" and "-_x" pass, while "-", "--x"
            // and "-1" fail. The loop then starts after the checked pair.
            if (firstChar == '-')
            {
                if (className.Length < 2)
                    return new ErrorDetails(SubString.CreateFrom(className, 0), $"Class name should consists of at least 2 characters, if the first is a '-' (hyphen-minus)");

                char secondChar = className[1];
                if (CharClassifier.IsAsciiLetter(secondChar) || secondChar == '_')
                    startIndex = 2;
                else
                    return new ErrorDetails(SubString.Create(className, 0, 2), $"If class name starts from the '-' (hyphen-minus) character, its 2nd character should be a latin letter or underscore ('_'), but not the '{secondChar}' character");
            }

            for (int index = startIndex; index < className.Length; index++)
            {
                char ch = className[index];
                if (!IsIdentChar(ch))
                    return new ErrorDetails(SubString.Create(className, index, 1), $"Class name can contain only hyphens, underscores, latin letters, or numbers, but not the '{ch}'-{(int)ch} character, which is present on 0-based position {index}");
            }

            return null;
        }

        /// <summary>
        /// Makes the given identifier compatible with the CSS standards.
        /// Underscore and NOT letter character may be the first character of the identifier.
        /// Unsupported characters may be replaced with hyphen-minus ('-').
        /// Whitespaces ('\xA0' is not treated as a whitespace) will be replaced with underscores ('_').
        /// NOTE: This method will NOT escape keywords 'initial', 'unset', 'inherit', 'default'
        ///       since CSS identifiers that are equal to them, are also incompatible with the standard.
        /// </summary>
        internal static string SanitizeClassName(string originalClassName)
        {
            if (string.IsNullOrWhiteSpace(originalClassName))
                throw new ArgumentException($"Specified class name for sanitation cannot be null, empty or whitespace only", $"originalClassName");

            // The result keeps the input's length. An invalid first char is replaced rather than
            // prefixed, so "1abc" gives "_abc".
            char[] chars = new char[originalClassName.Length];
            if (IsIdentStartChar(originalClassName[0]))
                chars[0] = originalClassName[0];
            else
                chars[0] = '_';

            for (int i = 1; i < originalClassName.Length; i++)
            {
                char ch = originalClassName[i];
                // Whitespace is tested before identifier chars, so "a b" gives "a_b" and "a.b"
                // gives "a-b".
                if (char.IsWhiteSpace(ch) && ch != '\xA0')
                    chars[i] = '_';
                else if (IsIdentChar(ch))
                    chars[i] = ch;
                else
                    chars[i] = '-';
            }

            return new string(chars);
        }

        /// <summary>
        /// Defines if provided character can be the first character of CSS identifier.
        /// </summary>
        private static bool IsIdentStartChar(char ch)
        {
            // Non-ASCII here means code 160 (U+00A0) and up. Codes 128 to 159 are rejected, and
            // digits are never allowed first.
            return ch == '_' || ch == '-' || CharClassifier.IsAsciiLetter(ch) || ch >= 160;
        }

        /// <summary>
        /// Defines if provided character can be the second or subsequent character of CSS identifier.
        /// </summary>
        private static bool IsIdentChar(char ch)
        {
            return ch == '_' || ch == '-' || CharClassifier.IsAsciiLetter(ch) || CharClassifier.IsDecimalDigit(ch) || ch >= 160;
        }
        #endregion

        #region Custom identifier
        /// <summary>
        /// https://www.w3.org/TR/css-values-3/#custom-idents
        /// 
        /// Custom CSS identifiers have a lot of limitations to avoid confusion with keywords.
        /// 1. Keywords of parent's css properties can't be re-used:
        ///    <custom-ident> = <ident>       except: initial | inherit | unset
        /// 2. "default" keyword is not allowed as well.
        /// </summary>
        internal static ErrorDetails ValidateCustomIdent(string value)
        {
            if (value == null)
                return new ErrorDetails(null, "Custom-ident cannot be NULL");

            if (value == string.Empty)
                return new ErrorDetails(null, "Custom-ident cannot be an empty string");

            if (TextDirectionAlt.bxfi(value))
                return new ErrorDetails(SubString.CreateFrom(value, 0), "Custom-ident cannot contain only whitespaces");

            // Lengths 1 and 2 return inside their blocks, which keeps the value[2] access below in
            // range.
            if (value.Length == 1)
            {
                if (!CharClassifier.IsNameStart(value[0]))
                    return new ErrorDetails(SubString.CreateFrom(value, 0), "1-character custom-ident should be a letter, a non-ASCII code point, or low-line");

                return null;
            }

            if (value.Length == 2)
            {
                // First (and only first) character of the 2-characters identifier may be hyphen

                if (value[0] == '-')
                {
                    // A 2-char ident starting with '-' needs a name-start char or a second '-', so
                    // "--" passes.
                    if (!(CharClassifier.IsNameStart(value[1]) || value[1] == '-'))
                        return new ErrorDetails(SubString.CreateFrom(value, 0), $"2-characters custom-ident, if it starts from a hyphen-minus, should have a 2nd character to be a hyphen-minus, letter, non-ASCII code point, or low-line, but not the '{value[1]}'");
                    return null;
                }

                if (CharClassifier.IsNameStart(value[0]))
                {
                    if (CharClassifier.IsNameChar(value[1]))
                        return null;
                    else
                        return new ErrorDetails(SubString.CreateFrom(value, 0), $"2-characters custom-ident, if it starts NOT from a hyphen-minus, should have a 1st character to be a hyphen-minus, letter, non-ASCII code point, or low-line, and a 2nd character to be the same, or additionally digit or hyphen-minus, while actually 1st char is '{value[0]}' and 2nd is '{value[1]}'");
                }

                return new ErrorDetails(SubString.CreateFrom(value, 0), $"2-characters custom-ident, if it starts NOT from a hyphen-minus, should have a 1st character to be a hyphen-minus, letter, non-ASCII code point, or low-line, and a 2nd character to be the same, or additionally digit or hyphen-minus, while actually 1st char is '{value[0]}' and 2nd is '{value[1]}'");
            }

            // From three chars on, the opening is judged by CharRules on the first three chars
            // together.
            if (!CharRules.IsNameContinuation(value[0], value[1], value[2]))
                return new ErrorDetails(SubString.CreateFrom(value, 0), $"First two or three chars of custom-ident are forming invalid start ('{value[0]}{value[1]}{value[2]}')");

            // Characters after the first one should be name characters
            for (int i = 1; i < value.Length; i++)
            {
                char ch = value[i];
                if (!CharClassifier.IsNameChar(ch))
                    return new ErrorDetails(SubString.Create(value, i, 1), $"Character '{ch}' is invalid at position {i}");
            }

            // Reserved words are compared case-insensitively after the character checks, so
            // "INHERIT" and "Default" are rejected too.
            if (string.Equals(value, "inherit", StringComparison.OrdinalIgnoreCase))
                return new ErrorDetails(SubString.CreateFrom(value, 0), "Custom-ident cannot have a reserved 'inherit' value");

            if (string.Equals(value, "initial", StringComparison.OrdinalIgnoreCase))
                return new ErrorDetails(SubString.CreateFrom(value, 0), "Custom-ident cannot have a reserved 'initial' value");

            if (string.Equals(value, "unset", StringComparison.OrdinalIgnoreCase))
                return new ErrorDetails(SubString.CreateFrom(value, 0), "Custom-ident cannot have a reserved 'unset' value");

            if (string.Equals(value, "default", StringComparison.OrdinalIgnoreCase))
                return new ErrorDetails(SubString.CreateFrom(value, 0), "Custom-ident cannot have a reserved 'default' value");

            return null;
        }
        #endregion

        #region Object identifier
        // https://www.w3.org/TR/css3-syntax/#typedef-ident-token refers to https://www.w3.org/TR/css3-syntax/#ident where are the details
        public static bool IsValidName(string name, bool strict)
        {
            if (TextDirectionAlt.bxfi(name))
                return false;

            // Whitespace are NOT allowed, exactly simple identifier should be provided (e.g.: "new css")
            if (!strict)
            {
                // Non-strict mode only rejects whitespace anywhere, so "1x" and "a.b-1" pass while
                // "new css" fails.
                foreach (char ch in name)
                {
                    if (char.IsWhiteSpace(ch))
                        return false;
                }

                return true;
            }

            // First char should be a Latin letter
            if (!CharClassifier.IsAsciiLetter(name[0]))
                return false;

            // In strict mode an ASCII letter comes first, then identifier chars, ':' or '.', so
            // "p.note:x" passes.
            for (int i = 1; i < name.Length; i++)
            {
                char ch = name[i];

                // For NOT first char: the dot ('.') is allowed, since identifier may contain tag identifiers.
                // The colon (':') is allowed as a separator for xmlns:attrb declarations, for example: verse:num="3"
                if (!(IsIdentChar(ch) || ch == ':' || ch == '.'))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Makes the given identifier ready for use.
        /// Only a Latin letter is permitted as the 1st character of the identifier; a leading whitespace may be replaced with an underscore ('_').
        /// Unsupported characters may be replaced with underscores ('_').
        /// </summary>
        public static string SanitizeIdentifier(string input, bool allowInvalidStart)
        {
            if (string.IsNullOrEmpty(input))
                throw new ArgumentException("Cannot sanitize a NULL or empty string", "input");

            char first = input[0];
            // With allowInvalidStart, only a whitespace first char is replaced. Any other
            // non-letter start, such as '1' or '_', is kept as is.
            if (!CharClassifier.IsAsciiLetter(first))
            {
                if (!allowInvalidStart)
                    throw new ArgumentException($"Cannot sanitize an input string '{input}', because it starts with invalid character '{first}', where only uppercase or lowercase Latin letter is permitted", "input");
                else if (char.IsWhiteSpace(first))
                    first = '_';
            }

            StringBuilder builder = StringBuilderPool.xwu(input.Length);
            builder.Append(first);

            // starting from the index 1, identifier characters, ':' and '.' are allowed.
            for (int i = 1; i < input.Length; i++)
            {
                char ch = input[i];
                // Every other invalid char becomes '_', so " a b" with allowInvalidStart gives
                // "_a_b". The length is unchanged.
                if (!(IsIdentChar(ch) || ch == ':' || ch == '.'))
                    builder.Append('_');
                else
                    builder.Append(ch);
            }
            return StringBuilderPool.xwu(builder);
        }
        #endregion
        #endregion
    }
