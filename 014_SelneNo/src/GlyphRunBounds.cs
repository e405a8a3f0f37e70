/*
 * Holds a text string, an optional terminator character and a rectangle stored as four edges,
 * deriving width and height from those edges rather than storing them. Equality and hashing
 * combine the text, the terminator and the bounds. AsSelf produces a separate copy with the same
 * text and edges, and Process is not supported.
 */
using System;
using SelneNo;

internal class GlyphRunBounds : StyleNode2, IProcessor2, IEquatable<GlyphRunBounds>
{
    private readonly System.String _textString;
    /// <summary>
    /// Defaults to '\0' when no terminator is passed; it takes part in equality and hashing.
    /// </summary>
    private readonly char _placementString;
    private float _xOffset;
    private float _yOffset;
    /// <summary>
    /// Stores the right edge, read and written only through GetRight and SetRight; it starts at 0
    /// like the other edges.
    /// </summary>
    private float _minX;
    /// <summary>
    /// Stores the bottom edge, read and written only through GetBottom and SetBottom.
    /// </summary>
    private float _minY;

    public GlyphRunBounds(System.String text, char placement = '\0')
    : base(false)
    {
        this._textString = text;
        this._placementString = placement;
    }

    public System.String GetText()
    {
        return this._textString;
    }

    public SelneNo.RectangleF GetBounds()
    {
        return new RectangleF(this.GetLeft(), this.GetTop(), this.GetWidth(), this.GetHeight());
    }

    public char GetTerminator()
    {
        return _placementString;
    }

    public float GetWidth()
    {
        return this.GetRight() - this.GetLeft();
    }

    /// <summary>
    /// Moves the right edge and keeps the left edge fixed, so left 10 and width 5 give right 15. A
    /// negative width puts the right edge left of the left one. The new modifier hides the base
    /// member, so callers holding a StyleNode2 reference reach the base version instead.
    /// </summary>
    public new void SetWidth(float width)
    {
        this.SetRight(this.GetLeft() + width);
    }

    public float GetHeight()
    {
        return this.GetBottom() - this.GetTop();
    }

    /// <summary>
    /// Works like SetWidth: the top edge stays and the bottom edge becomes top plus height.
    /// </summary>
    public new void SetHeight(float height)
    {
        this.SetBottom(this.GetTop() + height);
    }

    public float GetLeft()
    {
        return this._xOffset;
    }

    public void SetLeft(float value)
    {
        this._xOffset = value;
    }

    public float GetTop()
    {
        return this._yOffset;
    }

    public void SetTop(float value)
    {
        this._yOffset = value;
    }

    public float GetRight()
    {
        return this._minX;
    }

    public void SetRight(float value)
    {
        this._minX = value;
    }

    public float GetBottom()
    {
        return this._minY;
    }

    public void SetBottom(float value)
    {
        this._minY = value;
    }

    public override int GetHashCode()
    {
        // When the terminator is '\0' the product is zero, so the hash then depends on the text
        // alone.
        return _textString.GetHashCode() ^ (_placementString * GetBounds().GetHashCode());
    }

    public bool Equals(GlyphRunBounds other)
    {
        // Bounds are compared with the rectangle type's equality operator, so two runs are equal
        // only when text, terminator and all four edges match.
        return other != null && (ReferenceEquals(this, other) || (_textString == other._textString && _placementString == other._placementString && GetBounds() == other.GetBounds()));
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as GlyphRunBounds);
    }

    public override DataNode AsSelf()
    {
        // Each edge is copied separately through the setters, so later changes to the copy's
        // bounds do not affect this instance.
        GlyphRunBounds text = new GlyphRunBounds(GetText(), GetTerminator());
        text.SetLeft(GetLeft());
        text.SetTop(GetTop());
        text.SetRight(GetRight());
        text.SetBottom(GetBottom());
        return text;
    }

    public override string ToString()
    {
        return _textString;
    }

    public virtual void Process(LoadContext2 writter)
    {
        // Always throws, whatever context is passed.
        throw new NotSupportedException();
    }
}
