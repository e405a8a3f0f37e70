internal sealed partial class ByteArrayKey : KeyBase, System.IEquatable<ByteArrayKey>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte[] data;

	public ByteArrayKey(byte[] data)
		: this(data, (ResourceKind)0u)
	{
	}

	public ByteArrayKey(byte[] data, ResourceKind flags)
		: base((KeyKind)0u, flags)
	{
		// A null array is rejected at construction, so GetBytes never returns null; the array is
		// stored as given.
		this.data = data ?? throw new System.ArgumentNullException(jqq.cgza(1246194477));
	}

	/// <summary>
	/// Returns the stored array itself, so writes by a caller change this key's equality and hash.
	/// </summary>
	public byte[] GetBytes()
	{
		return data;
	}

	public override bool Equals(KeyBase obj)
	{
		ByteArrayKey val = obj as ByteArrayKey;
		// Both object overrides defer to the typed Equals(ByteArrayKey), so any other key type
		// compares unequal.
		return val != null && Equals(val);
	}

	public override bool Equals(object obj)
	{
		ByteArrayKey val = obj as ByteArrayKey;
		return val != null && Equals(val);
	}

	public override int GetHashCode()
	{
		// The hash combines the base bofu() value with the array through HashHelper2.zti.
		return HashHelper2.zti(bofu(), GetBytes());
	}
}
