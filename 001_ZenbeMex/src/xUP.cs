/// <summary>
/// Passes 13 to the AUP base and creates an IUV for each requested index.
/// </summary>
internal sealed class xUP : AUP
{
    internal xUP() : base(13)
    {
    }

    protected override object AUPiFu(int index)
    {
        return new IUV(index);
    }
}
