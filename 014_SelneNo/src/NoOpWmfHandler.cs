/*
 * WMF object handler whose ProcessObject does nothing, so any object passed to it is skipped
 * without changing output or settings.
 */
using Aspose.Rendering;

using Aspose.Rendering.Pdf;

using SelneNo.Graphics;

using SelneNo;

using SelneNo.Fonts;

using SelneNo.FileFormats.Emf.Emf;

using SelneNo.FileFormats.Emf.Emf.Consts;

using SelneNo.FileFormats.Emf.Emf.Objects;

using SelneNo.FileFormats.Emf.Emf.Records;

using SelneNo.FileFormats.Emf.Emf.Records.Misc;

using SelneNo.FileFormats.Wmf.Objects;

internal sealed class NoOpWmfHandler : WmfObjectHandler
{
    public NoOpWmfHandler()
    {
    }

    public override void ProcessObject(WmfObject wmfObject, bool flag, IBorderSettings settings)
    {
    }
}
