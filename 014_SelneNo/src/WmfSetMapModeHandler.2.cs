using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Handles the <see cref="WmfSetMapMode"/> object of the Wmf image.
/// </summary>
internal sealed class WmfSetMapModeHandler : WmfRecordHandler
{
    public WmfSetMapModeHandler()
    {
    }

    /// <inheritdoc />
    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader br, WmfRecord record)
    {
        if (!(wmfObject is WmfSetMapMode))
        {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }

        var mapMode = (WmfSetMapMode)wmfObject;
        var value = br.ReadInt16();
        mapMode.MapMode = (Consts.WmfMapMode)(short)(value == 0 ? (short)Consts.WmfMapMode.MmText : value);
    }
    /// <inheritdoc />
    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter bw)
    {
        var mapMode = wmfObject as WmfSetMapMode;
        if (mapMode == null)
        {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }

        bw.WriteInt16((System.Int16)mapMode.MapMode);
    }
}
