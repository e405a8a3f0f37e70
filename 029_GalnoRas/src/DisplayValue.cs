/*
 * Represents one value of the CSS display property as a small immutable struct wrapping a byte
 * from 0 to 19. The twenty static instances are the only values the shown code creates.
 * TryFromKeyword turns a case-insensitive keyword into one of them, and Description turns one back
 * into its lower-case keyword, which both Serialize overloads pass to MarkupWriter under the
 * property name "display". The group predicates split the values into five consecutive byte
 * ranges. Equality, hashing and the operators all compare only the byte.
 */
using System;
using System.IO;

internal struct DisplayValue : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<DisplayValue>
{
    /// <summary>
    /// The constructor is private, so outside code cannot make arbitrary bytes. Every value comes
    /// from the static fields, from TryFromKeyword, or from default(DisplayValue), whose byte 0
    /// makes it equal to Value0 ("inline").
    /// </summary>
    private DisplayValue(byte value)
    {
        this.value = value;
    }

    /// <summary>
    /// Value0 through Value19 hold bytes 0 to 19 in the same order as the cases of Description and
    /// the checks in TryFromKeyword. Renumbering one field means changing those places and the
    /// group ranges too.
    /// </summary>
    public static readonly DisplayValue Value0 = new DisplayValue(0);

    public static readonly DisplayValue Value1 = new DisplayValue(1);

    public static readonly DisplayValue Value2 = new DisplayValue(2);

    public static readonly DisplayValue Value3 = new DisplayValue(3);

    public static readonly DisplayValue Value4 = new DisplayValue(4);

    public static readonly DisplayValue Value5 = new DisplayValue(5);

    public static readonly DisplayValue Value6 = new DisplayValue(6);

    public static readonly DisplayValue Value7 = new DisplayValue(7);

    public static readonly DisplayValue Value8 = new DisplayValue(8);

    public static readonly DisplayValue Value9 = new DisplayValue(9);

    public static readonly DisplayValue Value10 = new DisplayValue(10);

    public static readonly DisplayValue Value11 = new DisplayValue(11);

    public static readonly DisplayValue Value12 = new DisplayValue(12);

    public static readonly DisplayValue Value13 = new DisplayValue(13);

    public static readonly DisplayValue Value14 = new DisplayValue(14);

    public static readonly DisplayValue Value15 = new DisplayValue(15);

    public static readonly DisplayValue Value16 = new DisplayValue(16);

    public static readonly DisplayValue Value17 = new DisplayValue(17);

    public static readonly DisplayValue Value18 = new DisplayValue(18);

    public static readonly DisplayValue Value19 = new DisplayValue(19);

    /// <summary>
    /// A null or an object of any other type gives false. A boxed DisplayValue is unboxed and
    /// compared by byte, so a boxed Value15 equals another boxed Value15.
    /// </summary>
    public override bool Equals(object other)
    {
        return other != null && other is DisplayValue && this.Equals((DisplayValue)other);
    }

    /// <summary>
    /// Every instance shares this property name, which matches the Name constant and the first
    /// argument to MarkupWriter in Serialize.
    /// </summary>
    public string Keyword
    {
        get
        {
            return "display";
        }
    }

    /// <summary>
    /// Always false, whatever the byte.
    /// </summary>
    public bool HasContent
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Every display value reports the Keyword kind regardless of its byte.
    /// </summary>
    public ValueKind2 Kind
    {
        get
        {
            return ValueKind2.Keyword;
        }
    }

    /// <summary>
    /// True only for byte 0, which Description renders as "inline", the initial value of the CSS
    /// display property.
    /// </summary>
    public bool IsInitialValue
    {
        get
        {
            return this.value == 0;
        }
    }

    /// <summary>
    /// Covers bytes 0 to 3: inline, block, inline-block and inline-flex. The field is an unsigned
    /// byte, so no lower bound check is needed.
    /// </summary>
    public bool IsGroupOne()
    {
        return this.value <= 3;
    }

    /// <summary>
    /// Only byte 4, which is table.
    /// </summary>
    public bool IsGroupTwo()
    {
        return this.value == 4;
    }

