/// <summary>
/// Plain holder for six LookupEntry slots, four flags and a worksheet. All of them are
/// assembly-visible fields that the constructor explicitly sets to null or false.
/// </summary>
internal sealed class SlotBundle
{
	internal LookupEntry PrimarySlot;

	internal LookupEntry SecondarySlot;

	internal LookupEntry TertiarySlot;

	internal LookupEntry QuaternarySlot;

	internal LookupEntry QuinarySlot;

	internal LookupEntry SenarySlot;

	internal bool FlagOne;

	internal bool FlagTwo;

	internal bool FlagThree;

	internal bool FlagFour;

	internal Worksheet3 Worksheet;

	internal SlotBundle()
	{
		this.PrimarySlot = null;
		this.SecondarySlot = null;
		this.TertiarySlot = null;
		this.QuaternarySlot = null;
		this.QuinarySlot = null;
		this.SenarySlot = null;
		this.FlagOne = false;
		this.FlagTwo = false;
		this.FlagThree = false;
		this.FlagFour = false;
		this.Worksheet = null;
	}
}
