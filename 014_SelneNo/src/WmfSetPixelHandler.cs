using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class WmfSetPixelHandler : WmfObjectHandler
{
    public WmfSetPixelHandler()
    {
    }

    /// <summary>
    /// Processes the WMF record.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="loadPhase">if set to <c>true</c> [load phase].</param>
    /// <param name="graphics">The target graphics.</param>
    public override void ProcessObject(WmfObject record, bool loadPhase, IBorderSettings graphics)
    {
        // Any other record type is rejected, and the message includes both type names.
        if (!(record is WmfSetPixel p))
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + record.GetType().Name);

        // During loading only the offset is recorded. The pixel is drawn in the later pass.
        if (loadPhase == true)
        {
            graphics.SetOffset(p.Point);
        }
        else
        {
            graphics.GetStyle().cztv(p.Point);
        }
    }
}
