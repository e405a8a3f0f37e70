/*
 * Decrypts bytes into a buffer through overrides of base-class steps. ResetState drops output and
 * buffer and makes a new StreamCipher2. ApplyStackValue allocates a ByteBuffer4 sized by the
 * offset. Each AdvanceCounter decrypts one bnfc byte and appends it. NotifyOwner copies the
 * written bytes, less a leading count given by the owner, into output.
 */
using SelneNo;
using System.Text;

internal sealed class ByteCodec2 : ExceptionWrappingBase, ICodecSink
{
	private byte[] output;

	private ByteBuffer4 buffer;

	private StreamCipher2 cipher;

	private int offset;

	private int length;

	public ByteCodec2(CodecOptions options, ExceptionWrappingBase owner)
		: base(options, owner)
	{
		// Fills the inherited byte tables with string table entries encoded as ASCII: bnfa gets
		// four and bnez gets ten.
		bnfw(true);
		bnfa = new byte[4][]
		{
			Encoding.ASCII.GetBytes(StringTable.GetString(1522879101)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522879079)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522883036)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522883029))
		};
		bnez = new byte[10][]
		{
			Encoding.ASCII.GetBytes(StringTable.GetString(1522879190)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522879195)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522879180)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522879158)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522878487)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522878509)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522878522)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522878515)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522879160)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522879124))
		};
	}

	public byte[] GetOutput()
	{
		return output;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetLength()
	{
		return length;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetLength(int value)
	{
		length = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetOffset()
	{
		return offset;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetOffset(int value)
	{
		offset = value;
	}

	public override void ResetState()
	{
		output = null;
		buffer = null;
		cipher = new StreamCipher2(StreamCipher2.CipherVariant.Primary);
		base.ResetState();
	}

	protected override void AdvanceCounter(int index)
	{
		// buffer is null after ResetState until ApplyStackValue runs, so this step needs
		// ApplyStackValue to have run first.
		byte data = cipher.Decrypt(bnfc[index]);
		buffer.WriteByte(data);
		base.AdvanceCounter(index);
	}

	protected override void ApplyStackValue()
	{
		base.ApplyStackValue();
		buffer = new ByteBuffer4(((ICodecSink)this).GetOffset());
	}

	protected override void NotifyOwner()
	{
		// Skips the first GetCompressionLevel bytes of the owner: with 10 bytes written and a
		// level of 2, output gets the 8 bytes starting at buffer index 2.
		output = new byte[buffer.GetPosition() - GetOwner2().GetCompressionLevel()];
		System.Array.Copy(buffer.GetBuffer(), GetOwner2().GetCompressionLevel(), output, 0, buffer.GetPosition() - GetOwner2().GetCompressionLevel());
		base.NotifyOwner();
	}
}
