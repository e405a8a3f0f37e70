internal sealed partial class BooleanFlagWrapper : ImageOperationBase
{
    private bool privateFlag;

    /// <summary>
    /// Stores the given value through the Flag property, not the field directly.
    /// </summary>
    public BooleanFlagWrapper(bool flag)
    {
        this.Flag = flag;
    }
}
