/*
 * Applies a layout record by copying its LayoutMode into the state of the context's device
 * context, throwing ArgumentException when the object is not a WmfSetLayout.
 */
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class SetLayoutRecord : WmfRecordHandler
{
    public override void Apply(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject
, bool flag, IPositionable context)
    {
        var typedObject = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfSetLayout;

        if (typedObject == null)
        {
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183
            ) + wmfObject.GetType().Name);
        }

        context.GetDeviceContext().GetState().LayoutMode = typedObject.LayoutMode;
    }
}
