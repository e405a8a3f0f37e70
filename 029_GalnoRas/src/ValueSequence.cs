/*
 * Stores an ordered list of CSS values that always holds at least two entries: the first two in
 * fields and any further ones in a lazily created list. Indexing, Insert and RemoveAt map position
 * 0 and 1 to the fields and any position n of 2 or more to rest[n - 2]. Values shift between the
 * fields and the list whenever the front changes. A nested enumerator walks the same positions
 * through First, Second and the indexer, and ToString and AreEqual visit them in the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class ValueSequence : IEnumerable<CssValue2>, IEnumerable
{
    private CssValue2 first;

    private CssValue2 second;

    /// <summary>
    /// Null until a third value is added.
    /// </summary>
    private List<CssValue2> rest;

    protected ValueSequence(CssValue2 first, CssValue2 second)
    {
        this.first = first;
        this.second = second;
    }

    public CssValue2 First()
    {
        return this.first;
    }

    public void First(CssValue2 value)
    {
        this.first = value;
    }

    public CssValue2 Second()
    {
        return this.second;
    }

    public void Second(CssValue2 value)
    {
        this.second = value;
    }

    public CssValue2 this[int index]
    {
        get
        {
            // Valid positions run from 0 to Count - 1, and the getter and setter reject any other
            // with the same checks.
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678492196), index, StringTable.Lookup(678492209));
            }
            if (index >= this.Count)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678492178), index, StringTable.Lookup(678492271));
            }
            if (index == 0)
            {
                return this.first;
            }
            if (index == 1)
            {
                return this.second;
            }
            return this.rest[index - 2];
        }
        set
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678494114), index, StringTable.Lookup(678492209));
            }
            if (index >= this.Count)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678494143), index, StringTable.Lookup(678492271));
            }
            if (index == 0)
            {
                this.first = value;
                return;
            }
            if (index == 1)
            {
                this.second = value;
                return;
            }
            this.rest[index - 2] = value;
        }
    }

    public void Append(CssValue2 value)
    {
        if (this.rest == null)
        {
            this.rest = new List<CssValue2>();
        }
        this.rest.Add(value);
    }

    public void Prepend(CssValue2 value)
    {
        if (this.rest == null)
        {
            this.rest = new List<CssValue2>();
        }
        // Every value moves one position later: second goes to rest[0] and first to second.
        // Prepending x to [a, b, c] gives [x, a, b, c].
        this.rest.Insert(0, this.second);
        this.second = this.first;
        this.first = value;
    }

    public void Insert(int index, CssValue2 value)
    {
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678494132), index, StringTable.Lookup(678492209));
        }
        // An index equal to Count is allowed and means append.
        if (index > this.Count)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678494081), index, StringTable.Lookup(678492271));
        }
        if (index == this.Count)
        {
            this.Append(value);
            return;
        }
        if (index == 0)
        {
            this.Prepend(value);
            return;
        }
        if (index == 1)
        {
            // At position 1, second moves to rest[0] and the new value takes its place.
            if (this.rest == null)
            {
                this.rest = new List<CssValue2>();
            }
            this.rest.Insert(0, this.second);
            this.second = value;
            return;
        }
        if (this.rest == null)
        {
            this.rest = new List<CssValue2>();
        }
        // With [a, b, c, d], Insert(3, x) inserts into rest [c, d] at index 1, giving [a, b, c, x,
        // d].
        this.rest.Insert(index - 2, value);
    }

    public CssValue2 RemoveAt(int index)
    {
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678494110), index, StringTable.Lookup(678492209));
        }
        if (index >= this.Count)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678494187), index, StringTable.Lookup(678492271));
        }
        // Removal is refused at two entries to keep the two-value minimum, so rest holds at least
        // one value in every branch below.
        if (this.Count == 2)
        {
            throw new InvalidOperationException(StringTable.Lookup(678494176));
        }
        CssValue2 removed;
        if (index == 0)
        {
            // Removing position 0 moves second into first and rest[0] into second, so [a, b, c]
            // becomes [b, c].
            removed = this.first;
            this.first = this.second;
            this.second = this.rest[0];
            this.rest.RemoveAt(0);
        }
        else if (index == 1)
        {
            removed = this.second;
            this.second = this.rest[0];
            this.rest.RemoveAt(0);
        }
        else
        {
            removed = this.rest[index - 2];
            this.rest.RemoveAt(index - 2);
        }
        return removed;
    }

    public int Count
    {
        get
        {
            // Count is never below 2; rest adds its length only when it holds something.
            if (EnumerableExtensions.IsEmptySequence<CssValue2>(this.rest))
            {
                return 2;
            }
            return 2 + this.rest.Count;
        }
    }

    public override string ToString()
    {
        // The builder comes from a pool, and ReturnBuilder produces the result string. Entries are
        // joined with the same separator entry.
        System.Text.StringBuilder builder = StringBuilderPool.RentBuilder();
        builder.Append(this.first.ToString());
        builder.Append(StringTable.Lookup(678439662));
        builder.Append(this.second.ToString());
        if (!EnumerableExtensions.IsEmptySequence<CssValue2>(this.rest))
        {
            foreach (CssValue2 value in this.rest)
            {
                builder.Append(StringTable.Lookup(678439662));
                builder.Append(value.ToString());
            }
        }
        return StringBuilderPool.ReturnBuilder(builder);
    }

    public static bool AreEqual(ValueSequence left, ValueSequence right)
    {
        // No == operator is defined on this class, so this is a reference check. The values
        // themselves are compared position by position with CssValue2's != operator.
        if (left == right)
        {
            return true;
        }
        if (left == null || right == null)
        {
            return false;
        }
        if (left.Count != right.Count)
        {
            return false;
        }
        if (left.first != right.first)
        {
            return false;
        }
        if (left.second != right.second)
        {
            return false;
        }
        // Equal Counts imply equal rest lengths, so the loop below never indexes past the end of
        // right.rest.
        if (EnumerableExtensions.IsEmptySequence<CssValue2>(left.rest) && EnumerableExtensions.IsEmptySequence<CssValue2>(right.rest))
        {
            return true;
        }
        for (int i = 0; i < left.rest.Count; i++)
        {
            CssValue2 leftValue = left.rest[i];
            CssValue2 rightValue = right.rest[i];
            if (leftValue != rightValue)
            {
                return false;
            }
        }
        return true;
    }

    public IEnumerator<CssValue2> GetEnumerator()
    {
        // The enumerator reads the live sequence with no change check, so edits made during a loop
        // change what later MoveNext calls return.
        return new ValueSequence.ValueSequenceEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    private sealed class ValueSequenceEnumerator : IEnumerator<CssValue2>, IDisposable, IEnumerator
    {
        internal ValueSequenceEnumerator(ValueSequence sequence)
        {
            this.sequence = sequence;
            // Index -1 is before the start, 0 and 1 are the fields, higher values are positions
            // read through the indexer, and -2 marks the end. Current holds
            // CssValue2.FromPrimary(CssColor.CurrentColor2) whenever no entry is current.
            this.index = -1;
            this.current = CssValue2.FromPrimary(CssColor.CurrentColor2);
        }

        public bool MoveNext()
        {
            if (this.index == -2)
            {
                this.current = CssValue2.FromPrimary(CssColor.CurrentColor2);
                return false;
            }
            if (this.index == -1)
            {
                this.current = this.sequence.First();
                this.index = 0;
                return true;
            }
            if (this.index == 0)
            {
                this.current = this.sequence.Second();
                this.index = 1;
                return true;
            }
            // Enumeration ends after position Count - 1 has been returned. With Count 3, the calls
            // yield first, second and then position 2 via the indexer; the fourth call returns
            // false and stays at -2.
            if (this.index >= this.sequence.Count - 1)
            {
                this.index = -2;
                this.current = CssValue2.FromPrimary(CssColor.CurrentColor2);
                return false;
            }
            this.index++;
            this.current = this.sequence[this.index];
            return true;
        }

        public void Dispose()
        {
        }

        public void Reset()
        {
            // Restarts the enumeration from before the first entry.
            this.index = -1;
            this.current = CssValue2.FromPrimary(CssColor.CurrentColor2);
        }

        public CssValue2 Current
        {
            get
            {
                return this.current;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return this.current;
            }
        }

        private readonly ValueSequence sequence;

        private CssValue2 current;

        private int index;
    }
}
