using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// internal class to store handler operation for WmfSelectObject record
/// </summary>
internal sealed class WmfSelectObjectHandler : WmfRecordHandler
{
    /// <inheritdoc />
    public override void Execute(WmfObject objectt, bool isRenderingAllowed, IPositionable wmfRecord)
    {
        // Any object other than a WmfSelectObject throws, and the message names the type that was
        // actually received.
        var deleteObject = objectt as WmfSelectObject
           ?? throw new ArgumentException(GetType().Name + " required " + "WmfSelectObject and parameter of type " + objectt.GetType().Name);

        // Selection is by the record's index into the renderer's object table.
        wmfRecord.GetRenderer().GetObjectTable().SelectObject(deleteObject.ObjectIndex);
    }
}
