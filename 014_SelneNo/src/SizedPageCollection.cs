using System;
using System.Drawing;

/// <summary>
/// Stack layout with a fixed size.
/// </summary>
internal sealed class SizedPageCollection : StackLayout, ICloneable
{
    /// <summary>
    /// The size.
    /// </summary>
    private readonly SizeF sizeField;

    /// <summary>
    /// Initializes a new instance of the <see cref="SizedPageCollection"/> class.
    /// </summary>
    /// <param name="size">The size.</param>
    /// <param name="margins">The margins.</param>
    /// <param name="pageBuilder">The page builder.</param>
    public SizedPageCollection(SizeF size, FloatQuad2 margins, PageBuilder pageBuilder)
        : base(size.Width, margins, pageBuilder)
    {
        this.sizeField = size;
    }

    /// <summary>
    /// Gets the size.
    /// </summary>
    /// <returns>The <see cref="SizeF"/>.</returns>
    public override SizeF GetSize()
    {
        // Returns the size given at construction, overriding any size the base layout would
        // compute.
        return this.sizeField;
    }

    /// <summary>
    /// Creates a copy holding the same children.
    /// </summary>
    /// <returns>The system.object.</returns>
    public object Clone()
    {
        // A shallow copy: the same child boxes are added to the new page, not copies of them, so
        // both pages share them.
        var newPage = new SizedPageCollection(this.GetSize(), this.GetMargins(), this.LayoutProvider);
        foreach (LayoutBox item in this)
        {
            newPage.AddChild(item);
        }

        return newPage;
    }
}
