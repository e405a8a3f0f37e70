using System.Collections.Generic;
using ZenbeMex;

/// <summary>
/// Represents a set of images that can be substituted for one another.
/// </summary>
/// <remarks>
/// An image can have a number of alternate formats. This class represents
/// such a set of images for same image.
/// </remarks>
internal sealed class InlineCollection : IInlineSource
{
    /// <summary>
    /// Used to validate image formats added to the collection for uniqueness.
    /// </summary>
    private readonly List<IInlineSource> formatsAdded = new List<IInlineSource>();

    /// <summary>
    /// Initializes a new instance of the <see cref="InlineCollection"/> class.
    /// </summary>
    public InlineCollection()
    {
    }

    /// <summary>
    /// Gets the primary (or recommended) image in this set of alternate images.
    /// </summary>
    /// <returns>
    /// Returns an ZenbeMex.Inline object or null if no images are
    /// currently contained in the set.
    /// </returns>
    Inline IInlineSource.GetInline()
    {
        // Entries that return null are skipped, so the result is the highest-priority entry that
        // actually has an image.
        if (IsEmpty() == true)
            return null;

        // The primary image should be the last item in the list since we place highest priority
        // items last.
        for (int index = this.formatsAdded.Count - 1; index >= 0; index--)
        {
            Inline inline = this.formatsAdded[index].GetInline();

            if (inline != null)
                return inline;
        }

        return null;
    }

    /// <summary>
    /// Generates the representation for this object and all alternate images.
    /// </summary>
    /// <returns>
    /// An object combining the representations of all alternate images.
    /// </returns>
    IContentSink IInlineSource.GetFormat()
    {
        CompositeVisitor composite = new CompositeVisitor();

        // All alternates are included in order from lowest to highest priority, unlike GetInline,
        // which returns only one.
        foreach (IInlineSource alternate in this.formatsAdded)
            composite.Add(alternate.GetFormat());

        return composite;
    }

    /// <summary>
    /// Adds an image format to the set with the lowest priority.
    /// </summary>
    /// <param name="alternate">The alternate image to add.</param>
    internal void AddFirst(IInlineSource alternate)
    {
        // A duplicate type is silently ignored. The entry added first is kept, even if the newer
        // one was meant to have a different priority.
        if (ContainsType(alternate))
            return;

        this.formatsAdded.Insert(0, alternate);
    }

    /// <summary>
    /// Adds an image format to the set with a priority higher than every other image that was added previously.
    /// </summary>
    /// <param name="alternate">The alternate image to add.</param>
    internal void AddLast(IInlineSource alternate)
    {
        if (ContainsType(alternate))
            return;

        this.formatsAdded.Add(alternate);
    }

    /// <summary>
    /// Check if the set is empty.
    /// </summary>
    /// <returns><c>true</c> if this instance is empty; <c>false</c> otherwise.</returns>
    internal bool IsEmpty()
    {
        return formatsAdded.Count == 0;
    }

    /// <summary>
    /// Whether an alternative image of this specific type is already added.
    /// </summary>
    private bool ContainsType(IInlineSource add)
    {
        // Uniqueness is decided by exact runtime type, so two different subclasses count as
        // separate formats.
        System.Type addedType = add.GetType();

        foreach (IInlineSource existing in this.formatsAdded)
        {
            if (existing.GetType() != addedType)
                continue;

            return true;
        }

        return false;
    }

}
