/// <summary>
/// Derives cipher buffers from the key's ASCII bytes. The constructor fills BufferA by masking each
/// key byte with row 0 of LookupTables.Table and OR-ing in row 1, then fills BufferB by XOR-ing
/// BufferA with row 1 OR the key byte. The three Compute methods build characters per index from
/// these buffers, the key and row 1, and CreateCipher returns a new instance for another key.
/// </summary>
internal sealed class ForwardTextCipher : SignatureCipher
{
	internal ForwardTextCipher(string key)
		: base(key)
	{
		byte[] bytes = System.Text.Encoding.ASCII.GetBytes(key);
		for (int i = 0; i < BufferA().Length; i++)
		{
			BufferA()[i] = (byte) ((LookupTables.Table[0, i] & bytes[i]) | LookupTables.Table[1, i]);
		}

		for (int j = 0; j < BufferB().Length; j++)
		{
			BufferB()[j] = (byte) (BufferA()[j] ^ (LookupTables.Table[1, j] | bytes[j]));
		}
	}

	internal override char ComputeFirstChar(string key, int index)
	{
		return (char) (BufferA()[index] ^ (key[index] + BufferB()[index] - BufferC()[index]));
	}

	internal override char ComputeSecondChar(string key, int index)
	{
		return (char) (BufferB()[index] | LookupTables.Table[1, index]);
	}

	internal override char ComputeThirdChar(string key, int index)
	{
		char result = '0';
		if (index % 3 == 0)
		{
			result = (char) (BufferB()[index] | LookupTables.Table[1, index]);
		}
		else
		{
			result = (char) (BufferB()[index] | LookupTables.Table[1, index]);
		}

		return result;
	}

	internal override SignatureCipher CreateCipher(string pk)
	{
		return new ForwardTextCipher(pk);
	}
}
