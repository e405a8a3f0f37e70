/*
 * A CSS size value that stores a one-byte kind tag and a CssLength2. The kind is 0 for auto, 1 for
 * a length, and 2, 3 and 4 for inherit, initial and unset. Only kind 1 carries a real length; the
 * keyword instances hold CssLength2.Empty. Revision turns the tag into CSS text, which the
 * ToString overloads pass to CssWriter together with Name. Equality and hashing use both fields.
 * Length values come from FromLength, and keyword values come from the static fields.
 */
using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal struct SizeValue : IIdentityItem, IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<SizeValue>
{
    public const string Name = "top";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 length;

    private SizeValue(byte kind)
    {
        this.kind = kind;
        // Keyword instances share CssLength2.Empty, so two instances of the same keyword compare
        // equal field by field.
        length = CssLength2.Empty;
    }

    private SizeValue(CssLength2 length)
    {
        // This constructor always produces a length-bearing value of kind 1.
        kind = 1;
        this.length = length;
    }

    public static readonly SizeValue Auto = new SizeValue(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly SizeValue Inherit = new SizeValue(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly SizeValue Initial = new SizeValue(3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly SizeValue Unset = new SizeValue(4);

    public string Version
    {
        get
        {
            return Name;
        }
    }

    public bool IsDeprecated
    {
        get
        {
            return false;
        }
    }

    public ValueKind Origin
    {
        get
        {
            return ValueKind.Top;
        }
    }

    /// <summary>
    /// This is true only for Auto, whose kind is 0.
    /// </summary>
    public bool HashKey
    {
        get
        {
            SizeValue value = this;
            bool result = value.kind == 0;
            return result;
        }
    }

    /// <summary>
    /// This is true for the three global keywords, kinds 2 through 4, and false for auto and
    /// lengths.
    /// </summary>
    public bool IsStable
    {
        get
        {
            SizeValue value = this;
            bool result = value.kind >= 2 && value.kind <= 4;
            return result;
        }
    }

    /// <summary>
    /// This is true only for kind 1, the single case where Key can be read.
    /// </summary>
    public bool IsEqual
    {
        get
        {
            SizeValue value = this;
            bool result = value.kind == 1;
            return result;
        }
    }

    public CssLength2 Key
    {
        get
        {
            SizeValue value = this;
            // Reading Key on auto or a keyword throws, so callers must check IsEqual first.
            if (value.IsEqual)
            {
                SizeValue value2 = this;
                CssLength2 result = value2.length;
                return result;
            }
            throw new InvalidOperationException("Current value is not a length-defined");
        }
    }

    public string Revision
    {
        get
        {
            byte b = kind;
            // For example, Initial yields "initial", while kind 1 yields the length's own ToString
            // text.
            switch (b)
            {
                case 0:
                    return "auto";
                case 1:
                    return length.ToString();
                case 2:
                    return "inherit";
                case 3:
                    return "initial";
                case 4:
                    return "unset";
                default:
                    throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", b));
            }
        }
    }

    public string ToString(FormatOptions options)
    {
        string name = Name;
        SizeValue value = this;
        string formal = value.Revision;
        FormatOptions options2 = options;
        // The declaration name comes from Name, and the value text comes from Revision.
        string result = CssWriter.Write(name, formal, options2);
        return result;
    }

    public void ToString(FormatOptions options, TextWriter writer)
    {
        string name = Name;
        string formal = Revision;
        FormatOptions options2 = options;
        TextWriter writer2 = writer;
        CssWriter.Write(name, formal, options2, writer2);
    }

    public bool Equals(SizeValue other)
    {
        SizeValue value = this;
        // Both the kind and the length must match. For keywords, both lengths are Empty, so only
        // the kind decides.
        if (value.kind == other.kind)
        {
            SizeValue value2 = this;
            bool result = value2.length == other.length;
            return result;
        }
        return false;
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        SizeValue value = this;
        // The argument is routed through the object overload, so only an IVersionedItem that is a
        // boxed SizeValue can compare equal.
        object boxed = other;
        bool result = value.Equals(boxed);
        return result;
    }

    public override bool Equals(object obj)
    {
        object obj1 = obj;
        if (obj1 is null)
        {
            return false;
        }
        object obj2 = obj;
        if (obj2 is SizeValue)
        {
            SizeValue value = this;
            SizeValue other = (SizeValue)obj;
            bool result = value.Equals(other);
            return result;
        }
        return false;
    }

    public override int GetHashCode()
    {
        byte b = kind;
        // The kind is multiplied by 397 and XORed with the length hash. Equal values share both
        // fields and therefore hash alike.
        int num = b.GetHashCode() * 397;
        CssLength2 f = length;
        int result = num ^ f.GetHashCode();
        return result;
    }

    public static bool operator ==(SizeValue left, SizeValue right)
    {
        SizeValue other = right;
        bool result = left.Equals(other);
        return result;
    }

    public static bool operator !=(SizeValue left, SizeValue right)
    {
        SizeValue other = right;
        bool result = !left.Equals(other);
        return result;
    }

    public static SizeValue FromLength(CssLength2 length)
    {
        // A length whose unit is 0 is rejected, so every kind 1 value carries a nonzero unit.
        if (length.GetUnit() == 0)
        {
            throw new ArgumentOutOfRangeException("length");
        }
        CssLength2 f = length;
        SizeValue result = new SizeValue(f);
        return result;
    }
}
