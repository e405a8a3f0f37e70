/// <summary>
/// The second constructor passes an existing instance straight to the PsdImage2 base.
/// </summary>
internal sealed class UiStateCopy : PsdImage2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UiStateCopy"/> class.
    /// </summary>
    public UiStateCopy()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UiStateCopy"/> class with specific params
    /// </summary>
    public UiStateCopy(UiStateCopy param)
        : base(param)
    {
    }
}
