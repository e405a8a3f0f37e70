internal sealed partial class ImageSourceHolder : TypedWrapper
{
    private StateKind streamSource;
    private CssLength fileSource;
    /// <summary>
    /// True after SetFileSource and false after SetStreamSource; each setter only flips the flag
    /// and leaves the other source field as it was.
    /// </summary>
    private bool isFileBased;

    internal static ImageSourceHolder Create(CodedValue value)
    {
        return new ImageSourceHolder(value);
    }

    /// <summary>
    /// Returns the stored value whatever the flag says, so check IsFileBased first.
    /// </summary>
    public CssLength GetFileSource()
    {
        return this.fileSource;
    }
    private void SetFileSource(CssLength value)
    {
        this.fileSource = value;
        this.isFileBased = true;
    }

    public StateKind GetStreamSource()
    {
        return this.streamSource;
    }
    private void SetStreamSource(StateKind value)
    {
        this.streamSource = value;
        this.isFileBased = false;
    }
    public bool IsFileBased()
    {
        return this.isFileBased;
    }
}
