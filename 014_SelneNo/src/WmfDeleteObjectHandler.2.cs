/*
 * Handles a WMF delete-object record by removing the entry at its ObjectIndex from the object
 * table of the context's style.
 */
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Handles the WmfDeleteObject record.
/// </summary>
/// <inheritdoc />
internal sealed class WmfDeleteObjectHandler : WmfObjectHandler
{
    public WmfDeleteObjectHandler()
    {
    }

    public override void ProcessObject(WmfObject obj, bool metafile16, IBorderSettings context)
    {
        var deleteObj = obj as WmfDeleteObject;
        // Any other record type throws ArgumentException with a message naming this handler's type
        // and the received type.
        if (deleteObj == null)
        {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765473) + obj.GetType().Name);
        }

        context.GetStyle().GetObjectTable().DeleteObject(deleteObj.ObjectIndex);
    }
}
