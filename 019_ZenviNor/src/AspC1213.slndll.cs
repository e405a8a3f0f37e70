/// <summary>
/// Before saving, takes bits 1, 2 and 4 of the layer's Flags and writes them as flags, with
/// HasNegativeColor() written second.
/// </summary>
internal sealed class FlagsReader : LayerObject
{
	protected override void OnBeforeSave()
	{
		short flags = GetLayer().Flags;
		bool isFrozen = (flags & 1) > 0;
		bool isRowFilled = (flags & 2) > 0;
		bool isLocked = (flags & 4) > 0;
		WriteFlag(isFrozen);
		WriteFlag(HasNegativeColor());
		WriteFlag(isRowFilled);
		WriteFlag(isLocked);
	}
}