    /// <summary>
    /// Covers bytes 5 through 14: inline-table, the table part values from table-row-group to
    /// table-caption, and flow-root.
    /// </summary>
    public bool IsGroupThree()
    {
        return this.value > 4 && this.value <= 14;
    }

    /// <summary>
    /// Covers bytes 15 and 16, which are flex and grid.
    /// </summary>
    public bool IsGroupFour()
    {
        return this.value > 14 && this.value <= 16;
    }

    /// <summary>
    /// Covers bytes 17 to 19: list-item, run-in and contents. Unlike the other four group checks
    /// this one is a property, not a method. Together the five ranges cover each byte from 0 to 19
    /// exactly once.
    /// </summary>
    public bool IsGroupFive
    {
        get
        {
            return this.value >= 17 && this.value <= 19;
        }
    }

    /// <summary>
    /// Maps the byte to its lower-case CSS keyword; for example, byte 12 gives "table-cell". Any
    /// byte above 19 throws InvalidOperationException with the byte in the message. Adding a value
    /// therefore needs a new case here, a new field, a new check in TryFromKeyword and a group
    /// range.
    /// </summary>
    public string Description
    {
        get
        {
            switch (this.value)
            {
                case 0:
                    return "inline";
                case 1:
                    return "block";
                case 2:
                    return "inline-block";
                case 3:
                    return "inline-flex";
                case 4:
                    return "table";
                case 5:
                    return "inline-table";
                case 6:
                    return "table-row-group";
                case 7:
                    return "table-header-group";
                case 8:
                    return "table-footer-group";
                case 9:
                    return "table-row";
                case 10:
                    return "table-column-group";
                case 11:
                    return "table-column";
                case 12:
                    return "table-cell";
                case 13:
                    return "table-caption";
                case 14:
                    return "flow-root";
                case 15:
                    return "flex";
                case 16:
                    return "grid";
                case 17:
                    return "list-item";
                case 18:
                    return "run-in";
                case 19:
                    return "contents";
                default:
                    throw new InvalidOperationException(string.Format("The DisplayType value ({0}) is outside the range of defined enumeration values. This indicates an internal implementation error that should be reported to the development team.", this.value));
            }
        }
    }

