/// <summary>
/// A shared empty placeholder that writes tag 5 with a zero-length byte array, counts any instance
/// of its type as equal, and always hashes to -1.
/// </summary>
internal class EmptyBinaryBlock : NullPlaceholder
{
	private byte[] contents = new byte[0];

	[System.Obsolete("Use static Instance object")]
	public EmptyBinaryBlock()
	{
	}

	protected internal EmptyBinaryBlock(int unused)
	{
	}

	/// <summary>
	/// Built through the int constructor, which avoids the public one marked obsolete.
	/// </summary>
	public static readonly EmptyBinaryBlock Instance = new EmptyBinaryBlock(0);

	internal override void WriteTo(Asn1OutputStream output) {
		output.agfu(5, this.contents);
	}

	protected override bool IsEqualTo(PdfObject other) {
		return other is EmptyBinaryBlock;
	}

	protected override int ComputeHashCode() {
		return -1;
	}
}
