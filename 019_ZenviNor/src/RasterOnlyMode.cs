/// <summary>
/// Overrides IsRasterOnly to always return true for this CadDictionaryWriter2 subclass.
/// </summary>
internal sealed class RasterOnlyMode : CadDictionaryWriter2
{
    protected override bool IsRasterOnly()
    {
        return true;
    }
}
