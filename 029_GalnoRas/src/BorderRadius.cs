/*
 * Models the CSS border-radius value either as one of three keywords or as four per-corner
 * ValueRange values held clockwise from top-left. A non-zero keyword byte selects keyword mode. In
 * that mode the corner indexer throws, and equality and hashing look only at the keyword. With
 * keyword 0, the corners drive IsEmpty, AllCornersEqual, CssText and equality. Serialize wraps
 * CssText in a tag through MarkupWriter.
 */
using System;
using System.IO;
using GalnoRas.HtmlCss.Css.DataTypes;

internal sealed class BorderRadius : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BorderRadius>
{
    public BorderRadius()
    {
        this.keyword = 0;
        this.topLeft = (this.topRight = (this.bottomRight = (this.bottomLeft = ValueRange.Empty)));
    }

    /// <summary>
    /// Called only by the Inherited, Initial and Unset fields, with 1, 2 and 3. The corners are
    /// never set here, and the indexer throws before they could be read.
    /// </summary>
    private BorderRadius(byte keyword)
    {
        this.keyword = keyword;
    }

    public BorderRadius(ValueRange topLeft, ValueRange topRight, ValueRange bottomRight, ValueRange bottomLeft)
    {
        this.keyword = 0;
        this.topLeft = topLeft;
        this.topRight = topRight;
        this.bottomRight = bottomRight;
        this.bottomLeft = bottomLeft;
    }

    public string CssName
    {
        get
        {
            return StringTable.Lookup(678579848);
        }
    }

    public bool HasContent
    {
        get
        {
            return false;
        }
    }

    public ValueKind2 Kind
    {
        get
        {
            return ValueKind2.BorderRadius;
        }
    }

    public bool IsEmpty
    {
        get
        {
            return this.keyword == 0 && this.topLeft.IsUnbounded() && this.topRight.IsUnbounded() && this.bottomRight.IsUnbounded() && this.bottomLeft.IsUnbounded();
        }
    }

    public bool IsKeyword
    {
        get
        {
            return this.keyword > 0;
        }
    }

    /// <summary>
    /// An empty value counts as equal without comparing corners; otherwise Validation.AllEqual
    /// decides over the four corners.
    /// </summary>
    public bool AllCornersEqual()
    {
        return this.IsEmpty || Validation.AllEqual<ValueRange>(new ValueRange[]
        {
            this.topLeft,
            this.topRight,
            this.bottomRight,
            this.bottomLeft
        });
    }

    public ValueRange this[Corner corner]
    {
        get
        {
            // Keyword instances have no corners, so both the getter and the setter reject them.
            if (this.IsKeyword)
            {
                throw new InvalidOperationException(StringTable.Lookup(678579868));
            }
            if (corner == Corner.TopLeft)
            {
                return this.topLeft;
            }
            if (corner == Corner.TopRight)
            {
                return this.topRight;
            }
            if (corner == Corner.BottomRight)
            {
                return this.bottomRight;
            }
            // An undefined Corner value, such as a cast integer, throws with both its name and its
            // number.
            if (corner != Corner.BottomLeft)
            {
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678579905), corner, (int)corner));
            }
            return this.bottomLeft;
        }
        set
        {
            if (this.IsKeyword)
            {
                throw new InvalidOperationException(StringTable.Lookup(678579868));
            }
            if (corner == Corner.TopLeft)
            {
                this.topLeft = value;
                return;
            }
            if (corner == Corner.TopRight)
            {
                this.topRight = value;
                return;
            }
            if (corner == Corner.BottomRight)
            {
                this.bottomRight = value;
                return;
            }
            if (corner != Corner.BottomLeft)
            {
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678579905), corner, (int)corner));
            }
            this.bottomLeft = value;
        }
    }

    public string CssText
    {
        get
        {
            // Checks run in order: empty, keyword, all corners equal, then the full form. A
            // keyword outside 1 to 3 cannot occur because only the class itself creates keyword
            // instances.
            if (this.IsEmpty)
            {
                return StringTable.Lookup(678440062);
            }
            if (this.IsKeyword)
            {
                switch (this.keyword)
                {
                    case 1:
                        return StringTable.Lookup(678468093);
                    case 2:
                        return StringTable.Lookup(678468047);
                    case 3:
                        return StringTable.Lookup(678467897);
                }
            }
            if (this.AllCornersEqual())
            {
                // When all four corners are equal, one corner's text stands for all of them.
                return this.topLeft.ToText();
            }
            // The format receives the four lower bounds clockwise from top-left, then the four
            // upper bounds in the same order.
            return string.Format(StringTable.Lookup(678579712), new object[]
            {
                this.topLeft.GetLower().ToString(),
                this.topRight.GetLower().ToString(),
                this.bottomRight.GetLower().ToString(),
                this.bottomLeft.GetLower().ToString(),
                this.topLeft.GetUpper().ToString(),
                this.topRight.GetUpper().ToString(),
                this.bottomRight.GetUpper().ToString(),
                this.bottomLeft.GetUpper().ToString()
            });
        }
    }

    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678579848), this.CssText, state);
    }

    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678579848), this.CssText, state, writer);
    }

    /// <summary>
    /// Two nulls are equal, but a null and an instance are not. Two keyword instances are equal
    /// when their keyword bytes match, and their corners are not compared.
    /// </summary>
    private static bool AreEqual(BorderRadius left, BorderRadius right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }
        if (ReferenceEquals(right, null) || ReferenceEquals(left, null))
        {
            return false;
        }
        if (left.keyword != right.keyword)
        {
            return false;
        }
        if (left.keyword > 0)
        {
            return true;
        }
        return left.topLeft.Equals(right.topLeft) && left.topRight.Equals(right.topRight) && left.bottomRight.Equals(right.bottomRight) && left.bottomLeft.Equals(right.bottomLeft);
    }

    public bool Equals(BorderRadius other)
    {
        return BorderRadius.AreEqual(this, other);
    }

    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        // Routes through the object overload, so any node that is not a BorderRadius compares
        // unequal.
        return this.Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        return obj != null && obj is BorderRadius && BorderRadius.AreEqual(this, (BorderRadius)obj);
    }

    public override int GetHashCode()
    {
        // Matches AreEqual: a keyword instance hashes to the keyword itself, so Initial gives 2.
        // Corner values combine clockwise with multiplier 31 and wrap on overflow. Because the
        // indexer can change corners, the hash changes with them.
        if (this.keyword > 0)
        {
            return this.keyword;
        }
        unchecked
        {
            int hash = this.topLeft.GetHashCode();
            hash = hash * 31 + this.topRight.GetHashCode();
            hash = hash * 31 + this.bottomRight.GetHashCode();
            hash = hash * 31 + this.bottomLeft.GetHashCode();
            return hash;
        }
    }

    public static bool operator ==(BorderRadius left, BorderRadius right)
    {
        return BorderRadius.AreEqual(left, right);
    }

    public static bool operator !=(BorderRadius left, BorderRadius right)
    {
        return !BorderRadius.AreEqual(left, right);
    }

    public const string Name = "border-radius";

    public static readonly BorderRadius Inherited = new BorderRadius(1);

    public static readonly BorderRadius Initial = new BorderRadius(2);

    public static readonly BorderRadius Unset = new BorderRadius(3);

    /// <summary>
    /// 0 means explicit corners; 1, 2 and 3 mark the shared Inherited, Initial and Unset instances.
    /// </summary>
    private readonly byte keyword;

    private ValueRange topLeft;

    private ValueRange topRight;

    private ValueRange bottomRight;

    private ValueRange bottomLeft;
}
