/*
 * Applies a WMF set-text-align record by passing its TextAlign value as an int to cbuy on the
 * object that bpbf returns for the settings' style.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetTextAlignHandler : WmfObjectHandler {
	public WmfSetTextAlignHandler() {
	}

	public override void ProcessObject(WmfObject wmfObject, bool flag, IBorderSettings settings)
	{
		// Any other record type throws ArgumentException with a message naming this handler and
		// the type it received.
		if (!(wmfObject is WmfSetTextAlign setTextAlign))
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
		}
		settings.GetStyle().bpbf().cbuy((int) setTextAlign.TextAlign);
	}
}
