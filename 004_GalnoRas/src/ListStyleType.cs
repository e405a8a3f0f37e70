/*
 * Holds a CSS list-style-type value in one of six forms tagged by the kind byte: 0 a keyword, 1 a
 * custom string, 2 none, 3 inherit, 4 initial, 5 unset. Because every constructor is private,
 * instances come from the static fields or from the FromKeyword and FromCustomString factories.
 * Revision turns the tagged value into CSS text, and both Serialize overloads pass that text,
 * quoted when custom, to CssWriter.WriteProperty under the name list-style-type. Equality and
 * hashing compare kind, keyword and custom string together, while the nested ListStyleKeyword
 * struct wraps one byte per keyword.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Represents the list-style-type property.
/// </summary>
internal sealed class ListStyleType : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<ListStyleType>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStyleType None=new ListStyleType(value:2);
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStyleType Circle=new ListStyleType(ListStyleKeyword.Circle);
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStyleType Inherit=new ListStyleType(value:3);
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStyleType Initial=new ListStyleType(value:4);
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStyleType Unset=new ListStyleType(value:5);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ListStyleKeyword keyword;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string customString;
    
    private ListStyleType(byte value)
    {
        kind=value;
        keyword=ListStyleKeyword.Disc;
    }
    
    private ListStyleType(ListStyleKeyword type)
    {
        kind=0;
        keyword=type;
    }
    
    private ListStyleType(string value)
    {
        kind=1;
        customString=value;
    }

    /// <summary>
    /// Gets the name of the property.
    /// </summary>
    public const string Name="list-style-type";

    public string Version=>Name;

    public bool IsDeprecated=>true;

    public ValueKind Origin=>default(ValueKind);

    public bool IsKeyword()
    {
        return kind==0;
    }

    public bool IsCustom()
    {
        return kind==1;
    }

    public ListStyleKeyword GetKeyword()
    {
        return keyword;
    }

    public string GetCustomString()
    {
        return customString;
    }

    public bool HashKey
    {
        get
        {
            // True only for the Circle keyword; custom strings, other keywords and the non-keyword
            // kinds give false.
            return kind==0 && keyword==ListStyleKeyword.Circle;
        }
    }

    /// <summary>
    /// Checks whether the value is a predefined value.
    /// </summary>
    public bool IsStable
    {
        get
        {
            // Covers inherit, initial and unset. None is kind 2 and lies outside the range, so it
            // returns false.
            return 3<=kind && kind<=5;
        }
    }

    /// <summary>
    /// Converts the value to a string.
    /// </summary>
    public string Revision
    {
        get
        {
            if(0==kind)
                return keyword.ToCssString();
            if(1==kind)
                return customString;
            if(2==kind)
                return "none";
            if(3==kind)
                return "inherit";
            if(4==kind)
                return "initial";
            if(5==kind)
                return "unset";
            // Reached only if kind is above 5, while every constructor call in this class passes 0
            // through 5.
            throw new InvalidOperationException($"Unexpected value '{kind}' has occurred");
        }
    }

    /// <summary>
    /// Serializes the property, represented by this object.
    /// </summary>
    /// <param name="settings">Provides the parsing settings.</param>
    public string Serialize(FormatOptions settings)
    {
        string valueText;
        // A custom string is wrapped in the quote character from the settings, so customString abc
        // with a double-quote setting is written as abc inside double quotes. Every other kind is
        // written bare.
        if(IsCustom())
        {
            var quote=(char)settings.GetQuote();
            valueText=quote+Revision+quote;
        }
        else
        {
            valueText=Revision;
        }

        return CssWriter.WriteProperty(Name, valueText, settings);
    }

    /// <summary>
    /// Serializes the property, represented by this object.
    /// </summary>
    /// <param name="settings">Provides the parsing settings.</param>
    /// <param name="writer">Provides target writer to write text.</param>
    public void Serialize(FormatOptions settings, System.IO.TextWriter writer)
    {
        // Builds the same value text as the string-returning overload, but writes the result
        // straight to the writer.
        string valueText;
        if(IsCustom())
        {
            var quote=(char)settings.GetQuote();
            valueText=quote+Revision+quote;
        }
        else
        {
            valueText=Revision;
        }

        CssWriter.WriteProperty(Name, valueText, settings, writer);
    }

    private static bool AreEqual(ListStyleType left, ListStyleType right)
    {
        // Handles the same-instance case, including two nulls, before the null checks, so null
        // equals null but never a non-null value.
        if(ReferenceEquals(left, right))
            return true;

        if(right is null)
            return false;

        if(left is null)
            return false;

        // Custom strings compare ordinally, so custom Abc and abc are unequal.
        return left.kind==right.kind && left.keyword==right.keyword && string.Equals(left.customString, right.customString, StringComparison.Ordinal);
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Routes through Equals(object), so an IVersionedItem that is not a ListStyleType compares
        // unequal.
        return Equals((object)other);
    }

    /// <inheritdoc/>
    public bool Equals(ListStyleType other)
    {
        return AreEqual(this, other);
    }

    /// <inheritdoc/>
    public override bool Equals(object obj)
    {
        if(obj is null)
            return false;

        // Any other type becomes null through the as cast, and AreEqual then returns false.
        return AreEqual(this, obj as ListStyleType);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // Combines the same three fields that AreEqual compares, so values that compare equal also
        // hash alike.
        return ((kind.GetHashCode()*397^keyword.GetHashCode())*397)^(customString is null ? 0 : customString.GetHashCode());
    }

    public static bool operator==(ListStyleType left, ListStyleType right)
    {
        return AreEqual(left, right);
    }

    public static bool operator!=(ListStyleType left, ListStyleType right)
    {
        return !AreEqual(left, right);
    }

    public static ListStyleType FromKeyword(ListStyleKeyword value)
    {
        return new ListStyleType(value);
    }

    public static ListStyleType FromCustomString(string customString)
    {
        // Rejects any string that the helper reports as whitespace-only by throwing
        // ArgumentException before an instance is built.
        if(TextDirectionHelper.IsWhiteSpaceOnly(customString))
            throw new ArgumentException("Specified string should not be NULL, empty or whitespace", nameof(customString));
        return new ListStyleType(customString);
    }

    internal struct ListStyleKeyword : IEquatable<ListStyleKeyword>
    {
        /// <summary>
        /// Each keyword is a single byte, from 0 for Disc through 15 for Hiragana. A
        /// default(ListStyleKeyword) therefore holds 0 and equals Disc.
        /// </summary>
        private ListStyleKeyword(byte value)
        {
            this.value=value;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword Disc=new ListStyleKeyword(value:0);
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword Circle=new ListStyleKeyword(value:1);
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword Square=new ListStyleKeyword(value:2);
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword Decimal=new ListStyleKeyword(value:3);
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword DecimalLeadingZero=new ListStyleKeyword(value:4);
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword LowerRoman=new ListStyleKeyword(value:5);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword UpperRoman=new ListStyleKeyword(value:6);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword LowerGreek=new ListStyleKeyword(value:7);
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword LowerLatin=new ListStyleKeyword(value:8);
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword UpperLatin=new ListStyleKeyword(value:9);
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword Armenian=new ListStyleKeyword(value:10);
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword Georgian=new ListStyleKeyword(value:11);
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword LowerAlpha=new ListStyleKeyword(value:12);
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword UpperAlpha=new ListStyleKeyword(value:13);
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword CjkIdeographic=new ListStyleKeyword(value:14);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ListStyleKeyword Hiragana=new ListStyleKeyword(value:15);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte value;

        /// <inheritdoc />
        public bool Equals(ListStyleKeyword other)
        {
            return value==other.value;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if(obj is null)
                return false;

            // Boxed values of any other type, including ListStyleType, return false.
            return obj is ListStyleKeyword&&Equals((ListStyleKeyword)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        /// <inheritdoc />
        public static bool operator==(ListStyleKeyword left, ListStyleKeyword right)
        {
            // Compares the byte directly, which gives the same answer as Equals(ListStyleKeyword).
            return left.value==right.value;
        }

        /// <inheritdoc />
        public static bool operator!=(ListStyleKeyword left, ListStyleKeyword right)
        {
            return left.value!=right.value;
        }
    }
}
