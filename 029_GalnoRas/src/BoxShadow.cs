/*
 * Represents a box-shadow value as one of five states held in a type byte: none (0), a non-empty
 * list of shadow entries (1), or one of three keyword singletons (2 to 4). CssText renders the
 * state to text, and the Serialize overloads pass that text with the property's table name to
 * MarkupWriter. Equality and hashing compare the type byte first and compare entries only for
 * lists. The none and keyword instances are created once through the private constructor and leave
 * the list null.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class BoxShadow : IEquatable<BoxShadow>, ITextNode, ITextSerializer, IEquatable<ITextNode>
{
    public const string Name = "box-shadow";

    /// <summary>
    /// Values outside 0 to 4 reach the default case or the final throw in CssText and AreEqual.
    /// </summary>
    private readonly byte type;
    private readonly NonEmptyList2<BoxEdgeValue> shadows;

    private BoxShadow(byte type)
    {
        this.type = type;
    }

    public BoxShadow(BoxEdgeValue shadow)
    {
        this.type = 1;
        this.shadows = new NonEmptyList2<BoxEdgeValue>(shadow);
    }

    public BoxShadow(IList<BoxEdgeValue> shadows)
    {
        this.type = 1;
        this.shadows = new NonEmptyList2<BoxEdgeValue>(shadows);
    }

    public static readonly BoxShadow None = new BoxShadow((byte)0);

    public static readonly BoxShadow Inset = new BoxShadow((byte)2);

    public static readonly BoxShadow Outset = new BoxShadow((byte)3);

    public static readonly BoxShadow Hidden = new BoxShadow((byte)4);

    public string PropertyName
    {
        get { return StringTable.Lookup(678575616); }
    }

    public bool HasContent
    {
        get { return false; }
    }

    public ValueKind2 Category
    {
        get { return ValueKind2.BoxShadow; }
    }

    public bool IsNone
    {
        get { return type == 0; }
    }

    public bool IsKeyword
    {
        get { return type >= 2 && type <= 4; }
    }

    /// <summary>
    /// Only list instances carry entries; none and keyword instances throw here instead of
    /// returning their null list.
    /// </summary>
    public NonEmptyList2<BoxEdgeValue> GetValues()
    {
        if (type != 1)
        {
            throw new InvalidOperationException(StringTable.Lookup(678579684));
        }

        return shadows;
    }

    public string CssText
    {
        get
        {
            switch (type)
            {
                case 0:
                    return StringTable.Lookup(678501645);

                case 2:
                    return StringTable.Lookup(678468093);

                case 3:
                    return StringTable.Lookup(678468047);

                case 4:
                    return StringTable.Lookup(678467897);

                case 1:
                    StringBuilder sb = StringBuilderPool.RentBuilder();

                    sb.Append(shadows.RemoveFirst().ToString());

                    // Starting at index 1 puts the separator entry only between items, so a single
                    // shadow produces no separator.
                    for (int i = 1; i < shadows.Count; i++)
                    {
                        sb.Append(StringTable.Lookup(678439662));
                        var shadow = shadows[i];
                        sb.Append(shadow.ToString());
                    }

                    return StringBuilderPool.ReturnBuilder(sb);

                default:
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), type));
            }
        }
    }

    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678575616), CssText, state);
    }

    public void Serialize(LayoutState state, System.IO.TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678575616), CssText, state, writer);
    }

    private static bool AreEqual(BoxShadow a, BoxShadow x)
    {
        if (ReferenceEquals(a, x))
        {
            return true;
        }

        if (ReferenceEquals(x, null) || ReferenceEquals(a, null))
        {
            return false;
        }

        if (a.type != x.type)
        {
            return false;
        }

        // None and keyword instances carry no list, so matching type bytes alone decide equality
        // for them.
        if (a.type == 0 || a.type == 2 || a.type == 3 || a.type == 4)
        {
            return true;
        }

        if (a.type == 1)
        {
            if (a.shadows.Count != x.shadows.Count)
            {
                return false;
            }

            for (int i = 0; i < a.shadows.Count; i++)
            {
                var thisShadow = a.shadows[i];
                var thatShadow = x.shadows[i];

                // Entries are compared in order with the BoxEdgeValue inequality operator, so the
                // same shadows in another order are unequal.
                if (thisShadow != thatShadow)
                {
                    return false;
                }
            }

            return true;
        }

        throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), a.type));
    }

    public bool Equals(BoxShadow a)
    {
        return AreEqual(this, a);
    }

    /// <summary>
    /// Routes through Equals(object), so any ITextNode that is not a BoxShadow compares unequal.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode a)
    {
        return this.Equals((object)a);
    }

    public override bool Equals(object a)
    {
        if (a == null)
        {
            return false;
        }

        // A non-BoxShadow argument becomes null here, and AreEqual then returns false because this
        // is not null.
        var that = a as BoxShadow;
        bool result = AreEqual(this, that);

        return result;
    }

    public override int GetHashCode()
    {
        // Lists hash as 397 XOR their count, so two entries give 399; other states hash to their
        // type byte. Equal lists always have equal counts, so this agrees with AreEqual.
        return type == 1 ? (type * 397) ^ shadows.Count : type;
    }

    public static bool operator ==(BoxShadow a, BoxShadow x)
    {
        return AreEqual(a, x);
    }

    public static bool operator !=(BoxShadow a, BoxShadow x)
    {
        return !AreEqual(a, x);
    }
}
