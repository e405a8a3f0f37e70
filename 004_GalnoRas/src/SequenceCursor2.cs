/*
 * Walks a non-empty read-only list forward from a starting index, returning a caller-supplied
 * start value before the first element and an end value past the last. currentIndex moves between
 * initialIndex and source.Count. Next and Advance move it forward, and Rewind moves it back but
 * never below the initial index. Previous and PeekAt read around the last returned element without
 * moving.
 */
using System;
using System.Collections.Generic;

internal abstract class SequenceCursor2<T0>
{
    private int currentIndex;
    private readonly int initialIndex;
    private readonly IReadOnlyList<T0> source;
    private readonly T0 startValue;
    private readonly T0 endValue;

    protected SequenceCursor2(IReadOnlyList<T0> source, int initialInterIndex, T0 startValue, T0 endValue)
    {
        if (SequenceUtilities.IsNullOrEmpty(source))
            throw new ArgumentException("Source should not be NULL or empty", "source");

        this.source = source;
        if (initialInterIndex >= source.Count)
            throw new ArgumentOutOfRangeException("initialInterIndex", (object) initialInterIndex, string.Format("Specified initial inter-index '{0}' exceeds the length '{1}' of specified source", (object) initialInterIndex, (object) source.Count));

        this.currentIndex = this.initialIndex = initialInterIndex;
        this.startValue = startValue;
        this.endValue = endValue;
    }

    public T0 GetStartValue() => this.startValue;

    public T0 GetEndValue() => this.endValue;

    public IReadOnlyList<T0> GetSource() => this.source;

    public bool IsAtInitialIndex() => this.currentIndex == this.initialIndex;

    public int GetInitialIndex() => this.initialIndex;

    public bool IsAtEnd() => this.currentIndex == this.source.Count;

    public int GetPreviousIndex()
    {
        return this.IsAtInitialIndex() ? -1 : this.currentIndex - 1;
    }

    public int GetCurrentIndex()
    {
        return this.IsAtEnd() ? -1 : this.currentIndex;
    }

    public int GetStepCount()
    {
        // At the end this also equals currentIndex minus initialIndex, since currentIndex is then
        // source.Count.
        return this.IsAtInitialIndex() ? 0 : (this.IsAtEnd() ? this.source.Count - this.initialIndex : this.currentIndex - this.initialIndex);
    }

    public T0 Next()
    {
        if (this.IsAtEnd())
            return this.GetEndValue();

        T0 t0 = this.source[this.currentIndex];
        ++this.currentIndex;
        return t0;
    }

    public bool Advance(int count)
    {
        if (count < 0)
            throw new ArgumentOutOfRangeException("count");

        if (this.IsAtEnd())
            return false;
        // Landing exactly on source.Count also counts as running off the end, so the return is
        // false even though the move was made.
        if (this.currentIndex + count >= this.source.Count)
        {
            this.currentIndex = this.source.Count;
            return false;
        }

        this.currentIndex += count;
        return true;
    }

    internal T0 Previous() => this.IsAtInitialIndex() ? this.GetStartValue() : this.source[this.currentIndex - 1];

    internal T0 PeekAt(int offset)
    {
        if (offset == 0)
            return this.Previous();
        // Offsets count from the last returned element. For [a,b,c] starting at 0, after one Next
        // PeekAt(1) is b, while PeekAt(-1) gives the start value because step count 1 plus -1 is
        // below 1.
        return offset < 0
            ? (this.IsAtInitialIndex() || this.GetStepCount() + offset < 1 ? this.GetStartValue() : this.source[this.GetPreviousIndex() + offset])
            : (this.IsAtEnd() || this.currentIndex - 1 + offset >= this.source.Count ? this.GetEndValue() : this.source[this.currentIndex - 1 + offset]);
    }

    internal int Rewind(int stepsNumber)
    {
        if (stepsNumber < 0)
            throw new ArgumentOutOfRangeException("stepsNumber");
        if (stepsNumber == 0 || this.IsAtInitialIndex())
            return 0;

        int num1 = this.currentIndex;
        int num2 = num1 - stepsNumber;
        // Clamps at the starting index. For example, with initial 1 and current 4, Rewind(5)
        // computes -1, clamps it to 1, and returns the 3 steps actually moved.
        if (num2 <= this.initialIndex)
            num2 = this.initialIndex;

        this.currentIndex = num2;
        return num1 - num2;
    }
}
