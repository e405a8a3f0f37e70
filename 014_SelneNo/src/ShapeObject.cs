/// <summary>
/// Event arguments tagged with an ErrorCode. The factories use the codes for started, completed and
/// bytes read. The main constructor picks the before-entry or after-entry code and stores the
/// index, entry and extra flags.
/// </summary>
internal sealed class ShapeObject : ProcessEventArgs
{
	private int extraFlags;

	/// <summary>
	/// before true gives SavingBeforeEntry and false gives SavingAfterEntry. extraFlags is only set
	/// here, so other constructors leave it at 0.
	/// </summary>
	internal ShapeObject(string name, bool before, int index, int extraFlags, ZipEntry entry)
		:
			base(
				name,
				before ? ErrorCode.SavingBeforeEntry : ErrorCode.SavingAfterEntry)
	{
		SetIndex(index);

		SetSource(entry);

		this.extraFlags = extraFlags;
	}

	internal ShapeObject()
		: base()
	{
	}

	internal ShapeObject(string name, ErrorCode code)
		: base(name, code)
	{
	}

	/// <summary>
	/// Records the entry together with a begin and end position, using the SavingEntryBytesRead
	/// code.
	/// </summary>
	internal static ShapeObject CreateBounded(string name, ZipEntry entry, long begin, long end)
	{
		var x = new ShapeObject(name, ErrorCode.SavingEntryBytesRead);

		x.SetName(name);
		x.SetSource(entry);
		x.SetBeginPosition(begin);
		x.SetEndPosition(end);

		return x;
	}

	internal static ShapeObject CreateNamed(string name)
	{
		return new ShapeObject(name, ErrorCode.SavingStarted);
	}

	internal static ShapeObject CreateAlternate(string name)
	{
		return new ShapeObject(name, ErrorCode.SavingCompleted);
	}

	public int GetExtraFlags()
	{
		return extraFlags;
	}
}
