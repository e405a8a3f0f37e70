/// <summary>
/// Creates its pnn helper in the constructor and passes itself as the owner.
/// </summary>
internal sealed class SourceHolder : xqd
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SourceHolder"/> class.
    /// </summary>
    public SourceHolder()
    {
        dweg = new pnn(this);
    }
}
