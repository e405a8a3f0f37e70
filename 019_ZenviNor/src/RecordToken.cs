/*
 * Token holding one record index, parsed from the third character of its text, that shows or hides
 * the current layer and then refreshes the body when applied.
 */
using System.Runtime.CompilerServices;

internal sealed class RecordToken : NumericFormatBase
{
	/// <summary>
	/// -1 means unset; Accept then only refreshes.
	/// </summary>
	internal int recordIndex = -1;

	public RecordToken()
	{
	}

	[SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922800395);
	}

	public int GetRecordIndex()
	{
		return recordIndex;
	}

	public void SetRecordIndex(int value)
	{
		recordIndex = value;
	}

	public override int IndexOf(string value)
	{
		// Only one digit is read, so "ab3x" stores 3; a non-digit third character makes int.Parse
		// throw, and text of two characters or fewer leaves the token unchanged.
		if (value.Length > 2)
		{
			recordIndex = int.Parse(value[2].ToString());
			IsEnabled = true;
		}
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		// 0 hides and 1 shows the layer; any other value keeps visibility as it is before the
		// refresh.
		if (recordIndex == 0)
		{
			state.GetBody().GetCurrentLayer().SetVisible(false);
		}
		else if (recordIndex == 1)
		{
			state.GetBody().GetCurrentLayer().SetVisible(true);
		}
		state.GetBody().Refresh(0f, -1, true);
	}

	public override string ToString()
	{
		if (IsEnabled)
		{
			return ResourceStrings2.GetString(-922800395) + recordIndex + ResourceStrings2.GetString(-923309886);
		}
		return ResourceStrings2.GetString(-922800388);
	}
}
