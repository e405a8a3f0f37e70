/*
 * Models a CSS font-family value either as an ordered name list plus a generic family, or as one
 * of three shared keyword instances. Parse splits text on unquoted commas and cleans each name
 * through AddName. It then moves a last entry that cdhu maps to a kind other than cdhw() into the
 * generic family. FormatNames quotes names where needed and feeds GetFormattedNames, the
 * keyword-aware text method and WriteCss. Equality compares state, generic family and names in
 * order.
 */
using GalnoRas.Editor.HtmlCss.Serialization;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Represents CSS font-family
/// </summary>
/// <remarks><see href="https://developer.mozilla.org/en-US/docs/Web/CSS/font-family" /></remarks>
internal sealed partial class FontFamily5 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<FontFamily5>
{
    public const string Name = "font-family";

    /// <summary>
    /// 0 means an ordinary name list; 1, 2 and 3 are the inherit, initial and unset keywords.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte state;

    /// <summary>
    /// Left null by the private constructor, so the keyword instances have no list.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<string> names;

    /// <summary>
    /// Starts as FontFamilyKind.cdhw(), the value other methods compare against to decide whether a
    /// generic family is written.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FontFamilyKind genericFamily;

    public FontFamily5()
    {
        this.state = 0;
        this.names = new List<string>();
        this.genericFamily = FontFamilyKind.cdhw();
    }

    /// <summary>
    /// Unlike AddName, this stores the name exactly as given, without trimming or quote stripping.
    /// </summary>
    public FontFamily5(string oneFontName, FontFamilyKind genericFamily)
        : this()
    {
        if (string.IsNullOrWhiteSpace(oneFontName))
        {
            throw new ArgumentException("Font name is invalid", "oneFontName");
        }
        this.names.Add(oneFontName);
        this.genericFamily = genericFamily;
    }

    private FontFamily5(byte state)
    {
        this.state = state;
    }

    /// <summary>
    /// These are shared statics, so calling SetGenericFamily on one changes it for every holder.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontFamily5 Inherit = new FontFamily5(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontFamily5 Initial = new FontFamily5(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontFamily5 Unset = new FontFamily5(3);

    [SpecialName]
    public string PropertyName()
    {
        return Name;
    }

    [SpecialName]
    public bool IsValid()
    {
        return true;
    }

    [SpecialName]
    public CssValueKind __nfb9d046310cca442fefa2fb4()
    {
        return CssValueKind.None;
    }

    [SpecialName]
    public bool __n9b037eefa6ad24a08c8fa0b7()
    {
        if (state == 0 && genericFamily == FontFamilyKind.cdhw() && SequenceUtilities.IsNullOrEmpty<string>(names))
        {
            return true;
        }
        return false;
    }

