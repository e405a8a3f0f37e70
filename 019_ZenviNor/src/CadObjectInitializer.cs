/*
 * Loads the buffer before the base body read, resolves object references through
 * GetHandle().aodh(), reads owners in place of plot flags, and skips the tail.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
internal class CadObjectInitializer : PlotViewNameApplier
{
    public override void ReadBody()
    {
        LoadBuffer();

        base.ReadBody();
    }
    
    internal override HandleEntry ReadObjectRef()
    {
        return GetHandle().aodh();
    }

    protected override void ReadPlotFlags()
    {
        ReadOwners();
    }

    protected override void ReadTail()
    {
    }
}
