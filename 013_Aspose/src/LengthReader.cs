/// <summary>
/// Read operation whose length step passes its whole buffer d() to oaa().oziFd and reports the
/// returned count as a successful ReadResult.
/// </summary>
sealed class LengthReader : ReaderOperationBase
{
	public LengthReader(DataSource source, int position)
		: base(source, position, ReaderMode.Read, 0)
	{
	}

	protected override ReadResult ReadLength()
	{
		int length = oaa().oziFd(d(), 0, d().Length);
		return new ReadResult
		{
			d = true,
			v = length
		};
	}
}
