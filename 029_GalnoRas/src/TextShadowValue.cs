/*
 * Models one text-shadow value as a kind byte plus, for the shadows kind only, a non-empty list of
 * CellSpacing entries. The none, inherit, initial and unset kinds each have one shared instance,
 * and FromShadows builds the shadows kind from a single entry. ToCssText turns the value into
 * text, and both Serialize overloads wrap that text in a tag through MarkupWriter. Equality
 * compares the kind first, then the shadows in order.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// Represents the value of the CSS text-shadow property.
/// </summary>
internal sealed class TextShadowValue : IEquatable<TextShadowValue>, ITextNode, ITextSerializer, IEquatable<ITextNode>
{
    #region Constants and Fields

    public const String Name = "text-shadow";

    /// <summary>
    /// Kinds 2 to 4 form the range IsGlobalKeyword tests, so another global keyword must stay
    /// inside that range or the check must change with it.
    /// </summary>
    private const Byte KindNone = 0;
    private const Byte KindShadows = 1;
    private const Byte KindInherit = 2;
    private const Byte KindInitial = 3;
    private const Byte KindUnset = 4;

    private readonly Byte kind;
    /// <summary>
    /// Null for every kind except KindShadows; GetShadows and the shadows branches of ToCssText and
    /// AreEqual depend on that pairing.
    /// </summary>
    private readonly NonEmptyList2<CellSpacing> shadows;

    public static readonly TextShadowValue None = new TextShadowValue(KindNone);
    public static readonly TextShadowValue Inherit = new TextShadowValue(KindInherit);
    public static readonly TextShadowValue Initial = new TextShadowValue(KindInitial);
    public static readonly TextShadowValue Unset = new TextShadowValue(KindUnset);

    #endregion

    #region Constructors and Destructors

    private TextShadowValue(Byte kind)
    {
        this.kind = kind;
    }

    private TextShadowValue(CellSpacing shadow)
    {
        this.kind = KindShadows;
        this.shadows = new NonEmptyList2<CellSpacing>(shadow);
    }

    #endregion

    #region Public Methods and Operators

    public String GetCssName()
    {
        return StringTable.Lookup(678580823);
    }

    /// <summary>
    /// Returns true whatever the kind.
    /// </summary>
    public Boolean HasContent()
    {
        return true;
    }

    public ValueKind2 GetValueKind()
    {
        return ValueKind2.TextShadow;
    }

    public Boolean IsNone()
    {
        return this.kind == KindNone;
    }

    public Boolean IsGlobalKeyword()
    {
        return this.kind >= KindInherit && this.kind <= KindUnset;
    }

    /// <summary>
    /// Throws for the keyword kinds rather than hand out the null list.
    /// </summary>
    public NonEmptyList2<CellSpacing> GetShadows()
    {
        if (this.kind != KindShadows)
        {
            throw new InvalidOperationException(StringTable.Lookup(678579684));
        }

        return this.shadows;
    }

    public String ToCssText()
    {
        switch (this.kind)
        {
            case KindNone:
                return StringTable.Lookup(678501645);
            case KindInherit:
                return StringTable.Lookup(678468093);
            case KindInitial:
                return StringTable.Lookup(678468047);
            case KindUnset:
                return StringTable.Lookup(678467897);
            case KindShadows:
                // The first entry is written through RemoveFirst(), then the entries from index 1
                // on, each preceded by a separator from the string table. With a single shadow the
                // loop does not run.
                StringBuilder builder = StringBuilderPool.RentBuilder();
                builder.Append(this.shadows.RemoveFirst().ToString());
                for (Int32 index = 1; index < this.shadows.Count; index++)
                {
                    builder.Append(StringTable.Lookup(678439662));
                    CellSpacing shadow = this.shadows[index];
                    builder.Append(shadow.ToString());
                }

                return StringBuilderPool.ReturnBuilder(builder);
            // Reached only if kind holds a value outside 0 to 4, which no constructor call in this
            // class produces.
            default:
                throw new InvalidOperationException(String.Format(StringTable.Lookup(678560055), this.kind));
        }
    }

    public String Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678580823), this.ToCssText(), state);
    }

    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678580823), this.ToCssText(), state, writer);
    }

    public Boolean Equals(TextShadowValue other)
    {
        return AreEqual(this, other);
    }

    Boolean IEquatable<ITextNode>.Equals(ITextNode other)
    {
        // Routes through Equals(Object), so any ITextNode that is not a TextShadowValue compares
        // unequal.
        return this.Equals((Object)other);
    }

    public override Boolean Equals(Object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // The as cast yields null for other types, and AreEqual returns false when either side is
        // null.
        TextShadowValue other = obj as TextShadowValue;
        return AreEqual(this, other);
    }

    public static Boolean operator ==(TextShadowValue left, TextShadowValue right)
    {
        return AreEqual(left, right);
    }

    public static Boolean operator !=(TextShadowValue left, TextShadowValue right)
    {
        return !AreEqual(left, right);
    }

    public static TextShadowValue FromShadows(CellSpacing shadow)
    {
        return new TextShadowValue(shadow);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Used by Equals and both operators. Keyword kinds are equal by kind alone. Two shadows values
    /// with lists [a, b] and [a, c] differ at index 1, and entries are compared with CellSpacing's
    /// != operator.
    /// </summary>
    private static Boolean AreEqual(TextShadowValue left, TextShadowValue right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }

        if (ReferenceEquals(right, null) || ReferenceEquals(left, null))
        {
            return false;
        }

        if (left.kind != right.kind)
        {
            return false;
        }

        if (left.kind == KindNone || left.kind == KindInherit || left.kind == KindInitial || left.kind == KindUnset)
        {
            return true;
        }

        if (left.kind == KindShadows)
        {
            if (left.shadows.Count != right.shadows.Count)
            {
                return false;
            }

            for (Int32 index = 0; index < left.shadows.Count; index++)
            {
                CellSpacing leftShadow = left.shadows[index];
                CellSpacing rightShadow = right.shadows[index];
                if (leftShadow != rightShadow)
                {
                    return false;
                }
            }

            return true;
        }

        throw new InvalidOperationException(String.Format(StringTable.Lookup(678560055), left.kind));
    }

    #endregion
}
