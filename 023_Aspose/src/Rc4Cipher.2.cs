/// <summary>
/// RC4 stream cipher. InitializeKeyRange builds the 256-byte permutation from the identity, cycles
/// through the key bytes and resets x and y. All transform overloads go through TransformRangeInto,
/// which steps x and y and XORs each byte with the next keystream byte. State carries over between
/// calls, so consecutive calls continue one keystream, and the same call both encrypts and
/// decrypts.
/// </summary>
internal sealed class Rc4Cipher
{
	private readonly byte[] state = new byte[256];

	private int x;

	private int y;

	public Rc4Cipher()
	{
	}

	public void TransformInPlace(byte[] data)
	{
		this.TransformRangeInto(data, 0, data.Length, data, 0);
	}

	public void TransformInto(byte[] data, byte[] output)
	{
		this.TransformRangeInto(data, 0, data.Length, output, 0);
	}

	public void TransformRange(byte[] data, int offset, int count)
	{
		this.TransformRangeInto(data, offset, count, data, offset);
	}

	public void TransformRangeInto(byte[] data, int offset, int count, byte[] output, int outputOffset)
	{
		int end = count + offset;
		for (int i = offset; i < end; i++)
		{
			x = (x + 1) & 0xFF;
			y = (state[x] + y) & 0xFF;
			byte temp = state[x];
			state[x] = state[y];
			state[y] = temp;
			output[i - offset + outputOffset] = (byte)(data[i] ^ state[(state[x] + state[y]) & 0xFF]);
		}
	}

	public void InitializeKey(byte[] key)
	{
		this.InitializeKeyRange(key, 0, key.Length);
	}

	public void InitializeKeyRange(byte[] key, int offset, int length)
	{
		int keyIndex = 0;
		int j = 0;
		for (int i = 0; i < 256; i++)
		{
			state[i] = (byte)i;
		}
		x = 0;
		y = 0;
		for (int i = 0; i < 256; i++)
		{
			j = (key[keyIndex + offset] + state[i] + j) & 0xFF;
			byte temp = state[i];
			state[i] = state[j];
			state[j] = temp;
			keyIndex = (keyIndex + 1) % length;
		}
	}
}
