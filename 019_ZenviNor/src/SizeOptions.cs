/// <summary>
/// Represents size options.
/// </summary>
internal sealed class SizeOptions
{
    private int lineIndex;
    private int nextCollectionIndex;
    private bool writeMode;

    /// <summary>
    /// Initializes a new instance of the <see cref="SizeOptions"/> class.
    /// </summary>
    /// <param name="lineIndex">Index of the line.</param>
    /// <param name="nextCollectionIndex">Next index of the collection.</param>
    /// <param name="writeMode">if set to <c>true</c> [write mode].</param>
    public SizeOptions(int lineIndex, int nextCollectionIndex, bool writeMode)
    {
        // The values are stored as given with no range check, and the class shows no way to read
        // them back.
        this.lineIndex = lineIndex;
        this.nextCollectionIndex = nextCollectionIndex;
        this.writeMode = writeMode;
    }
}
