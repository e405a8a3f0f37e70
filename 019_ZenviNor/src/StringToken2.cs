/// <summary>
/// Token that holds a handle string.
/// </summary>
internal sealed class StringToken2 : UnsupportedRecordBase
{
	/// <summary>
	/// Blob handle string
	/// </summary>
	private string blobHandle;

	/// <summary>
	/// Initializes a new instance of the <see cref="StringToken2"/> class.
	/// </summary>
	/// <param name="blobHandle">Blob handle string</param>
	public StringToken2(string blobHandle)
	    : base(22)
	{
		this.blobHandle = blobHandle;
	}

	/// <summary>
	/// Gets text value for blob handle
	/// </summary>
	public override string BuildName()
	{
		// The name is built on demand from the handle.
		return "BlobHandle" + blobHandle + ResourceStrings2.GetString(-923333629);
	}

	/// <summary>
	/// Sets text value for blob handle
	/// </summary>
	public override void SetName(string value)
	{
		// The name is read-only; setting it always throws.
		throw new CodedException((ushort)15);
	}

	/// <summary>
	/// Gets blob handle string
	/// </summary>
	public override string GetStringValue()
	{
        return blobHandle;
	}

	protected override bool __n491795be1a5d34babf136db3(CodedValue a)
	{
		var v = a as StringToken2; if (v == null) return false;
		if (ReferenceEquals(this, v))
		{
			return true;
		}

		// Equality needs the same code and an ordinal match of the handle string.
		return GetCode().Equals(v.GetCode()) && blobHandle.Equals(v.blobHandle);
	}
}
