/*
 * Models a font-family list: named families are kept in order in _values, and an optional generic
 * family is kept apart and always emitted last. Values come from the constructors, AddValue, or
 * Parse, which splits a comma list while honouring quotes and lifts a trailing generic keyword out
 * of the list. Text and Serialize both format the names through FormatValues and then append the
 * generic keyword with a separator. Equality compares the generic family and the name lists,
 * ignoring reference identity.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed partial class FontFamilyValue : ICssValue, IEquatable<FontFamilyValue>, ITextSerializer
{
    /// <summary>
    /// Holds only named families; a generic keyword is never left here by the constructors or
    /// Parse.
    /// </summary>
    private readonly List<string> _values;
    /// <summary>
    /// GenericFamily.None means no generic family is present.
    /// </summary>
    private GenericFamily _genericFamily;

    public FontFamilyValue()
    {
        _values = new List<string>();
        _genericFamily = GenericFamily.None;
    }

    /// <summary>
    /// A value recognized as a generic keyword is stored only as the generic family, leaving the
    /// list empty. Unlike AddValue, any other value is added without trimming.
    /// </summary>
    public FontFamilyValue(string value) : this()
    {
        if (TextFlow.IsNullOrWhiteSpace(value))
        {
            throw new ArgumentException(StringTable.Lookup(678561424), StringTable.Lookup(678561533));
        }
        GenericFamily family = GenericFamily.FromKeyword(value);
        if (family != GenericFamily.None)
        {
            _genericFamily = family;
            return;
        }
        _values.Add(value);
    }

    /// <summary>
    /// Three cases apply. A non-keyword value is added to the list and the explicit family is
    /// stored, even if it is None. A keyword value with None passed becomes the family. A keyword
    /// value with an explicit family is dropped and the explicit family wins.
    /// </summary>
    public FontFamilyValue(string value, GenericFamily genericFamily) : this()
    {
        if (TextFlow.IsNullOrWhiteSpace(value))
        {
            throw new ArgumentException(StringTable.Lookup(678561424), StringTable.Lookup(678561482));
        }
        GenericFamily parsedFamily = GenericFamily.FromKeyword(value);
        if (parsedFamily == GenericFamily.None)
        {
            _values.Add(value);
            _genericFamily = genericFamily;
            return;
        }
        if (genericFamily == GenericFamily.None)
        {
            _genericFamily = parsedFamily;
            return;
        }
        _genericFamily = genericFamily;
    }

    public CssProperty Property
    {
        get { return CssProperty.Padding; }
    }

    public bool IsEmpty
    {
        get { return _values.Count == 0 && _genericFamily == GenericFamily.None; }
    }

    /// <summary>
    /// Each name is quoted when it holds any character that is not a letter or digit, so a name
    /// with spaces or a hyphen is quoted, while a plain word is quoted only when alwaysQuote is
    /// set. The separator goes before every entry but the first.
    /// </summary>
    private string FormatValues(QuoteStyle quoteStyle, bool alwaysQuote)
    {
        // An empty list returns at once, so no pooled builder is rented.
        if (EnumerableExtensions.IsEmptySequence<string>(_values))
        {
            return string.Empty;
        }
        StringBuilder builder = StringBuilderPool.RentBuilder();
        for (int i = 0; i < _values.Count; i++)
        {
            string value = _values[i];
            bool needsQuotes = false;
            foreach (char c in value)
            {
                if (!char.IsLetterOrDigit(c))
                {
                    needsQuotes = true;
                    break;
                }
            }
            if (i > 0)
            {
                builder.Append(StringTable.Lookup(678439662));
            }
            if (needsQuotes || alwaysQuote)
            {
                builder.Append(QuoteStyle.Quote(value, quoteStyle));
            }
            else
            {
                builder.Append(value);
            }
        }
        // Hands the builder back to the pool and yields the built string.
        return StringBuilderPool.ReturnBuilder(builder);
    }

    public int GetValueCount()
    {
        if (!EnumerableExtensions.IsEmptySequence<string>(_values))
        {
            return _values.Count;
        }
        return 0;
    }

    /// <summary>
    /// Returns the live list, so a caller's changes alter this instance and its equality.
    /// </summary>
    public List<string> GetValues()
    {
        return _values;
    }

    public string GetFormattedValues()
    {
        return FormatValues(QuoteStyle.DoubleQuote, false);
    }

    public void AddValue(string value)
    {
        if (TextFlow.IsNullOrWhiteSpace(value))
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678561479)), StringTable.Lookup(678561495));
        }
        // Trims whitespace, strips any leading or trailing single or double quotes, then trims
        // again, so `  "Open Sans" ` is stored as `Open Sans`. Blank input throws
        // ArgumentException.
        _values.Add(value.Trim().Trim(new char[] { '\'', '"' }).Trim());
    }

    public GenericFamily GetGenericFamily()
    {
        return _genericFamily;
    }

    public void SetGenericFamily(GenericFamily genericFamily)
    {
        _genericFamily = genericFamily;
    }

    public string Text
    {
        get
        {
            // Uses double quotes and quotes only the names that need it, unlike Serialize.
            string text = GetFormattedValues();
            if (_genericFamily == GenericFamily.None)
            {
                return text;
            }
            // The separator is added only when names exist, so a generic-only value yields just
            // the keyword.
            if (!string.IsNullOrEmpty(text))
            {
                text += StringTable.Lookup(678439662);
            }
            text += _genericFamily.GetKeyword();
            return text;
        }
    }

    /// <summary>
    /// Routes through the writer overload via a StringWriter over a local builder, so both
    /// overloads produce identical text.
    /// </summary>
    public string Serialize(LayoutState state)
    {
        StringBuilder builder = new StringBuilder();
        using (StringWriter writer = new StringWriter(builder))
        {
            Serialize(state, writer);
        }
        return builder.ToString();
    }

    /// <summary>
    /// In compact mode the declaration gets a leading tab and a trailing newline. Names are always
    /// quoted here, using the state's cached quote style.
    /// </summary>
    public void Serialize(LayoutState state, TextWriter writer)
    {
        if (state.GetIsCompact())
        {
            writer.Write('\t');
        }
        writer.Write(Property.GetName());
        writer.Write(StringTable.Lookup(678474366));
        string values = FormatValues(state.GetCachedFormat(), true);
        writer.Write(values);
        if (_genericFamily != GenericFamily.None)
        {
            if (!string.IsNullOrEmpty(values))
            {
                writer.Write(StringTable.Lookup(678439662));
            }
            writer.Write(_genericFamily.GetKeyword());
        }
        writer.Write(StringTable.Lookup(678561324));
        if (state.GetIsCompact())
        {
            writer.WriteLine();
        }
    }

    /// <summary>
    /// Runs a one-pass state machine. Either quote character opens or closes a quoted name, and the
    /// two need not match. A closing quote adds the buffered text as a value, so an empty pair of
    /// quotes reaches AddValue blank and throws. Commas inside quotes are kept, and outside quotes
    /// they flush a non-blank buffer.
    /// </summary>
    public static FontFamilyValue Parse(string text)
    {
        if (TextFlow.IsNullOrWhiteSpace(text))
        {
            throw new ArgumentException(StringTable.Lookup(678561339), StringTable.Lookup(678561388));
        }
        FontFamilyValue result = new FontFamilyValue();
        StringBuilder builder = StringBuilderPool.RentBuilder();
        bool inQuotes = false;
        foreach (char c in text)
        {
            if (c == '"' || c == '\'')
            {
                if (!inQuotes)
                {
                    inQuotes = true;
                }
                else
                {
                    inQuotes = false;
                    result.AddValue(builder.ToString().Trim());
                    StringBuilderHelpers.Clear(builder);
                }
            }
            else if (c == ',')
            {
                if (inQuotes)
                {
                    builder.Append(c);
                }
                else
                {
                    // After a closing quote the buffer is already cleared, so the following comma
                    // adds nothing and no duplicate appears.
                    if (!StringBuilderHelpers.IsBlank(builder))
                    {
                        result.AddValue(builder.ToString().Trim());
                    }
                    StringBuilderHelpers.Clear(builder);
                }
            }
            else
            {
                builder.Append(c);
            }
        }
        // Flushes the final unquoted name, which has no trailing comma.
        if (!StringBuilderHelpers.IsBlank(builder))
        {
            result.AddValue(builder.ToString().Trim());
        }
        StringBuilderPool.ReturnBuilder(builder);
        // Only the last entry is checked, so a generic keyword earlier in the list stays a plain
        // name.
        if (result._values.Count > 0)
        {
            GenericFamily family = GenericFamily.FromKeyword(result._values[result._values.Count - 1]);
            if (family != GenericFamily.None)
            {
                result._values.RemoveAt(result._values.Count - 1);
                result.SetGenericFamily(family);
            }
        }
        return result;
    }

    /// <summary>
    /// Two nulls or the same reference are equal, and exactly one null is unequal. Otherwise the
    /// generic families must match and the lists must satisfy ContainSameItems.
    /// </summary>
    private static bool AreEqual(FontFamilyValue left, FontFamilyValue right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }
        if (ReferenceEquals(right, null) || ReferenceEquals(left, null))
        {
            return false;
        }
        return left._genericFamily.Equals(right._genericFamily) && EnumerableExtensions.ContainSameItems<string>(left._values, right._values);
    }

    public bool Equals(FontFamilyValue other)
    {
        return AreEqual(this, other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // The as-cast turns any other type into null, which AreEqual reports as unequal.
        return AreEqual(this, obj as FontFamilyValue);
    }

    public static bool operator ==(FontFamilyValue left, FontFamilyValue right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(FontFamilyValue left, FontFamilyValue right)
    {
        return !AreEqual(left, right);
    }

    public partial struct GenericFamily : IEquatable<GenericFamily>
    {
        /// <summary>
        /// Equality and hashing depend only on this byte, and ToString returns the keyword.
        /// </summary>
        private readonly byte _value;

        private GenericFamily(byte value)
        {
            _value = value;
        }

        public override string ToString()
        {
            return GetKeyword();
        }

        public bool Equals(GenericFamily other)
        {
            return _value == other._value;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            return obj is GenericFamily && Equals((GenericFamily)obj);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public static bool operator ==(GenericFamily left, GenericFamily right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(GenericFamily left, GenericFamily right)
        {
            return !left.Equals(right);
        }
    }
}
