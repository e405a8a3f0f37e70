/*
 * Handles WMF create-brush-indirect objects by adding the object's log brush to the style's object
 * table at the object's index. Any other object type raises an ArgumentException naming this
 * handler and the type it received.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

sealed class CreateBrushHandler : WmfObjectHandler
{
    public CreateBrushHandler()
    {
    }

    public override void ProcessObject(WmfObject obj, Boolean requiresInitialization, IBorderSettings context)
    {
        var createBrushInDirect = obj as WmfCreateBrushInDirect;
        if (createBrushInDirect == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + obj.GetType().Name);
        }

        context.GetStyle().GetObjectTable().AddBrush(createBrushInDirect.Index, createBrushInDirect.LogBrush);
    }
}
