/// <summary>
/// Element holding a reference to a child element.
/// </summary>
internal sealed class ChildElementReference : ElementBase3
{
    /// <summary>
    /// Referenced child element.
    /// </summary>
    ElementRef<CoverageTableBuilder> childElement;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChildElementReference"/> class.
    /// </summary>
    /// <param name="context">Element context.</param>
    /// <param name="options">Element options.</param>
    internal ChildElementReference(ElementContext context, ElementOptions options)
        : base(context, options)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ChildElementReference"/> class.
    /// </summary>
    /// <param name="source">Element source.</param>
    /// <param name="first">First header value.</param>
    /// <param name="second">Second header value.</param>
    /// <param name="third">Third header value.</param>
    internal ChildElementReference(ElementSource source, uint first, uint second, uint third)
        : base(source, first, second, third)
    {
    }

    /// <summary>
    /// Gets the referenced child element.
    /// </summary>
    /// <returns>Referenced child element.</returns>
    public ElementRef<CoverageTableBuilder> GetChildElement()
    {
        return this.childElement;
    }

    /// <inheritdoc/>
    internal override void ResolveChild(ushort offset, TableReader reader)
    {
        // The child table sits at this element's own position plus the given offset, so the offset
        // is relative, not absolute.
        this.childElement = BinaryTableEntry.ReadTable(new ElementRef<CoverageTableBuilder>(this.v() + offset), reader);
    }
}
