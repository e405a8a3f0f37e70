/// <summary>
/// Records a border side's color in Usage and its style both as the raw value and as a ColorCodec
/// name, taken from either a CellFormat7 side or a BorderLine. Both factories replace a color that
/// reports anij() with ColorModel.AutomaticIndex and 64.
/// </summary>
internal sealed class KeyIdentity
{
	internal string Identifier;

	internal BorderStyle2 Subject;

	internal CellColor Usage = new CellColor(false);

	public KeyIdentity()
	{
	}

	internal static KeyIdentity CreateFromEntry(CellFormat7 entry, BorderSide side)
	{
		KeyIdentity identity = new KeyIdentity();
		identity.Usage.anis(entry.bmju()[side].uvt);
		if (identity.Usage.anij())
		{
			identity.Usage.anii(ColorModel.AutomaticIndex, 64);
		}
		identity.Identifier = ColorCodec.BorderStyleName(entry.bmju()[side].uwb());
		identity.Subject = entry.bmju()[side].uwb();
		return identity;
	}

	internal static KeyIdentity CreateFromRecord(BorderLine line)
	{
		KeyIdentity identity = new KeyIdentity();
		identity.Usage.anis(line.uvt);
		if (identity.Usage.anij())
		{
			identity.Usage.anii(ColorModel.AutomaticIndex, 64);
		}
		identity.Identifier = ColorCodec.BorderStyleName(line.uwb());
		identity.Subject = line.uwb();
		return identity;
	}

	internal static bool AreEquivalent(KeyIdentity first, KeyIdentity second)
	{
		if (first == null)
		{
			if (second == null)
			{
				return true;
			}
		}
		else if (second != null)
		{
			// Equivalence needs colors that match by anil() and equal names; Subject is not
			// compared, and two nulls count as equal.
			if (first.Usage.anil(second.Usage))
			{
				return false;
			}
			if (!first.Identifier.Equals(second.Identifier))
			{
				return false;
			}
			return true;
		}
		return false;
	}
}
