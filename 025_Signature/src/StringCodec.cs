/*
 * Declares, with no bodies, the string operations a concrete codec must supply. These cover
 * character and delimiter accessors, pair and array concatenation, two quoting overloads,
 * encoding, escaping and unescaping, normalizing and reversing. They also cover prefix, suffix and
 * newline text, plus empty and space tests. Null handling and every result come from the subclass.
 */
using System;

internal abstract class StringCodec
{
    public abstract char GetFirstChar();
    public abstract char EqualityDelimiter();
    public abstract char GetThirdChar();
    public abstract char GetFourthChar();
    public abstract String ConcatPair(String value1, String value2);
    public abstract String ConcatAll(String[] source);
    public abstract String AddQuotes(String value1, String value2);
    public abstract String Encode(String value);
    public abstract String AddQuotes(String value);
    public abstract String Escape(String source);
    public abstract String Unescape(String source);
    public abstract String Normalize(String source);
    public abstract Char[] GetDelimiters();
    public abstract Char[] GetSpecialChars();
    public abstract String Reverse(String value);
    public abstract String GetPrefix();
    public abstract String GetSuffix();
    public abstract String NewLineChar();
    public abstract bool IsEmptyString(String value);
    public abstract bool IsSpaceValue(String value);
}
