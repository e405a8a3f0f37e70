/*
 * Gathers property values passed in by integer key, formats each into a text field and counts how
 * many differ from their defaults. WriteSummary then writes one element of fourteen eycp
 * name/value pairs between brdo calls, but only if at least one counted value was seen. Fields
 * whose key never arrived are still written, as null. The counter and the fields are only ever
 * set, never cleared, so one instance describes one sequence of SetProperty calls.
 */
using ZenbeMex;

internal sealed class DocumentPropertyCollector
{
	private readonly ElementWriter4 writer;

	/// <summary>
	/// Repeated calls for the same key are counted again, so this is a count of calls, not of
	/// distinct keys.
	/// </summary>
	private int changeCount;

	private string sectionKindText;

	private string firstIndexText;

	private string groupStateText;

	private string textDirectionText;

	private string secondIndexText;

	private string altIndexText;

	private string firstInvertedFlagText;

	private string firstFlagText;

	private string secondInvertedFlagText;

	private string secondFlagText;

	private string thirdFlagText;

	private string fourthFlagText;

	private string fifthFlagText;

	internal DocumentPropertyCollector(ElementWriter4 writer)
	{
		this.writer = writer;
	}

	internal void SetProperty(int key, object value)
	{
		if (value is bool)
		{
			// Keys 889 and 891 are formatted with the inverted flag at the matching cases below,
			// so false is their non-default value.
			if (key == 889 || key == 891)
			{
				if (!(bool)value)
				{
					changeCount++;
				}
			}
			else if ((bool)value)
			{
				changeCount++;
			}
		}
		else
		{
			// A value that is not bool always counts, whatever its content.
			changeCount++;
		}
		// A key not listed here still raises the count but sets no field.
		switch (key)
		{
		case 890:
			firstFlagText = ValueFormatter.FormatBoolIfChanged(value, false);
			break;
		case 834:
			groupStateText = EnumTextCodec.FormatObjectKind((GroupState)value);
			break;
		case 894:
			fourthFlagText = ValueFormatter.FormatBoolIfChanged(value, false);
			break;
		case 836:
			secondIndexText = ValueFormatter.FormatEnumValue((int)value);
			break;
		case 835:
			textDirectionText = EnumTextCodec.FormatTextDirection((TextDirection)value);
			break;
		case 833:
			firstIndexText = ValueFormatter.FormatEnumValue((int)value);
			break;
		case 837:
			altIndexText = ValueFormatter.FormatAltValue((int)value);
			break;
		case 895:
			fifthFlagText = ValueFormatter.FormatBoolIfChanged(value, false);
			break;
		case 892:
			secondFlagText = ValueFormatter.FormatBoolIfChanged(value, false);
			break;
		case 893:
			thirdFlagText = ValueFormatter.FormatBoolIfChanged(value, false);
			break;
		case 889:
			firstInvertedFlagText = ValueFormatter.FormatBoolIfChanged(value, true);
			break;
		case 891:
			secondInvertedFlagText = ValueFormatter.FormatBoolIfChanged(value, true);
			break;
		case 832:
			sectionKindText = EnumTextCodec.FormatSectionKind((SectionKind)value);
			break;
		}
	}

	internal void WriteSummary()
	{
		// With nothing counted, no element is written at all.
		if (changeCount > 0)
		{
			writer.brdo(StringTable.cgza(1247390281));
			writer.eycp(StringTable.cgza(1247390265), StringTable.cgza(1247646084));
			writer.eycp(StringTable.cgza(1247136171), sectionKindText);
			writer.eycp(StringTable.cgza(1247606506), firstIndexText);
			writer.eycp(StringTable.cgza(1247254475), groupStateText);
			writer.eycp(StringTable.cgza(1247788324), textDirectionText);
			writer.eycp(StringTable.cgza(1247782744), secondIndexText);
			writer.eycp(StringTable.cgza(1247167597), altIndexText);
			writer.eycp(StringTable.cgza(1246911145), firstInvertedFlagText);
			writer.eycp(StringTable.cgza(1247390261), firstFlagText);
			writer.eycp(StringTable.cgza(1247390245), secondInvertedFlagText);
			writer.eycp(StringTable.cgza(1247390228), secondFlagText);
			writer.eycp(StringTable.cgza(1247390215), thirdFlagText);
			writer.eycp(StringTable.cgza(1247390194), fourthFlagText);
			writer.eycp(StringTable.cgza(1247390179), fifthFlagText);
			writer.brdo();
		}
	}
}
