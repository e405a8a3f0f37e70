/// <summary>
/// Collects thirteen element properties by numeric ID through SetOption and writes them as one
/// element through WriteOptions, which must be called afterwards. SetOption counts non-default
/// values: for IDs 889 and 891 a false bool counts, for other bools a true one counts, and every
/// non-bool counts. An ID outside the switch still adds to the count but stores nothing.
/// WriteOptions writes nothing while the count is zero, so SetOption(889, true) alone produces no
/// output. The count never resets, so repeated IDs add up and a second WriteOptions call writes the
/// element again.
/// </summary>
internal sealed class PropertyRecordWriter
{
	private readonly ElementWriter3 writer;

	private int nonDefaultCount;

	private string levelValue;

	private string offsetValue;

	private string anchorValue;

	private string wrapValue;

	private string sizeValue;

	private string signedOffsetValue;

	private string firstFlagValue;

	private string secondFlagValue;

	private string thirdFlagValue;

	private string fourthFlagValue;

	private string fifthFlagValue;

	private string sixthFlagValue;

	private string seventhFlagValue;

	internal PropertyRecordWriter(ElementWriter3 writer)
	{
		this.writer = writer;
	}

	internal void SetOption(int propId, object value)
	{
		if (value is bool)
		{
			if (propId == 889 || propId == 891)
			{
				if (!(bool)value)
				{
					nonDefaultCount++;
				}
			}
			else if ((bool)value)
			{
				nonDefaultCount++;
			}
		}
		else
		{
			nonDefaultCount++;
		}
		switch (propId)
		{
		case 834:
			anchorValue = EnumTextMapper2.ToText((AnchorKind)value);
			break;
		case 835:
			wrapValue = EnumTextMapper2.ToText((ImageWrap)value);
			break;
		case 837:
			signedOffsetValue = UnitFormatter.FormatSignedMeasure((int)value);
			break;
		case 836:
			sizeValue = UnitFormatter.FormatMeasure((int)value);
			break;
		case 833:
			offsetValue = UnitFormatter.FormatMeasure((int)value);
			break;
		case 832:
			levelValue = EnumTextMapper2.ToText((OpaqueLevel)value);
			break;
		case 889:
			firstFlagValue = UnitFormatter.FormatBoolIfDiffers(value, true);
			break;
		case 891:
			thirdFlagValue = UnitFormatter.FormatBoolIfDiffers(value, true);
			break;
		case 893:
			fifthFlagValue = UnitFormatter.FormatBoolIfDiffers(value, false);
			break;
		case 892:
			fourthFlagValue = UnitFormatter.FormatBoolIfDiffers(value, false);
			break;
		case 890:
			secondFlagValue = UnitFormatter.FormatBoolIfDiffers(value, false);
			break;
		case 895:
			seventhFlagValue = UnitFormatter.FormatBoolIfDiffers(value, false);
			break;
		case 894:
			sixthFlagValue = UnitFormatter.FormatBoolIfDiffers(value, false);
			break;
		}
	}

	internal void WriteOptions()
	{
		if (nonDefaultCount <= 0)
		{
			return;
		}
		writer.efsg(StringTable2.Lookup(-2076666989));
		writer.cmvb(StringTable2.Lookup(-2076667005), StringTable2.Lookup(-2076393688));
		writer.cmvb(StringTable2.Lookup(-2076907344), levelValue);
		writer.cmvb(StringTable2.Lookup(-2076323362), offsetValue);
		writer.cmvb(StringTable2.Lookup(-2076790293), anchorValue);
		writer.cmvb(StringTable2.Lookup(-2076272243), wrapValue);
		writer.cmvb(StringTable2.Lookup(-2076274848), sizeValue);
		writer.cmvb(StringTable2.Lookup(-2076744240), signedOffsetValue);
		writer.cmvb(StringTable2.Lookup(-2077014266), firstFlagValue);
		writer.cmvb(StringTable2.Lookup(-2076666945), secondFlagValue);
		writer.cmvb(StringTable2.Lookup(-2076666961), thirdFlagValue);
		writer.cmvb(StringTable2.Lookup(-2076666914), fourthFlagValue);
		writer.cmvb(StringTable2.Lookup(-2076666935), fifthFlagValue);
		writer.cmvb(StringTable2.Lookup(-2076666940), sixthFlagValue);
		writer.cmvb(StringTable2.Lookup(-2076666891), seventhFlagValue);
		writer.efsg();
	}
}
