internal sealed class FileNameFormatter : tvr
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FileNameFormatter"/> class.
    /// </summary>
    public FileNameFormatter()
    {
    }

    /// <summary>
    /// Formats the name from the two inherited values and the given container.
    /// </summary>
    internal override string FormatName(StyleIndex container)
    {
        return NumberFormatBuilder.ResolveSections(eiab(), eiac(), container);
    }
}
