/*
 * Subclasses implement ProcessObject to handle one WmfObject with a clip flag.
 */
using SelneNo.FileFormats.Wmf.Objects;

internal abstract class WmfObjectHandler
{
    public abstract void ProcessObject(WmfObject args, bool clip, IBorderSettings graphics);
}
