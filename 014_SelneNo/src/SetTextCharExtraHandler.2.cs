/*
 * Handles WMF set-text-char-extra objects by storing the object's extra character spacing in the
 * current style. Any other object type raises an ArgumentException naming this handler and the
 * type it received.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

sealed class SetTextCharExtraHandler : WmfObjectHandler
{
    public SetTextCharExtraHandler()
    {
    }

    public override void ProcessObject(WmfObject obj, Boolean requiresInitialization, IBorderSettings context)
    {
        var textCharExtra = obj as WmfSetTextCharExtra;
        if (textCharExtra == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + obj.GetType().Name);
        }

        context.GetStyle().SetTextCharExtra(textCharExtra.CharExtra);
    }
}
