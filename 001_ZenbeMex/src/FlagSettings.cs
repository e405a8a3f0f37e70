using System;

/// <summary>
/// Splits a packed flag value into its named parts.
/// </summary>
internal sealed class FlagSettings : BitFlagsBase
{
	public FlagSettings()
	{
	}

	public static string FirstFlagKey = StringTable2.Lookup(-2076526397);
	public static string SecondFlagKey = StringTable2.Lookup(-2076526359);

	public override void SetFlags(int value)
	{
		mValue = value;
		// Bit 2 gives the first flag and bits 3 to 4 the second: a value of 28 gives 1 and 3.
		mFlags[FirstFlagKey] = value >> 2 & 1;
		mFlags[SecondFlagKey] = value >> 3 & 3;

		if (SegmentStreamReader.TraceEnabled)
			Console.WriteLine(mFlags);
	}
}
