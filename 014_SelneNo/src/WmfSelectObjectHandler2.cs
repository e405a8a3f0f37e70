/*
 * Applies a select-object record during playback by selecting the object at the record's
 * ObjectIndex in the context's object table.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

sealed class WmfSelectObjectHandler2 : WmfObjectHandler
{
	// Constructors
	public WmfSelectObjectHandler2()
	{
	}

	// Instance Methods
	public override void ProcessObject(WmfObject obj, bool play, IBorderSettings context)
	{
		WmfSelectObject wmfSelectObject;
		wmfSelectObject = obj as WmfSelectObject;
		// Any other record type raises an ArgumentException naming this handler and the actual
		// type.
		if (wmfSelectObject == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + obj.GetType().Name);
		}
		context.GetStyle().GetObjectTable().Select(wmfSelectObject.ObjectIndex);
	}
}
