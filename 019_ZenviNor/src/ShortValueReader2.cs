/// <summary>
/// Overrides two base hooks: the odd-named check always returns false, and the view flags come from
/// ReadShort.
/// </summary>
internal sealed class ShortValueReader2 : DefaultCodeProvider
{
    protected override bool __n4af61a3879545e2d95dcef74()
    {
        return false;
    }

    protected override short ReadViewFlags()
    {
        return this.ReadShort();
    }
}
