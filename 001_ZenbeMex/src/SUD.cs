/*
 * Handles MUL.CommandBarOffsets through dUD; its override passes m().Y().U() to m().I().v3, then
 * calls m3.
 */
#pragma warning disable CS1591

internal sealed class SUD : dUD
{
    public SUD(TUL reader) : base(MUL.CommandBarOffsets, reader, 0)
    {
    }

    internal override void dUDiFu()
    {
        this.m().I().v3(this.m().Y().U());
        this.m().I().m3();
    }
}
