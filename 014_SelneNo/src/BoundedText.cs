using System;
using SelneNo;

/// <summary>
/// Represents a text value with bounds.
/// </summary>
internal class BoundedText : ExecutableResource, IRecordVisitor, IEquatable<BoundedText>
{
    /// <summary>
    /// Contains the text.
    /// </summary>
    private readonly string text;

    /// <summary>
    /// Stores the terminator character.
    /// </summary>
    private readonly char terminator;

    /// <summary>
    /// Contains the left bound.
    /// </summary>
    private float left;

    /// <summary>
    /// Contains the top bound.
    /// </summary>
    private float top;

    /// <summary>
    /// Contains the right bound.
    /// </summary>
    private float right;

    /// <summary>
    /// Contains the bottom bound.
    /// </summary>
    private float bottom;

    /// <summary>
    /// Initializes a new instance of the <see cref="BoundedText" /> class.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="terminator">The terminator.</param>
    public BoundedText(string text, char terminator = '\0')
        : base(false)
    {
        // Text and terminator are fixed at construction; only the four bounds can change.
        this.text = text;
        this.terminator = terminator;
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <returns>The text.</returns>
    public string GetText() => text;

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    /// <returns>A SelneNo.RectangleF which represents the bounds of this instance.</returns>
    public RectangleF GetBounds()
    {
        float left = GetLeft();
        float top = GetTop();
        // Bounds are stored as edges, and width and height are derived from them. For example,
        // left 10 and right 25 give width 15.
        return new RectangleF(left, top, GetWidth(), GetHeight());
    }

    /// <summary>
    /// Gets the terminator.
    /// </summary>
    /// <returns>The terminator character.</returns>
    public char GetTerminator() => terminator;

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <returns>The width of the bounds.</returns>
    public float GetWidth() => GetRight() - GetLeft();

    /// <summary>
    /// Sets the right bound to the left bound plus the given amount.
    /// </summary>
    /// <param name="width">The amount added to the left bound.</param>
    public void MoveX(float width)
    {
        // This uses the current left bound, so set the left bound first. A later SetLeft changes
        // the width instead of moving the box. For example, left 5 with MoveX(20) sets right to
        // 25.
        SetRight(GetLeft() + width);
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <returns>The height of the bounds.</returns>
    public float GetHeight() => GetBottom() - GetTop();

    /// <summary>
    /// Sets the bottom bound to the top bound plus the given amount.
    /// </summary>
    /// <param name="height">The amount added to the top bound.</param>
    public void MoveY(float height)
    {
        // Same rule as MoveX, applied to the top and bottom bounds.
        SetBottom(GetTop() + height);
    }

    /// <summary>
    /// Gets the left.
    /// </summary>
    /// <returns>The left bound of this instance.</returns>
    public float GetLeft()
    {
        return left;
    }

    /// <summary>
    /// Sets the left.
    /// </summary>
    /// <param name="value">The left bound.</param>
    public void SetLeft(float value)
    {
        left = value;
    }

    /// <summary>
    /// Gets the top.
    /// </summary>
    /// <returns>The top bound of this instance.</returns>
    public float GetTop()
    {
        return top;
    }

    /// <summary>
    /// Sets the top.
    /// </summary>
    /// <param name="value">The top bound.</param>
    public void SetTop(float value)
    {
        top = value;
    }

    /// <summary>
    /// Gets the right.
    /// </summary>
    /// <returns>The right bound of this instance.</returns>
    public float GetRight()
    {
        return right;
    }

    /// <summary>
    /// Sets the right.
    /// </summary>
    /// <param name="value">The right bound.</param>
    public void SetRight(float value)
    {
        right = value;
    }

    /// <summary>
    /// Gets the bottom.
    /// </summary>
    /// <returns>The bottom bound of this instance.</returns>
    public float GetBottom()
    {
        return bottom;
    }

    /// <summary>
    /// Sets the bottom.
    /// </summary>
    /// <param name="value">The bottom bound.</param>
    public void SetBottom(float value)
    {
        bottom = value;
    }

    /// <summary>
    /// Serves as a hash function for a BoundedText instance.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="BoundedText" />.
    /// </returns>
    public override int GetHashCode()
    {
        // Uses the same fields as Equals, so equal instances hash alike.
        var hashCode = GetText().GetHashCode();
        var terminatorVal = GetTerminator();
        var rectBounds = GetBounds();
        {
            // The terminator char is promoted to int. With the default '\0' the product is 0, and
            // the hash is the text hash alone.
            hashCode ^= terminatorVal * rectBounds.GetHashCode();
        }

        return hashCode;
    }

    /// <summary>
    /// Determines whether the specified <see cref="BoundedText" /> is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="BoundedText" /> to compare with this instance.</param>
    /// <returns>
    /// <c>true</c> if the specified <see cref="BoundedText" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(BoundedText other)
    {
        if (other == null)
        {
            return false;
        }

        // The object cast makes this a reference comparison.
        if ((object)this == other)
        {
            return true;
        }

        // Bounds compare with RectangleF equality, so coordinates must match exactly as floats.
        return GetText() == other.GetText()
               && GetTerminator() == other.GetTerminator()
               && GetBounds() == other.GetBounds();
    }

    /// <summary>
    /// Equalses the specified object.
    /// </summary>
    /// <param name="obj">The object which needs to be compared with current object.</param>
    /// <returns>
    /// True if the object to which it was compared to is equal to current object, otherwise it returns false.
    /// </returns>
    public override bool Equals(object obj)
    {
        return Equals(obj as BoundedText);
    }

    /// <summary>
    /// Returns a copy of the current instance.
    /// </summary>
    /// <returns>
    /// A new object that is a copy of this instance.
    /// </returns>
    public override BaseValue CloneNode()
    {
        // Strings are immutable, so the copy can share the text reference. The four bounds are
        // copied one by one.
        var newBoundedText = new BoundedText(
            this.GetText(),
            this.GetTerminator());
        newBoundedText.SetLeft(GetLeft());
        newBoundedText.SetTop(GetTop());
        newBoundedText.SetRight(GetRight());
        newBoundedText.SetBottom(GetBottom());

        return newBoundedText;
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        // Only the text is returned; the bounds and terminator are left out.
        return GetText();
    }

    /// <summary>
    /// Accepts the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    public virtual void Visit(PostScriptContext context)
    {
        // Every call throws, so this type cannot be visited with a PostScript context.
        throw new NotSupportedException();
    }
}
