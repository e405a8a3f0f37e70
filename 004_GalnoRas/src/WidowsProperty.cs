/*
 * Holds a value of the CSS widows property as a small immutable struct over a short. Positive
 * numbers are line counts, and -1, -2 and -3 stand for the inherit, initial and unset keywords.
 * The value 0, which is also default(WidowsProperty), is rendered like the default of 2. Revision
 * produces the CSS text, which both Serialize overloads pass to CssWriter under the name widows,
 * while equality and hashing use the raw short.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct WidowsProperty : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<WidowsProperty>
{
    public const string Name = "widows";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly short value;

    private WidowsProperty(short value)
    {
        this.value = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly WidowsProperty Default = new WidowsProperty(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly WidowsProperty Inherit = new WidowsProperty(-1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly WidowsProperty Initial = new WidowsProperty(-2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly WidowsProperty Unset = new WidowsProperty(-3);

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
            return true;
        }
    }

    public ValueKind Origin
    {
        get
        {
            return default(ValueKind);
        }
    }

    public bool HashKey
    {
        get
        {
            // True for 0 and 2, the two values that render as 2.
            if (this.value == 0)
            {
                return true;
            }
            return (this.value == 2);
        }
    }

    public bool IsStable
    {
        get
        {
            // True only for the keyword sentinels -1 to -3; every number, including 0, gives
            // false.
            if (this.value >= 0)
            {
                return false;
            }
            return (this.value >= -3);
        }
    }

    public string Revision
    {
        get
        {
            if ((this.value == 0) || (this.value == 2))
            {
                return 2.ToString(CultureInfo.InvariantCulture);
            }
            if (this.value == -1)
            {
                return "inherit";
            }
            if (this.value == -2)
            {
                return "initial";
            }
            if (this.value == -3)
            {
                return "unset";
            }
            // Reached only by negatives below -3, which neither the static fields nor FromPositive
            // produce.
            if (this.value <= 0)
            {
                throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.value));
            }
            return this.value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public string Serialize(FormatOptions options)
    {
        string name = Name;
        return CssWriter.WriteDeclaration(name, this.Revision, options);
    }

    public void Serialize(FormatOptions options, TextWriter writer)
    {
        string name = Name;
        CssWriter.WriteDeclaration(name, this.Revision, options, writer);
    }

    public bool Equals(WidowsProperty other)
    {
        // Compares the raw short, so default(WidowsProperty) with 0 is not equal to Default with
        // 2, even though both serialize as 2.
        return (this.value == other.value);
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Goes through Equals(object), so the result is true only when other is a boxed
        // WidowsProperty with the same value.
        return this.Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (!(obj is WidowsProperty))
        {
            return false;
        }
        return this.Equals((WidowsProperty)obj);
    }

    public override int GetHashCode()
    {
        return this.value.GetHashCode();
    }

    public static bool operator ==(WidowsProperty left, WidowsProperty right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(WidowsProperty left, WidowsProperty right)
    {
        return !left.Equals(right);
    }

    public static WidowsProperty FromPositive(short value)
    {
        // Zero and negatives are rejected so callers cannot produce the keyword sentinels; for
        // example, 3 is stored and serialized as 3, while 0 throws.
        if (value < 1)
        {
            throw new ArgumentOutOfRangeException("value", value, "Value should be strictly positive");
        }
        return new WidowsProperty(value);
    }
}
