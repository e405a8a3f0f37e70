/// <summary>
/// Splits a rectangle into horizontal stripes.
/// </summary>
internal sealed class StripeSplitter
{
    // Initializes a new instance of the <see cref="StripeSplitter" /> class
    public StripeSplitter()
    {
    }

    /// <summary>
    /// Gets the part of the rectangle that falls into the stripe with the given index.
    /// </summary>
    /// <param name="index">Stripe index.</param>
    /// <param name="lastIndex">Index of the last stripe.</param>
    /// <param name="factor">Stripe height in units of eight rows.</param>
    /// <param name="rect">Rectangle to split.</param>
    /// <returns>Rectangle.</returns>
    public static IntRect GetStripe(int index, int lastIndex, int factor, IntRect rect)
    {
        // Stripe height in rows; for example, factor 2 gives 16.
        var bitsPerPixel = 8 * factor;
        // Index of the stripe containing the rectangle's top; for example, top 20 with height 16
        // gives 1.
        int max = rect.GetTop() / bitsPerPixel;

        // The stripe holding the top starts at the top itself, and later stripes start at index
        // times the height.
        var x = index == max ? rect.GetTop() : index * bitsPerPixel;

        var width = bitsPerPixel;

        // The last stripe ends at Bottom(), and others end at the next multiple of the height.
        // With top 20, bottom 50 and height 16, stripe 1 gets 32 − 20 = 12 and a last stripe 3
        // gets 50 − 48 = 2.
        if (index == lastIndex)
        {
            if (index == max)
            {
                width = rect.Bottom() - rect.GetTop();
            }
            else
            {
                width = rect.Bottom() - (index * bitsPerPixel);
            }
        }
        else
        {
            if (index == max)
            {
                width = ((index + 1) * bitsPerPixel) - rect.GetTop();
            }
        }

        // Only the vertical start and extent vary between stripes; left and width come from rect
        // unchanged.
        return new IntRect(rect.GetLeft(), x, rect.GetWidth(), width);
    }
}
