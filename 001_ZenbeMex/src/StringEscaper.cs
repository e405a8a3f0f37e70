using System;
using ZenbeMex;

/// <summary>
/// Экранирование строк.
/// </summary>
internal static class StringEscaper
{
    /// <summary>
    /// Вставляет экранирующий слэш в текст для двойных кавычек.
    /// </summary>
    /// <param name="value">Исходная строка.</param>
    /// <returns>Текст с экранирующими слэшами.</returns>
    public static string EscapeDoubleQuotes(string value)
    {
        return EscapeQuoted(value, '\"');
    }

    /// <summary>
    /// Вставляет экранирующий слэш в текст для одинарных кавычек.
    /// </summary>
    /// <param name="value">Исходная строка.</param>
    /// <returns>Текст с экранирующими слэшами.</returns>
    public static string EscapeSingleQuotes(string value)
    {
        return EscapeQuoted(value, '\'');
    }

    /// <summary>
    /// Вставляет экранирующий слэш в текст для заданной кавычки.
    /// </summary>
    /// <param name="string_value">Исходная строка.</param>
    /// <param name="quote_char">Кавычка.</param>
    /// <returns>Текст с экранирующими слэшами.</returns>
    private static string EscapeQuoted(string string_value, Char quote_char )
    {
        System.Text.StringBuilder _formatted_string = null;

        // A null input throws at Length, so callers must pass a string.
        for (int pi = 0; pi < string_value.Length; ++pi )
        {
            Char _current_char = string_value[pi];

            Boolean _escape_this_char = _current_char == '\\' || _current_char == quote_char;

            if (_escape_this_char || _current_char == '\n' || _current_char == '\r' || _current_char == '\f' )
            {
                if (_formatted_string == null)
                {
                    _formatted_string = new System.Text.StringBuilder();
                    // On the first character that needs escaping, the untouched prefix [0, pi) is
                    // copied in. Later characters then append in order. Example: "ab\"c" with
                    // quote '"' copies "ab" at pi = 2, then adds '\\' and '"', giving ab\"c.
                    _formatted_string.Append(string_value, 0, pi);
                }

                _formatted_string.Append('\\');
            }

            if (_formatted_string != null)
            {
                // Newline, carriage return and form feed are written as a hex code after the
                // backslash, not as the raw character.
                if (_current_char == '\n' || _current_char == '\r' || _current_char == '\f' )
                {
                    // Преобразуем эти символы в шестнадцатиричный вид
                    _formatted_string.Append(NumberFormatter3.FormatHex((int)_current_char));

                    // Looks ahead one character. At the last position (char)0 stands in, so no
                    // separator is added at the end.
                    Char _end = (string_value.Length - 1) > pi ? string_value[pi + 1] : (Char)0;
                    
                    // Ставим разделитель, если следом идёт пробельный символ.
                    if (StringHelper.IsWhiteSpace(_end) || _end == ' ')
                        _formatted_string.Append(' ');
                }
                else
                {
                    // Символы нормальные
                    _formatted_string.Append(_current_char);    
                }
            }
        }

        if (_formatted_string != null)
            return _formatted_string.ToString();
        else
            return string_value;
    }

    /// <summary>
    /// Экранирует строку для использования в качестве идентификатора.
    /// </summary>
    /// <param name="string_value">Исходная строка.</param>
    /// <returns>Экранированная строка.</returns>
    public static string EscapeIdentifier(string string_value)
    {
        // Input that StringHelper.IsValid rejects is returned unchanged, without escaping.
        if (!StringHelper.IsValid(string_value))
            return string_value;

        // One exact value is swapped for a fixed replacement before the general rules run.
        if (string_value == StringTable2.Lookup(-2076875419))
            return StringTable2.Lookup(-2076875363);

        System.Text.StringBuilder _formatted_string = null;

        int i = 0;

        // A leading '-' is kept as is and skipped. The "first character" rules then apply to the
        // character after it.
        if (string_value[0] == '-')
        {
            ++i;
        }
        
        Boolean _first = true; 

        Boolean _is_delimiter = false;

        for (; i < string_value.Length; ++i)
        {
            Char _current = string_value[i];

            Boolean _is_whitespace = StringHelper.IsWhiteSpace(_current);

            // Characters at or above 0x80, characters accepted by IsValid(int), and '_' are never
            // escaped. Punctuation and '-' pass unescaped only after the first checked position.
            Boolean _not_escape_char = _current >= '\x0080' || StringHelper.IsValid((int)_current) || _current == '_' ||
                !_first && (StringHelper.IsPunctuation((int)_current) || _current == '-');

            _first = false;

            if (!_not_escape_char)
            {
                if (_formatted_string == null)
                {
                    _formatted_string = new System.Text.StringBuilder();
                    _formatted_string.Append(string_value, 0, i);
                }

                _formatted_string.Append('\\');
                // An escaped character resets the delimiter state before it is written.
                _is_delimiter = false;
            }

            if (_formatted_string != null)
            {
                if (!_not_escape_char && _is_whitespace)
                {// Преобразуем эти символы в шестнадцатиричный вид
                    _formatted_string.Append(NumberFormatter3.FormatHexCode((int)_current));
                }
                else
                {
                    // A space goes in before an unescaped whitespace character that directly
                    // follows a hex-coded one.
                    if (_is_delimiter && _is_whitespace)
                    {// Вставляем разделитель
                        _formatted_string.Append(' ');
                    }

                    // Символы нормальные
                    _formatted_string.Append(_current);
                }
            }

            // Remembers whether this character was written as a hex code, for the next iteration.
            _is_delimiter = !_not_escape_char && _is_whitespace;
        }

        if (_formatted_string != null)
            return _formatted_string.ToString();
        else
            return string_value;
    }


    /// <summary>
    /// Не требует ли строка экранирования?
    /// </summary>
    /// <param name="data">Данные для проверки.</param>
    public static bool IsIdentifierSafe(string data)
    {
        // True exactly when escaping gives an equal string. It runs the whole escape to find out.
        return data == EscapeIdentifier(data);
    }
}
