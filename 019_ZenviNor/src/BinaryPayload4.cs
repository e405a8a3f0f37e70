/// <summary>
///     Record holding a binary payload.
/// </summary>
internal sealed class BinaryPayload4 : CadEntityFlags
{
	#region properties

	/// <summary>
	/// The array is stored and returned as given, so callers share it with this record.
	/// </summary>
	private byte[] data;

	/// <summary>
	///     Gets the data.
	/// </summary>
	public byte[] GetData() => data;

	/// <summary>
	///     Sets the data.
	/// </summary>
	public void SetData(byte[] value) => data = value;

	/// <summary>
	///     Gets the flags.
	/// </summary>
	public override short GetFlags()
	{
		return base.GetFlags();
	}

	/// <summary>
	///     Sets the flags; only zero is accepted.
	/// </summary>
	public override void __n64443d6bbed235c9ae6c1b54(short value)
	{
		// Only zero is accepted as the flag value; any other value throws before the base is
		// changed.
		switch (value)
		{
			case 0:
				{
					base.__n64443d6bbed235c9ae6c1b54(value);
				}
				break;
			default:
				{
					throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923686111));
				}
		}
	}

	#endregion
}
