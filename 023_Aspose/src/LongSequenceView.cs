using System.Collections.Generic;
using System;

/// <summary>
/// Provides indexed access to the values of a region as System.Int64 values.
/// </summary>
internal sealed class LongSequenceView : SequenceBase<IList<System.Int64>>
{
    #region Constructors and Destructors

    /// <summary>Initializes a new instance of the LongSequenceView class.</summary>
    /// <param name="region">The region to read.</param>
    /// <param name="kind">The kind of element to read.</param>
    /// <param name="source">The source that supplies the values.</param>
    public LongSequenceView(ImageRegion region, ElementKind kind, ValueSource source) : base(region, kind, source)
    {
        // The kind picks which of the source's two backing arrays this view reads from.
        if (kind == ElementKind.v)
        {
            this.fuv = source.kol();
        }
        else
        {
            this.fuv = source.kon();
        }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the size of one element in bytes
    /// </summary>
    public override int ElementSize
    {
        get
        {
            return 8;
        }
    }

    /// <summary>
    /// Gets the element type
    /// </summary>
    /// <value>The Type object for System.Int64</value>
    public override Type ElementType
    {
        get
        {
            return typeof(System.Int64);
        }
    }

    #endregion

    /// <summary>
    /// Gets the value specified by the index parameter
    /// </summary>
    /// <returns>
    /// The stored System.Int64 if the index falls inside the region; otherwise 0.
    /// </returns>
    [System.Runtime.CompilerServices.IndexerName("d")]
    public System.Int64 this[int index]
    {
        get
        {
            // The flat index is split into a row and a column by the row length c; with c = 10,
            // index 23 gives row 2, column 3.
            this.b = index / this.c;
            this.m = index % this.c;
            // Positions outside the region's columns or rows read as 0 instead of throwing, unless
            // eiw is set, in which case every index is read without checking.
            if (this.eiw || this.m < this.n & this.b < this.B)
            {
                // Offset equals base plus row times stride plus column, so the stride t can be
                // larger than the visible width.
                this.O = this.v + this.b * this.t + this.m;
                return this.fuv[this.O];
            }

            // Zero is returned for positions that fall outside the region.
            return (Int64)0;
        }
    }

    /// <summary>
    /// Gets a block of System.Int64 values from the target.
    /// </summary>
    /// <param name="start">The sample in the target to start gathering data.</param>
    /// <param name="destination">Array to contain requested data.</param>
    /// <param name="destinationIndex">Start index in destination to store requested data.</param>
    /// <param name="length">Number of samples to retrieve.</param>
    public void CopyRange(int start, System.Int64[] destination, int destinationIndex, int length)
    {
        for (int n = 0; n < length; n++)
        {
            // Each element goes through the indexer, so out-of-region positions are copied as 0.
            destination[destinationIndex + n] = this[start + n];
        }
    }

    /// <summary>
    /// Gets a block of values from the target.
    /// </summary>
    /// <param name="start">The sample in the target to start gathering data.</param>
    /// <param name="destination">Array to contain requested data.</param>
    /// <param name="destinationIndex">Start index in destination to store requested data.</param>
    /// <param name="length">Number of samples to retrieve.</param>
    public override void CopyRange(int start, Array destination, int destinationIndex, int length)
    {
        // A destination that is not a long[] turns into null here, and writing to it then fails.
        this.CopyRange(start, destination as System.Int64[], destinationIndex, length);
    }
}
