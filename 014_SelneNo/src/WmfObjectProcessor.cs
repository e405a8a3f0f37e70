/// <summary>
/// A WMF object handler whose ProcessObject override does nothing with its arguments.
/// </summary>
internal sealed class WmfObjectProcessor : WmfObjectHandler
{
    public WmfObjectProcessor() : base()
    {

    }
    public override void ProcessObject(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, bool flag, IBorderSettings settings)
    {

    }
}
