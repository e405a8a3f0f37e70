/// <summary>
/// Stores one Int32 as four big-endian bytes and exposes it as an image header block. The value
/// comes either from an int, which is converted to big-endian bytes, or from a byte array that must
/// be exactly four long, and GetInt32Value decodes it back. GetFlags reports the data length, which
/// is 4, or 0 when nothing is set. ReadFields writes the signature and then the raw bytes into the
/// container.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class Int32Payload : ImageHeaderBase
{
	[Serialized]
	private byte[] data;

	[DefaultConstructor]
	private protected Int32Payload(){}

	public Int32Payload(int a)
	{
		this.SetInt32Value(a);
	}

	/// <summary>
	/// Any length other than 4 throws; the array is kept as given, not copied.
	/// </summary>
	public Int32Payload(byte[] a)
	{
		if (a.Length != 4)
		{
			throw new PsdFormatException2(StringTable.GetString(1522733399));
		}
		this.data = a;
	}

	public int GetInt32Value()
	{
		return BigEndianConverter.ReadBigEndianInt32(this.data, 0);
	}

	internal void SetInt32Value(int a)
	{
		this.data = BigEndianConverter.GetBytesBigEndianInt32(a);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetSignature()
	{
		return 943868237;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetVersion()
	{
		return 1819896164;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetFlags()
	{
		int a = 0;
		if (this.data != null)
		{
			a += this.data.Length;
		}
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetReserved()
	{
		return 5;
	}

	public override void ReadFields(SelneNo.StreamContainer a, int b)
	{
		this.WriteSignature(a);
		a.Write(this.data);
	}
}
