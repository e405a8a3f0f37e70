using System;
using System.Collections.Generic;


/// <summary>
/// A key made of a shape collection key and a shape group.
/// </summary>
sealed class CompositeKey2 : EqualityHelper
{
    /// <summary>
    /// The left part.
    /// </summary>
    readonly ShapeCollectionKey left;

    /// <summary>
    /// The right part.
    /// </summary>
    readonly ShapeGroup2 right;

    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeKey2"/> class.
    /// </summary>
    /// <param name="first">The first<see cref="ShapeCollectionKey"/>.</param>
    /// <param name="second">The second<see cref="ShapeGroup2"/>.</param>
    public CompositeKey2(ShapeCollectionKey first, ShapeGroup2 second)
        : base(first.GetStart(), first.GetEnd())
    {
        // The base range comes from first, so a null first throws before these assignments. A null
        // second is stored as given.
        this.left = first;
        this.right = second;
    }

    /// <summary>
    /// Gets the kind of this key.
    /// </summary>
    public override ItemKind4 Kind() => ItemKind4.Composite;

    /// <summary>
    /// The Left.
    /// </summary>
    /// <returns>The <see cref="ShapeCollectionKey"/>.</returns>
    public ShapeCollectionKey GetLeft()
    {
        return this.left;
    }

    /// <summary>
    /// The Right.
    /// </summary>
    /// <returns>The <see cref="ShapeGroup2"/>.</returns>
    public ShapeGroup2 GetRight()
    {
        return this.right;
    }

    /// <summary>
    /// The GetRanges.
    /// </summary>
    /// <returns>The <see cref="IEnumerable{IndexRange2}"/>.</returns>
    public override IEnumerable<IndexRange2> GetRanges()
    {
        // This key has no ranges, so callers must not enumerate them.
        throw new NotSupportedException();
    }

    /// <summary>
    /// The Equals.
    /// </summary>
    /// <param name="other">The other<see cref="EqualityHelper"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    public override bool Equals(EqualityHelper other)
    {
        // A key always equals itself, even if its parts would not compare equal.
        if (this == other)
        {
            return true;
        }

        CompositeKey2 k2 = other as CompositeKey2;
        if (k2 != null)
        {
            // Keys are equal only when both parts are equal. The left part is compared first, and
            // the right part is compared only when the left ones match.
            if (this.GetLeft().Equals(k2.GetLeft()))
            {
                return this.GetRight().Equals(k2.GetRight());
            }
        }
        return false;
    }
}
