/*
 * Handles a WMF DIB bit-block transfer record. In a placeable file it only sets the device area to
 * the destination rectangle. Otherwise it forwards the source image, destination position and
 * size, raster operation and source position to the device style's BitBlt, passing null, 0 and
 * palette-index color usage for the remaining arguments.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// A WMF draw record for <see cref="WmfDibBitBlt"/>
/// </summary>
internal sealed class WmfDibBitBltHandler : WmfObjectHandler
{
    public WmfDibBitBltHandler()
    {
    }

    public override void ProcessObject(WmfObject objects, bool isPlaceable, IBorderSettings device)
    {
        // Any other record type is refused with an ArgumentException that names both types.
        var dibBitBatBoj = objects as WmfDibBitBlt;
        if (dibBitBatBoj == null)
        {
            throw new ArgumentException(this.GetType().Name + " can't process " + objects.GetType().Name);
        }

        if (isPlaceable)
        {
            device.SetArea(new Rectangle(dibBitBatBoj.DstPos, new Size(dibBitBatBoj.Width, dibBitBatBoj.Height)));
        }
        else
        {
            device.GetStyle().BitBlt(
                dibBitBatBoj.Source,
                dibBitBatBoj.DstPos.X,
                dibBitBatBoj.DstPos.Y,
                dibBitBatBoj.Width,
                dibBitBatBoj.Height,
                dibBitBatBoj.RasterOperation,
                dibBitBatBoj.SrcPos.X,
                dibBitBatBoj.SrcPos.Y,
                null,
                0,
                EmfDibColors.DIB_PAL_INDICES);
        }
    }
}
