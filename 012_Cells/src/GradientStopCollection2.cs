/// <summary>
/// Keeps an ordered list of gradient stops, each built from a colour and a position, and can
/// compare two lists stop by stop.
/// </summary>
internal sealed class GradientStopCollection2 : System.Collections.CollectionBase
{
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ayc this[System.Int32 index]
    {
        get
        {
            return (ayc)this.InnerList[index];
        }
    }

    public void Add(System.Drawing.Color color, System.Single position)
    {
        ayc stop = new ayc();
        // The colour is set before the position, and both go through wqs overloads on the new
        // stop.
        stop.wqs(color);
        stop.wqs(position);
        this.InnerList.Add(stop);
    }

    internal ayc GetItem(System.Int32 index)
    {
        return (ayc)this.InnerList[index];
    }

    /// <summary>
    /// Lists with different counts are unequal. Otherwise the first index where wqs returns false
    /// makes them unequal, so order matters.
    /// </summary>
    internal System.Boolean SameAs(GradientStopCollection2 other)
    {
        if (this.Count != other.Count)
        {
            return false;
        }

        for (System.Int32 index = 0; index < this.InnerList.Count; index++)
        {
            if (!this.GetItem(index).wqs(other.GetItem(index)))
            {
                return false;
            }

            continue;
        }

        return true;
    }
}
