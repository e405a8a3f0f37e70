/*
 * Replays a WMF set-pixel record: other record types raise an ArgumentException naming both types,
 * and chooseShape decides whether the point sets the data source's position or is added to its
 * vector canvas.
 */
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class SetPixelRecordHandler2 : WmfRecordHandler
{
    public override void Play(WmfObject obj, bool chooseShape, IPositionable dataSource)
    {
        WmfSetPixel wmfSetPixelObject = obj as WmfSetPixel;
        if (wmfSetPixelObject == null)
        {
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + obj.GetType().Name);
        }

        if (chooseShape)
        {
            dataSource.SetPosition(wmfSetPixelObject.Point);
        }
        else
        {
            dataSource.GetVectorCanvas().AddPoint(wmfSetPixelObject.Point);
        }
    }
}
