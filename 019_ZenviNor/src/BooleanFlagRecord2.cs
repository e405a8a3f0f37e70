/*
 * Overlay entity that reports no clip boundary and ignores setting one.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class BooleanFlagRecord2 : OverlayEntity
{
	protected override bool HasClipBoundary()
	{
		return false;
	}

	protected override void SetClipBoundary(bool value)
	{
	}
}
