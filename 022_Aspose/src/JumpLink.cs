/*
 * Describes a clickable rectangle that either points to a link destination or triggers a jump,
 * with value equality over all six fields. The string constructor makes a hyperlink. The other two
 * make jumps, either of a given type or to a page number. Each constructor leaves the fields it
 * doesn't use at defaults, such as a page of -1 or a null destination. Equals, AreEqual and
 * GetHashCode all rest on the same fields through Matches.
 */
using System;
using System.ComponentModel;
using System.Drawing;

[TypeConverter(typeof(ExpandableObjectConverter))]
internal sealed class JumpLink
{
    private readonly bool isInternal;
    private readonly string destination;
    private readonly JumpKind kind;
    private readonly global::Aspose.Rendering.GarmenixJumpType jumpType;
    private readonly int pageNumber;
    private readonly RectangleF bounds = RectangleF.Empty;

    public JumpLink(RectangleF area, string target)
    {
        bounds = area;
        // When LinkHelper reports an internal link, the first character of the target is dropped
        // before it is stored.
        if (LinkHelper.IsInternalLink(target))
        {
            isInternal = true;
            destination = target.Substring(1);
        }
        else
        {
            isInternal = false;
            destination = target;
        }

        kind = JumpKind.Hyperlink;
        jumpType = global::Aspose.Rendering.GarmenixJumpType.NoJump;
        pageNumber = -1;
    }

    /// <summary>
    /// No destination is set here, so it stays null and matches only links whose destination is
    /// also null.
    /// </summary>
    public JumpLink(RectangleF area, global::Aspose.Rendering.GarmenixJumpType type)
    {
        kind = JumpKind.Jump;
        jumpType = type;
        bounds = area;
        isInternal = true;
        pageNumber = -1;
    }

    public JumpLink(RectangleF area, int page)
    {
        kind = JumpKind.Jump;
        jumpType = global::Aspose.Rendering.GarmenixJumpType.PageNum;
        bounds = area;
        isInternal = true;
        pageNumber = page;
    }

    protected bool Matches(JumpLink other)
    {
        if (bounds.Equals(other.bounds))
        {
            if (isInternal.Equals(other.isInternal) && string.Equals(destination, other.destination) && kind == other.kind && jumpType == other.jumpType)
            {
                return pageNumber == other.pageNumber;
            }
        }

        return false;
    }

    /// <summary>
    /// Identical references, including two nulls, are equal, and a single null is unequal.
    /// Otherwise the fields decide.
    /// </summary>
    public static bool AreEqual(JumpLink first, JumpLink second)
    {
        if (ReferenceEquals(first, second))
        {
            return true;
        }

        if (ReferenceEquals(first, null) && ReferenceEquals(second, null))
        {
            return true;
        }

        if (ReferenceEquals(first, null) || ReferenceEquals(null, second))
        {
            return false;
        }

        return first.Matches(second);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // The exact runtime types must match; assignability is not enough.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Matches((JumpLink)obj);
    }

    /// <summary>
    /// Combines each field by multiplying by 397 and then applying xor, and overflow wraps in the
    /// default unchecked context. Any field added to Matches must be added here too, or equal links
    /// could hash differently.
    /// </summary>
    public override int GetHashCode()
    {
        var rectangle = bounds;
        var hash = rectangle.GetHashCode();
        hash = hash * 397 ^ isInternal.GetHashCode();
        hash = hash * 397 ^ (destination != null ? destination.GetHashCode() : 0);
        hash = hash * 397 ^ (int)kind;
        hash = hash * 397 ^ (int)jumpType;
        hash = hash * 397 ^ pageNumber;
        return hash;
    }

    public RectangleF GetBounds()
    {
        return bounds;
    }

    public bool IsInternal()
    {
        return isInternal;
    }

    public string GetDestination()
    {
        return destination;
    }

    public JumpKind GetKind()
    {
        return kind;
    }

    public global::Aspose.Rendering.GarmenixJumpType GetJumpType()
    {
        return jumpType;
    }

    public int GetPageNumber()
    {
        return pageNumber;
    }
}
