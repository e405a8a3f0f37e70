/// <summary>
/// Provides mapping between <see cref="NameKind2" /> values and their string names.
/// </summary>
internal sealed class EnumNameConverter : EnumConverterBase<NameKind2>
{
	/// <summary>
	/// Gets the name that corresponds to the specified <paramref name="from" /> value of <see cref="NameKind2" />.
	/// </summary>
	/// <param name="from">value of <see cref="NameKind2" /></param>
	/// <returns>The name for <paramref name="from" /></returns>
	/// <exception cref="T:System.ArgumentException"><paramref name="from" /> is invalid.</exception>
	public override string Encode(NameKind2 from)
	{
		// Each of the sixteen values maps to a distinct resource-backed name, and TryParse
		// compares against the same resource keys, so a name changed here must be changed there
		// too or round-tripping breaks.
		return from switch
		{
			NameKind2.NormalRaster => ResourceStrings2.GetString(-923517340), 
			NameKind2.LeftTrueItalic => ResourceStrings2.GetString(-923517315), 
			NameKind2.RightTrueItalic => ResourceStrings2.GetString(-923517363), 
			NameKind2.LeftQuasiItalic => ResourceStrings2.GetString(-923517349), 
			NameKind2.RightQuasiItalic => ResourceStrings2.GetString(-923517398), 
			NameKind2.LeftVectorItalic => ResourceStrings2.GetString(-923517438), 
			NameKind2.RightVectorItalic => ResourceStrings2.GetString(-923517416), 
			NameKind2.TopQuasiItalic => ResourceStrings2.GetString(-923516939), 
			NameKind2.BottomQuasiItalic => ResourceStrings2.GetString(-923516992), 
			NameKind2.UpsideDown => ResourceStrings2.GetString(-923516964), 
			NameKind2.BackwardsText => ResourceStrings2.GetString(-923517007), 
			NameKind2.LeftBackwardsItalic => ResourceStrings2.GetString(-923517055), 
			NameKind2.RightBackwardsItalic => ResourceStrings2.GetString(-923517026), 
			NameKind2.NormalVector => ResourceStrings2.GetString(-923517077), 
			NameKind2.VerticalRaster => ResourceStrings2.GetString(-923517062), 
			NameKind2.VerticalVector => ResourceStrings2.GetString(-923517098), 
			_ => throw new System.ArgumentException(ResourceStrings2.GetString(-923334613)), 
		};
	}

	/// <summary>
	/// Gets value of <see cref="NameKind2" /> that corresponds to specified <paramref name="dbfvalue" />.
	/// </summary>
	/// <param name="dbfvalue">Name of a <see cref="NameKind2" /> value</param>
	/// <param name="to"><see cref="NameKind2" /> value for <paramref name="dbfvalue" /></param>
	/// <returns>True if <paramref name="to" /> was found.</returns>
	/// <exception cref="T:System.ArgumentException"><paramref name="dbfvalue" /> is invalid.</exception>
	public override bool TryParse(string dbfvalue, out NameKind2 to)
	{
		// Input is lowered with the current culture before comparison, so the stored names must be
		// lower case to match; a null argument throws here rather than returning false.
		string text = dbfvalue.ToLower();
		// Checks run in enum order and the first match wins, so two values sharing one name would
		// make the later value unreachable.
		if (text == ResourceStrings2.GetString(-923517340))
		{
			to = NameKind2.NormalRaster;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517315))
		{
			to = NameKind2.LeftTrueItalic;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517363))
		{
			to = NameKind2.RightTrueItalic;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517349))
		{
			to = NameKind2.LeftQuasiItalic;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517398))
		{
			to = NameKind2.RightQuasiItalic;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517438))
		{
			to = NameKind2.LeftVectorItalic;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517416))
		{
			to = NameKind2.RightVectorItalic;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923516939))
		{
			to = NameKind2.TopQuasiItalic;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923516992))
		{
			to = NameKind2.BottomQuasiItalic;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923516964))
		{
			to = NameKind2.UpsideDown;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517007))
		{
			to = NameKind2.BackwardsText;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517055))
		{
			to = NameKind2.LeftBackwardsItalic;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517026))
		{
			to = NameKind2.RightBackwardsItalic;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517077))
		{
			to = NameKind2.NormalVector;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517062))
		{
			to = NameKind2.VerticalRaster;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517098))
		{
			to = NameKind2.VerticalVector;
			return true;
		}
		// An unknown name throws instead of returning false, so callers cannot rely on the false
		// result to detect bad input.
		throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
	}
}
