internal class ListFormatBase : GridBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="T:ListFormatBase" /> class.
    /// </summary>
    public ListFormatBase(int value, int lengthSize, byte firstValue)
    : base(value, lengthSize, firstValue)
    {
    }

    /// <summary>
    /// Checks whether any value is non-zero.
    /// </summary>
    /// <returns>True if a non-zero value is present.</returns>
    public virtual bool HasNonZeroCoefficient()
    {
        // The leading value is checked first, then the optional list.
        if (crnh != 0)
        {
            return true;
        }

        if (crnj != null)
        {
            // Only the first crne entries are searched, from last to first; null entries count as
            // zero.
            for (int num = crne - 1; num >= 0; num--)
            {
                if (crnj[num] != null && crnj[num] != 0)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
