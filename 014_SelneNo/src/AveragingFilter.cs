/// <summary>
/// Averages adjacent sample pairs of each row into the first half of the row.
/// </summary>
internal sealed class AveragingFilter : IShortWriter
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AveragingFilter"/> class.
    /// </summary>
    public AveragingFilter()
    {
    }

    /// <summary>
    /// Averages sample pairs with alternating rounding to reduce visual contouring.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="size">The size.</param>
    /// <param name="cfaPattern">The cfa pattern.</param>
    public void Write(short[] buffer, int offset, int size, int cfaPattern)
    {
        // Each row is cfaPattern samples long; a trailing partial row is left untouched.
        int rowStart = offset;
        for (int row = 0; row < size / cfaPattern; row++)
        {
            int target = 0;
            int rounding = 0;
            int source = 0;
            // Writes in place over the first half; safe because target never passes source.
            while (target < (cfaPattern >> 1))
            {
                buffer[rowStart + target] = (short)((buffer[rowStart + source] + buffer[rowStart + source + 1] + rounding) >> 1);
                // The rounding alternates 0,1,0,... so the pair (1,2) averages to 1 and the next
                // such pair to 2, which avoids a consistent bias.
                rounding ^= 1;

                target++;
                source += 2;
            }

            rowStart += cfaPattern;
        }
    }
}
