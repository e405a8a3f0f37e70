/*
 * Yields one CharacterMapEntry per item of a character segment, each carrying a break
 * classification. Every GetEnumerator call creates a new ShapeEnumerator. It reads Extents2 items
 * from a CodePointSequence when the kind is NormalHorizontal and from a CodePointEnumerable
 * otherwise. MoveNext builds a fresh entry from each item, offset by the segment start. When
 * ElementClassifier.eshk reports a category, MoveNext records it and maps it to a BreakFlags
 * value.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class ShapeEnumerable : IEnumerable<CharacterMapEntry>, IEnumerable
{
    private readonly CharSegment2 source;

    private readonly ElementKind kind;

    public ShapeEnumerable(CharSegment2 source, ElementKind kind)
    {
        this.source = source;
        this.kind = kind;
    }

    public CharSegment2 GetSource()
    {
        return this.source;
    }

    public ElementKind GetKind()
    {
        return this.kind;
    }

    public IEnumerator<CharacterMapEntry> GetEnumerator()
    {
        return new ShapeEnumerator(this);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private sealed class ShapeEnumerator : IEnumerator<CharacterMapEntry>, System.IDisposable, System.Collections.IEnumerator
    {
        private readonly IEnumerator<Extents2> inner;

        private readonly CharSegment2 segment;

        private CharacterMapEntry current;

        public ShapeEnumerator(ShapeEnumerable owner)
        {
            segment = owner.GetSource();
            if (owner.GetKind() == ElementKind.NormalHorizontal)
            {
                inner = new CodePointSequence(owner.GetSource()).GetEnumerator();
            }
            else
            {
                inner = new CodePointEnumerable(owner.GetSource()).GetEnumerator();
            }
        }

        public CharacterMapEntry Current
        {
            get
            {
                return this.current;
            }
        }

        private void SetCurrent(CharacterMapEntry value)
        {
            current = value;
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            // Clearing first means Current is null once the inner sequence is exhausted.
            SetCurrent(null);
            if (!inner.MoveNext())
            {
                return false;
            }

            Extents2 extents = inner.Current;
            CharacterMapEntry entry = new CharacterMapEntry();
            // The item's width becomes the code point, and its height plus the segment start
            // becomes the advance width. A height of 3 in a segment starting at 10 gives 13.
            entry.SetCodePoint(extents.GetWidth());
            entry.SetAdvanceWidth(extents.GetHeight() + segment.GetStart());
            // Both stay 0 when eshk finds no category, since the method returns before they are
            // set.
            entry.SetGlyphInfo(0);
            entry.SetBoundingBox(0);
            SetCurrent(entry);
            BoundingBox9 category;
            if (!ElementClassifier.eshk(extents.GetWidth(), out category))
            {
                return true;
            }

            Current.SetBoundingBox(category);
            // The four horizontal categories give Mandatory, the mixed continuous ones give
            // Direct, vertical cap, half and base give Indirect, and vertical bottom gives
            // Prohibited. Any other category keeps glyph info 0 but still records the category.
            switch (category)
            {
                case BoundingBox9.HorizontalCenter:
                case BoundingBox9.HorizontalLeft:
                case BoundingBox9.HorizontalRight:
                case BoundingBox9.ContinuousHorizontal:
                    Current.SetGlyphInfo(BreakFlags.Mandatory);
                    break;
                case BoundingBox9.HorizontalContinuousHorizontal:
                case BoundingBox9.HorizontalContinuousVertical:
                case BoundingBox9.VerticalContinuousHorizontal:
                case BoundingBox9.VerticalContinuousVertical:
                    Current.SetGlyphInfo(BreakFlags.Direct);
                    break;
                case BoundingBox9.VerticalCap:
                case BoundingBox9.VerticalHalf:
                case BoundingBox9.VerticalBase:
                    Current.SetGlyphInfo(BreakFlags.Indirect);
                    break;
                case BoundingBox9.VerticalBottom:
                    Current.SetGlyphInfo(BreakFlags.Prohibited);
                    break;
            }

            return true;
        }

        public void Reset()
        {
            // Only the inner enumerator is rewound. Current keeps its last entry until the next
            // MoveNext.
            inner.Reset();
        }
    }
}
