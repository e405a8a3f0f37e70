using System;
using System.Collections.Generic;

/// <summary>
/// Replaces an entry of a glyph run with the codes of the matching segment.
/// </summary>
internal sealed class GroupExpander : Binding
{
    /// <summary>
    /// Segments are found by matching a glyph's profile against the header; the same index then
    /// selects the segment from the item array.
    /// </summary>
    private readonly ElementList2 _elements;

    private readonly BuildContext _context;

    /// <summary>
    /// Initializes a new instance of the <see cref="GroupExpander"/> class.
    /// </summary>
    /// <param name="elements">The segments that can be expanded.</param>
    /// <param name="context">The build context.</param>
    internal GroupExpander(ElementList2 elements, BuildContext context)
    {
        _elements = elements;
        _context = context;
    }

    /// <summary>
    /// Looks up the segment that matches the entry at the given position and expands it.
    /// </summary>
    /// <param name="element">The glyph run being processed.</param>
    /// <param name="position">
    /// The current position in the run. After a successful expansion it is increased by the number of inserted items.
    /// </param>
    /// <returns>
    /// <c>true</c> if a matching segment is found and its items are inserted; otherwise, <c>false</c>.
    /// </returns>
    public bool TryExpandAt(GlyphRun2 element, ref int position)
    {
        // Get the index of the matching segment.
        int idx = _elements.GetHeader().IndexOf(element.GetGlyph(position).GetProfile());

        // If no matching segment is found, return false.
        if (idx == -1)
            return false;

        // Delegate to the helper method to insert the segment's items.
        return ExpandAt(element, ref position, idx);
    }

    private bool ExpandAt(GlyphRun2 run, ref int position, int index)
    {
        // The index must be below the item count, otherwise an ArgumentError is thrown rather than
        // returning false.
        if (index > _elements.GetCount() - 1)
            throw new ArgumentError(string.Format(StringDecoder.DecodeString(312504867), _elements.GetName()));

        List<ProfileContext> items = run.GetGlyphs();
        IndexedSegment segment = _elements.GetItemArray()[index];
        // A segment without codes leaves the run untouched and returns false, so position does not
        // advance.
        if (segment.GetCodeCount() == 0)
            return false;

        ProfileContext[] expandedItems = new ProfileContext[segment.GetCodeCount()];

        for (int i = 0; i < segment.GetCodeCount(); i++)
        {
            expandedItems[i] = new ProfileContext(new PackedColor(segment.GetCodes()[i]));
        }
        // The codes go in before the current entry, which then shifts to position + count. With
        // position 2 and three codes, the original moves from 2 to 5 and is removed.
        items.InsertRange(position, expandedItems);
        items.RemoveAt(position + expandedItems.Length);
        // Position now points at the entry that followed the replaced one, so the inserted codes
        // are not examined again.
        position += expandedItems.Length;

        return true;
    }
}
