/// <summary>
/// Computes an HMAC over streamed data using two ByteAccumulator hashes. Transform stores the key
/// and derives the block-sized inner and outer pads. ProcessBlock feeds data to the inner hash
/// after its pad, and GetPosition hashes the outer pad followed by the inner digest. Transform or
/// Initialize has to run first, because the pads are created there.
/// </summary>
internal abstract class HmacTransform : BlockTransform
{
	private bool innerStarted;
	private byte[] innerPad;
	private byte[] outerPad;
	protected byte[] key;
	internal ByteAccumulator innerHash;
	internal ByteAccumulator outerHash;
	private int blockSize = 64;

	protected HmacTransform()
	{
	}

	protected override void Release(bool disposing)
	{
		if (disposing)
		{
			if (key != null)
			{
				System.Array.Clear(key, 0, key.Length);
			}

			key = null;
			if (innerPad != null)
			{
				System.Array.Clear(innerPad, 0, innerPad.Length);
			}

			if (outerPad != null)
			{
				System.Array.Clear(outerPad, 0, outerPad.Length);
			}
		}

		base.Release(disposing);
	}

	protected override void ProcessBlock(byte[] data, int offset, int count)
	{
		if (!innerStarted)
		{
			innerHash.Write(innerPad, 0, innerPad.Length);
			innerStarted = true;
		}

		innerHash.Write(data, offset, count);
	}

	/// <summary>
	/// The inner pad is written here as well, so a message with no data still hashes it. Clearing
	/// innerStarted makes the next message begin with the pad again.
	/// </summary>
	protected override byte[] GetPosition()
	{
		if (!innerStarted)
		{
			innerHash.Write(innerPad, 0, innerPad.Length);
			innerStarted = true;
		}

		var innerResult = innerHash.ToArray();
		outerHash.Write(outerPad, 0, outerPad.Length);
		outerHash.Write(innerResult, 0, innerResult.Length);
		innerStarted = false;
		return outerHash.ToArray();
	}

	internal override void GetBuffer()
	{
		innerHash.Flush();
		outerHash.Flush();
		innerStarted = false;
	}

	internal void Transform(byte[] value)
	{
		if (innerPad == null)
		{
			innerPad = new byte[GetBlockSize()];
		}

		if (outerPad == null)
		{
			outerPad = new byte[GetBlockSize()];
		}

		// Keys longer than the block size (64 unless SetBlockSize changes it) are first hashed
		// with the inner hash; keys that fit are copied.
		key = value.Length <= GetBlockSize() ? (byte[])value.Clone() : innerHash.ComputeHash(value);
		ComputePads();
	}

	internal byte[] Close()
	{
		return (byte[])key.Clone();
	}

	private void ComputePads()
	{
		for (int i = 0; i < GetBlockSize(); i++)
		{
			innerPad[i] = 54;
			outerPad[i] = 92;
		}

		for (int j = 0; j < key.Length; j++)
		{
			innerPad[j] = (byte)(innerPad[j] ^ key[j]);
			outerPad[j] = (byte)(outerPad[j] ^ key[j]);
		}
	}

	protected int GetBlockSize()
	{
		return blockSize;
	}

	protected void SetBlockSize(int size)
	{
		blockSize = size;
	}

	internal void Initialize(byte[] value)
	{
		Transform(value);
	}
}