    /// <summary>
    /// Returns the text produced by MarkupWriter.RenderTag for the property "display" and this
    /// value's keyword; state is passed through unchanged.
    /// </summary>
    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag("display", this.Description, state);
    }

    /// <summary>
    /// Works like the other overload, but streams through MarkupWriter.WriteTag into writer instead
    /// of returning a string. An out-of-range byte would throw from Description before anything is
    /// written.
    /// </summary>
    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag("display", this.Description, state, writer);
    }

    /// <summary>
    /// Compares bytes only, so two separately obtained copies of Value3 are equal.
    /// </summary>
    public bool Equals(DisplayValue other)
    {
        return this.value == other.value;
    }

    /// <summary>
    /// An ITextNode argument matches no DisplayValue overload, so this call binds to
    /// Equals(object). Only a node that is a DisplayValue with the same byte compares equal, and
    /// null gives false.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        return this.Equals(other);
    }

    /// <summary>
    /// Hashes the byte, which keeps hashing consistent with Equals: equal values always produce the
    /// same hash code.
    /// </summary>
    public override int GetHashCode()
    {
        return this.value.GetHashCode();
    }

    /// <summary>
    /// Both operators go through Equals(DisplayValue). Because this is a struct, neither operand
    /// can be null.
    /// </summary>
    public static bool operator ==(DisplayValue left, DisplayValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(DisplayValue left, DisplayValue right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Matches keyword with an ordinal, case-insensitive comparison, so "FLEX" and "flex" both give
    /// Value15. Any other text, including null or an empty string, yields null rather than
    /// throwing. Surrounding whitespace is not trimmed, so " block" is not recognised.
    /// </summary>
    public static DisplayValue? TryFromKeyword(string keyword)
    {
        // Each test compares the whole string, so the order of the checks does not matter:
        // "inline" does not match "inline-block", and "inline-block" does not match "inline". A
        // null keyword makes every test false.
        bool flag = "inline".Equals(keyword, StringComparison.OrdinalIgnoreCase);
        DisplayValue? result;
        if (flag)
        {
            result = new DisplayValue?(DisplayValue.Value0);
        }
        else
        {
            bool flag2 = "block".Equals(keyword, StringComparison.OrdinalIgnoreCase);
            if (flag2)
            {
                result = new DisplayValue?(DisplayValue.Value1);
            }
            else
            {
                bool flag3 = "inline-block".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                if (flag3)
                {
                    result = new DisplayValue?(DisplayValue.Value2);
                }
                else
                {
                    bool flag4 = "inline-flex".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                    if (flag4)
                    {
                        result = new DisplayValue?(DisplayValue.Value3);
                    }
                    else
                    {
                        bool flag5 = "table".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                        if (flag5)
                        {
                            result = new DisplayValue?(DisplayValue.Value4);
                        }
                        else
                        {
                            bool flag6 = "inline-table".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                            if (flag6)
                            {
                                result = new DisplayValue?(DisplayValue.Value5);
                            }
                            else
                            {
                                bool flag7 = "table-row-group".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                                if (flag7)
                                {
                                    result = new DisplayValue?(DisplayValue.Value6);
                                }
                                else
                                {
                                    bool flag8 = "table-header-group".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                                    if (flag8)
                                    {
                                        result = new DisplayValue?(DisplayValue.Value7);
                                    }
                                    else
                                    {
                                        bool flag9 = "table-footer-group".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                                        if (flag9)
                                        {
                                            result = new DisplayValue?(DisplayValue.Value8);
                                        }
                                        else
                                        {
                                            bool flag10 = "table-row".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                                            if (flag10)
                                            {
                                                result = new DisplayValue?(DisplayValue.Value9);
                                            }
                                            else
                                            {
                                                bool flag11 = "table-column-group".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                                                if (flag11)
                                                {
                                                    result = new DisplayValue?(DisplayValue.Value10);
                                                }
                                                else
                                                {
                                                    bool flag12 = "table-column".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                                                    if (flag12)
                                                    {
                                                        result = new DisplayValue?(DisplayValue.Value11);
                                                    }
                                                    else
                                                    {
                                                        bool flag13 = "table-cell".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                                                        if (flag13)
                                                        {
                                                            result = new DisplayValue?(DisplayValue.Value12);
                                                        }
                                                        else
                                                        {
                                                            bool flag14 = "table-caption".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                                                            if (flag14)
                                                            {
                                                                result = new DisplayValue?(DisplayValue.Value13);
                                                            }
                                                            else
                                                            {
                                                                bool flag15 = "flow-root".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                                                                if (flag15)
                                                                {
                                                                    result = new DisplayValue?(DisplayValue.Value14);
                                                                }
                                                                else
                                                                {
                                                                    bool flag16 = "flex".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                                                                    if (flag16)
                                                                    {
                                                                        result = new DisplayValue?(DisplayValue.Value15);
                                                                    }
                                                                    else
                                                                    {
                                                                        bool flag17 = "grid".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                                                                        if (flag17)
                                                                        {
                                                                            result = new DisplayValue?(DisplayValue.Value16);
                                                                        }
                                                                        else
                                                                        {
                                                                            bool flag18 = "list-item".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                                                                            if (flag18)
                                                                            {
                                                                                result = new DisplayValue?(DisplayValue.Value17);
                                                                            }
                                                                            else
                                                                            {
                                                                                bool flag19 = "run-in".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                                                                                if (flag19)
                                                                                {
                                                                                    result = new DisplayValue?(DisplayValue.Value18);
                                                                                }
                                                                                else
                                                                                {
                                                                                    bool flag20 = "contents".Equals(keyword, StringComparison.OrdinalIgnoreCase);
                                                                                    if (flag20)
                                                                                    {
                                                                                        result = new DisplayValue?(DisplayValue.Value19);
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // No keyword matched; callers must handle the null
                                                                                        // instead of assuming a value.
                                                                                        result = null;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
            return result;
        }

    /// <summary>
    /// Same text as Keyword and as the name passed to MarkupWriter.
    /// </summary>
    public const string Name = "display";

    /// <summary>
    /// The index from 0 to 19 that every member reads; the struct holds no other state.
    /// </summary>
    private readonly byte value;
}
