/*
 * Mutable tag entry. Describe prints origin, target and value in invariant culture but leaves out
 * Index. GetHeaderSize returns 20 for the old layout, otherwise 12.
 */
using System;
using System.Globalization;
internal sealed class EntryInfo2
{

	public TagId Origin;

	public TagType Target;

	public int Index;

	public ulong Value;

	public EntryInfo2()
	{
	}

	public string Describe()
	{
		return this.Origin.ToString() + ", " + this.Target.ToString() + " - " + this.Value.ToString(CultureInfo.InvariantCulture);
	}

	public static int GetHeaderSize(bool showAsOld)
	{
		if (showAsOld)
		{
			return 20;
		}
		return 12;
	}
}
