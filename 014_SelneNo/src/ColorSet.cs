/// <summary>
/// Plain data holder for a color-space header and six color-channel slots, with no behavior.
/// </summary>
internal sealed class ColorSet
{
	public ColorSpace2 Header;

	public ColorChannel2 Slot1;

	public ColorChannel2 Slot2;

	public ColorChannel2 Slot3;

	public ColorChannel2 Slot4;

	public ColorChannel2 Slot5;

	public ColorChannel2 Slot6;
}