    [SpecialName]
    public bool __n791e4493dbad0d69066f52db()
    {
        if (state >= 1 && state <= 3)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A name is quoted when cdhu maps it to a kind other than cdhw(), which keeps it apart from
    /// the unquoted generic family. It is also quoted when it holds any character that is not a
    /// letter or digit. For example, the names My Font and Arial give "My Font", Arial. QuoteType
    /// is cast straight to char, so its numeric value is the quote character itself.
    /// </summary>
    private string FormatNames(QuoteType quoteType)
    {
        StringBuilder stringBuilder = new StringBuilder();
        if (!SequenceUtilities.IsNullOrEmpty<string>(names))
        {
            foreach (string name in names)
            {
                bool needsQuotes = FontFamilyKind.cdhu(name) != FontFamilyKind.cdhw();
                if (!needsQuotes)
                {
                    for (int i = 0; i < name.Length; i++)
                    {
                        if (!char.IsLetterOrDigit(name[i]))
                        {
                            needsQuotes = true;
                            break;
                        }
                    }
                }
                if (needsQuotes)
                {
                    stringBuilder.Append(string.Format("{0}{1}{0}, ", (char)quoteType, name));
                }
                else
                {
                    stringBuilder.Append(name + ", ");
                }
            }
            // Each entry was appended with a two-character ", " suffix, which matches the 2 passed
            // here.
            StringBuilderUtils.RemoveLast(stringBuilder, 2);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Checks names before reading Count because the keyword instances hold a null list.
    /// </summary>
    public int NameCount()
    {
        if (SequenceUtilities.IsNullOrEmpty<string>(names))
        {
            return 0;
        }
        return names.Count;
    }

    /// <summary>
    /// Returns the live list, so changes a caller makes alter this instance.
    /// </summary>
    public List<string> GetNames()
    {
        if (__n791e4493dbad0d69066f52db())
        {
            throw new InvalidOperationException("This " + "font-family" + " instance is in Global state");
        }
        return names;
    }

    public string GetFormattedNames()
    {
        if (__n791e4493dbad0d69066f52db())
        {
            throw new InvalidOperationException("This " + "font-family" + " instance is in Global state");
        }
        return FormatNames(QuoteType.DoubleQuote);
    }

    /// <summary>
    /// Trims, strips leading and trailing single and double quotes, then trims again: " 'My Font' "
    /// becomes My Font, while inner quotes stay.
    /// </summary>
    public void AddName(string fontName)
    {
        if (string.IsNullOrWhiteSpace(fontName))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Font name"), "fontName");
        }
        names.Add(fontName.Trim().Trim(new char[] { '\'', '"' }).Trim());
    }

    public FontFamilyKind GetGenericFamily()
    {
        return this.genericFamily;
    }

    public void SetGenericFamily(FontFamilyKind genericFamily)
    {
        this.genericFamily = genericFamily;
    }

    [SpecialName]
    public string __n8b160fd812a032edac2bc60a()
    {
        byte value = state;
        if (value != 0)
        {
            if (value == 1)
            {
                return "inherit";
            }
            if (value == 2)
            {
                return "initial";
            }
            if (value == 3)
            {
                return "unset";
            }
        }
        else
        {
            string text = this.GetFormattedNames();
            if (genericFamily == FontFamilyKind.cdhw())
            {
                return text;
            }
            if (!string.IsNullOrEmpty(text))
            {
                text += ", ";
            }
            text += genericFamily.cdhv();
            return text;
        }
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", state));
    }

    public string ToCssString(IStringAttributes attributes)
    {
        StringBuilder stringBuilder = new StringBuilder();
        using (StringWriter stringWriter = new StringWriter(stringBuilder))
        {
            WriteCss(attributes, stringWriter);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Emits "font-family: value; ", with a leading tab and a trailing newline when the attributes
    /// ask for preserved layout. Names take their quote from GetClosingQuote, whereas
    /// GetFormattedNames always uses double quotes.
    /// </summary>
    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        if (attributes.GetIsPreserved())
        {
            writer.Write('\t');
        }
        writer.Write("font-family");
        writer.Write(": ");
        // Keyword instances write only their keyword text.
        if (__n791e4493dbad0d69066f52db())
        {
            writer.Write(__n8b160fd812a032edac2bc60a());
        }
        else
        {
            string text = this.FormatNames(attributes.GetClosingQuote());
            writer.Write(text);
            if (genericFamily != FontFamilyKind.cdhw())
            {
                if (!string.IsNullOrEmpty(text))
                {
                    writer.Write(", ");
                }
                writer.Write(genericFamily.cdhv());
            }
        }
        writer.Write("; ");
        if (attributes.GetIsPreserved())
        {
            writer.WriteLine();
        }
    }

    /// <summary>
    /// A single or double quote opens a name, and the next quote of either kind closes and adds it.
    /// Commas inside quotes stay in the name, unquoted commas end one, and blank segments are
    /// skipped. For 'My Font', Arial the names are My Font and Arial. An empty quoted name such as
    /// '' makes AddName throw.
    /// </summary>
    public static FontFamily5 Parse(string input)
    {
        if (string.IsNullOrWhiteSpace(input))
        {
            throw new ArgumentException("Input string cannot be NULL, empty or whitespace", "input");
        }
        FontFamily5 result = new FontFamily5();
        StringBuilder stringBuilder = StringBuilderPool.xwu();
        bool inQuotes = false;
        for (int i = 0; i < input.Length; i++)
        {
            char c = input[i];
            if (c == '"' || c == '\'')
            {
                if (!inQuotes)
                {
                    inQuotes = true;
                }
                else
                {
                    inQuotes = false;
                    result.AddName(stringBuilder.ToString().Trim());
                    StringBuilderUtils.Clear(stringBuilder);
                }
            }
            else if (c == ',')
            {
                if (inQuotes)
                {
                    stringBuilder.Append(c);
                }
                else
                {
                    if (!StringBuilderUtils.IsBlank(stringBuilder))
                    {
                        result.AddName(stringBuilder.ToString().Trim());
                    }
                    StringBuilderUtils.Clear(stringBuilder);
                }
            }
            else
            {
                stringBuilder.Append(c);
            }
        }
        if (!StringBuilderUtils.IsBlank(stringBuilder))
        {
            result.AddName(stringBuilder.ToString().Trim());
        }
        StringBuilderPool.xwu(stringBuilder);
        // A last entry that cdhu maps away from cdhw() becomes the generic family, so it is
        // written unquoted after the names rather than as a name.
        FontFamilyKind generic = FontFamilyKind.cdhu(result.names[result.names.Count - 1]);
        if (generic != FontFamilyKind.cdhw())
        {
            result.names.RemoveAt(result.names.Count - 1);
            result.SetGenericFamily(generic);
        }
        return result;
    }

    private static bool AreEqual(FontFamily5 left, FontFamily5 right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }
        if (ReferenceEquals(right, null) || ReferenceEquals(left, null))
        {
            return false;
        }
        // Equal only when state, generic family and names all agree; names are compared in
        // order.
        return left.state == right.state && left.genericFamily.Equals(right.genericFamily) && ListHelper.ListsEqual(left.names, right.names);
    }

    public bool Equals(FontFamily5 other)
    {
        return AreEqual(this, other);
    }

    /// <summary>
    /// This binds to Equals(object), so an IValueItem of any other type compares unequal.
    /// </summary>
    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        return Equals(other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        FontFamily5 other = obj as FontFamily5;
        return AreEqual(this, other);
    }

    public static bool operator ==(FontFamily5 left, FontFamily5 right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(FontFamily5 left, FontFamily5 right)
    {
        return !AreEqual(left, right);
    }

    public partial struct FontFamilyKind : IEquatable<FontFamilyKind>
    {
        /// <summary>
        /// Kinds are equal, and hash alike, exactly when this byte matches.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte value;

        private FontFamilyKind(byte value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return this.cdhv();
        }

        public bool Equals(FontFamilyKind other)
        {
            return value == other.value;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj is FontFamilyKind)
            {
                return Equals((FontFamilyKind)obj);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public static bool operator ==(FontFamilyKind left, FontFamilyKind right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(FontFamilyKind left, FontFamilyKind right)
        {
            return !left.Equals(right);
        }
    }
}
