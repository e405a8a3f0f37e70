/// <summary>
/// Wraps a two-slot storage array as a tagged record. Create returns null unless IsTagMatch accepts
/// the array for the looked-up tag. Title reads and writes slot one.
/// </summary>
internal sealed class TextRecord2 : TaggedRecordBase
{
    private TextRecord2(object[] storage) : base(storage)
	{
	}

    internal TextRecord2()
    {
    }

	protected override string GetTag()
	{
		return StringTable2.Lookup(-2076673866);
	}

	protected override int GetLength()
	{
		return 2;
	}

	internal static TextRecord2 Create(object[] storage)
	{
		TextRecord2 body = new TextRecord2(storage);
		return body.IsTagMatch() ? body : null;
	}

	internal string Title()
	{
		return (string)GetValues()[1];
	}

	internal void Title(string value)
	{
		GetValues()[1] = value;
	}
}
