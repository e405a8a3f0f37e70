/*
 * Base for writers that carry per-component minimum and maximum arrays. The constructor checks
 * each array against its count, and WriteContent writes the component count, the minimums and the
 * maximums before the base content.
 */
using System;

internal abstract class RangeSpecification : ImageDataWriter2
{
    private readonly int firstCount;
    private readonly int secondCount;
    private readonly float[] minimums;
    private readonly float[] maximums;

    protected abstract int GetComponentCount();

    internal RangeSpecification(RenderContext3 context, int firstCount, int secondCount, float[] minimums, float[] maximums)
        : base(context)
    {
        this.firstCount = firstCount;
        this.secondCount = secondCount;
        ValidateRanges(minimums, this.GetFirstCount());
        this.minimums = minimums;
        ValidateRanges(maximums, this.GetSecondCount());
        this.maximums = maximums;
    }

    private static void ValidateRanges(float[] values, int count)
    {
        // Length must be a multiple of count, and a count of zero makes the modulo throw
        // DivideByZeroException.
        if (values.Length % count != 0)
        {
            throw new ArgumentException(StringTable.GetString(1522555467));
        }

        // Each of the first count pairs must run low then high: for count 2, {0,1,-1,1} passes and
        // {1,0,0,1} throws.
        for (int i = 0; i < count; i++)
        {
            if (values[i * 2] > values[i * 2 + 1])
            {
                throw new ArgumentException(StringTable.GetString(1522555434));
            }
        }
    }

    internal override void WriteContent(IndexTableWriter writer)
    {
        writer.WriteEntry(StringTable.GetString(1522555403), this.GetComponentCount());
        writer.WriteEntry(StringTable.GetString(1522555623), this.minimums);
        writer.WriteEntry(StringTable.GetString(1522555605), this.maximums);
        base.WriteContent(writer);
    }

    /// <summary>
    /// Returns the stored array itself, so a caller's changes reach WriteContent.
    /// </summary>
    internal float[] GetMinimums()
    {
        return this.minimums;
    }

    internal float[] GetMaximums()
    {
        return this.maximums;
    }

    internal int GetFirstCount()
    {
        return this.firstCount;
    }

    internal int GetSecondCount()
    {
        return this.secondCount;
    }
}
