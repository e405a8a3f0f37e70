/*
 * Holds the value of the CSS columns shorthand. It is either a global keyword stored as a byte
 * code, or a column-width and column-count pair stored with code 0. Revision builds the text from
 * whichever form applies, and both Serialize overloads pass that text to CssWriter under the fixed
 * property name. The setters refuse any part whose IsStable is true, so keywords live only at this
 * level. Equality compares the code and both parts. Instances come from the four static keyword
 * fields or from Create.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class ColumnsValue : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<ColumnsValue>
{
    public const string Name = "columns";
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte globalValue;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ColumnWidthValue width;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ColumnCountValue count;
    /// <summary>
    /// The keyword constructor leaves width and count at their default values.
    /// </summary>
    private ColumnsValue(byte globalValue)
    {
        this.globalValue = globalValue;
    }
    private ColumnsValue(ColumnWidthValue width, ColumnCountValue count)
    {
        this.width = width;
        this.count = count;
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ColumnsValue Auto = new ColumnsValue(0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ColumnsValue Inherit = new ColumnsValue(1);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ColumnsValue Initial = new ColumnsValue(2);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ColumnsValue Unset = new ColumnsValue(3);
    [SpecialName]
    public string Version()
    {
        return Name;
    }
    [SpecialName]
    public bool IsDeprecated()
    {
        return false;
    }
    [SpecialName]
    public ValueKind Origin()
    {
        return ValueKind.Shorthand;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool HashKey()
    {
        if (globalValue == 0 && width.HashKey())
        {
            return count.HashKey();
        }
        return false;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsStable()
    {
        return globalValue > 0;
    }
    public ColumnWidthValue GetWidth()
    {
        return width;
    }
    public void SetWidth(ColumnWidthValue value)
    {
        // A part whose IsStable is true is rejected with an ArgumentException naming the value
        // parameter, and the stored width stays unchanged.
        if (value.IsStable())
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "column-width"), "value");
        }
        width = value;
    }
    public ColumnCountValue GetCount()
    {
        return count;
    }
    public void SetCount(ColumnCountValue value)
    {
        if (value.IsStable())
        {
            throw new System.ArgumentException(string.Format("Specified {0} should not contain a Global value", "column-count"), "value");
        }
        count = value;
    }
    [SpecialName]
    public string Revision()
    {
        // For code 0 the case order matters. Both parts with HashKey true give "auto auto". Only
        // count true gives the width text alone, and only width true gives the count text alone.
        // Otherwise the count number comes first, then a space, then the width text; for example,
        // count 3 with width text W gives "3 W".
        switch (globalValue)
        {
        case 0:
            if (count.HashKey() && width.HashKey())
            {
                return "auto auto";
            }
            if (count.HashKey())
            {
                return width.Revision();
            }
            if (width.HashKey())
            {
                return count.Revision();
            }
            return count.GetNumber().ToString() + " " + width.Revision();
        case 1:
            return "inherit";
        case 2:
            return "initial";
        case 3:
            return "unset";
        default:
            // Only a code outside 0 to 3 reaches this case, and that code is placed in the
            // exception message.
            throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", globalValue));
        }
    }
    public string Serialize(FormatOptions options)
    {
        return CssWriter.WriteDeclaration(Name, Revision(), options);
    }
    public void Serialize(FormatOptions options, TextWriter writer)
    {
        CssWriter.WriteDeclaration(Name, Revision(), options, writer);
    }
    private static bool AreEqual(ColumnsValue left, ColumnsValue right)
    {
        // The reference check returns true when both sides are null or are the same instance.
        // After it, a single null side gives false.
        if ((object)left == right)
        {
            return true;
        }
        if ((object)right == null)
        {
            return false;
        }
        if ((object)left == null)
        {
            return false;
        }
        if (left.globalValue != right.globalValue)
        {
            return false;
        }
        // Parts are compared only after the codes match, using the parts' own == operators.
        return left.count == right.count && left.width == right.width;
    }
    public bool Equals(ColumnsValue other)
    {
        return AreEqual(this, other);
    }
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Other is typed as IVersionedItem, so this call binds to Equals(object), and any item
        // that is not a ColumnsValue compares unequal.
        return Equals(other);
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (!(obj is ColumnsValue))
        {
            return false;
        }
        return Equals((ColumnsValue)obj);
    }
    public static bool operator ==(ColumnsValue left, ColumnsValue right)
    {
        return AreEqual(left, right);
    }
    public static bool operator !=(ColumnsValue left, ColumnsValue right)
    {
        return !AreEqual(left, right);
    }
    public static ColumnsValue Create(CssLength2 length, byte columnCount)
    {
        return new ColumnsValue(ColumnWidthValue.FromLength(length), ColumnCountValue.FromNumber(columnCount));
    }
}
