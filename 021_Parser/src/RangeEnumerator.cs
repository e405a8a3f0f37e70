/// <summary>
/// For loop reader help class.
/// </summary>
internal class RangeEnumerator
{
    /// <summary>
    /// Reads begin at one before the start, so the first MoveNext yields the start itself.
    /// </summary>
    private readonly int _start;
    private readonly int _end;
    private int _i;

    /// <summary>
    /// Initializes a new instance of the <see cref="RangeEnumerator"/> class.
    /// </summary>
    /// <param name="start">
    /// The start number.
    /// </param>
    /// <param name="end">
    /// The end number.
    /// </param>
    public RangeEnumerator(int start, int end)
    {
        _start = start;
        _end = end;
        // The counter sits one below the start until the first MoveNext. For start 3 and end 5,
        // the values seen are 3, 4 and 5. If start is greater than end, MoveNext returns false on
        // the first call.
        _i = start - 1;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>
    /// The value.
    /// </returns>
    public int Current()
    {
        return _i;
    }

    /// <summary>
    /// Processes next value.
    /// </summary>
    /// <returns>
    /// The next value flag.
    /// </returns>
    public bool MoveNext()
    {
        var num = _i + 1;
        // The end is inclusive. The counter does not advance once the end is passed, so repeated
        // calls keep returning false.
        if (num > _end)
        {
            return false;
        }

        _i = num;
        return true;
    }
}
