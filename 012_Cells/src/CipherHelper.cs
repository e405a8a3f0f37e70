/// <summary>
/// Runs an RC4-style stream cipher and reports each outcome as a CipherResult code. Create returns
/// options only for state blp with kind blv, and it sets Filter to blh, which the later calls treat
/// as no key yet. EncryptBlock and DecryptBlock record the key kind and build the permutation table
/// in options.Cache. EncryptStream and DecryptStream then XOR data with the keystream, so a key
/// call has to succeed first. Each public entry returns hag when options is null.
/// </summary>
internal sealed class CipherHelper
{
	public static OptionSet2 Create(CipherState state, CipherKind kind)
	{
		if (state == CipherState.blp)
		{
			return CreateOptions(kind);
		}
		return null;
	}

	public static CipherResult EncryptBlock(OptionSet2 options, KeyByte keyKind, byte[] key, uint keyLength, byte[] data, uint dataLength)
	{
		if (options == null)
		{
			return CipherResult.hag;
		}
		return PrepareEncrypt(options, keyKind, key, keyLength, data, dataLength);
	}

	/// <summary>
	/// Unlike EncryptBlock, this path builds its table with ScheduleFixedKey, so the two calls
	/// produce different tables from the same key.
	/// </summary>
	public static CipherResult DecryptBlock(OptionSet2 options, KeyByte keyKind, byte[] key, uint keyLength, byte[] data, uint dataLength)
	{
		if (options == null)
		{
			return CipherResult.hag;
		}
		return PrepareDecrypt(options, keyKind, key, keyLength, data, dataLength);
	}

	public static CipherResult EncryptStream(OptionSet2 options, byte[] input, uint inputOffset, uint count, byte[] output, uint outputOffset, uint outputLength)
	{
		if (options == null)
		{
			return CipherResult.hag;
		}
		return EncryptStreamCore(options, input, inputOffset, count, output, outputOffset, outputLength);
	}

	public static CipherResult DecryptStream(OptionSet2 options, byte[] input, uint inputOffset, uint count, byte[] output, uint outputOffset, uint outputLength)
	{
		if (options == null)
		{
			return CipherResult.hag;
		}
		return DecryptStreamCore(options, input, inputOffset, count, output, outputOffset, outputLength);
	}

	private static OptionSet2 CreateOptions(CipherKind kind)
	{
		if (kind != CipherKind.blv)
		{
			return null;
		}
		OptionSet2 options = new OptionSet2();
		options.Options.Source = CipherState.blp;
		options.Options.Filter = KeyByte.blh;
		options.Options.Sorter = CipherKind.blv;
		return options;
	}

	/// <summary>
	/// Checks run in order: null options or key gives hag, a state other than blp gives hah, and
	/// keyKind blh gives hai with Filter left as it was; otherwise Filter takes keyKind and the
	/// table is built.
	/// </summary>
	private static CipherResult PrepareEncrypt(OptionSet2 options, KeyByte keyKind, byte[] key, uint keyLength, byte[] data, uint dataLength)
	{
		if (options == null || key == null)
		{
			return CipherResult.hag;
		}
		if (options.Options.Source != CipherState.blp)
		{
			return CipherResult.hah;
		}
		if (keyKind != KeyByte.blh)
		{
			options.Options.Filter = keyKind;
		}
		else
		{
			return CipherResult.hai;
		}
		return ScheduleKey(options.Cache, key, keyLength, data, dataLength);
	}

	private static CipherResult PrepareDecrypt(OptionSet2 options, KeyByte keyKind, byte[] key, uint keyLength, byte[] data, uint dataLength)
	{
		if (options == null || key == null)
		{
			return CipherResult.hag;
		}
		if (options.Options.Source != CipherState.blp)
		{
			return CipherResult.hah;
		}
		if (keyKind != KeyByte.blh)
		{
			options.Options.Filter = keyKind;
		}
		else
		{
			return CipherResult.hai;
		}
		return ScheduleFixedKey(options.Cache, key, keyLength, data, dataLength);
	}

	/// <summary>
	/// Fills the table with 0 to 255, then swaps through it in 16 blocks of 16, using key[0] to
	/// key[15] for every block. keyLength is never read, so key needs at least 16 bytes; swapIndex
	/// is a byte, so its sum wraps at 256.
	/// </summary>
	private static CipherResult ScheduleFixedKey(ChecksumState2 state, byte[] key, uint keyLength, byte[] data, uint dataLength)
	{
		uint[] table = state.Table;
		uint index = 0u;
		for (; index < 256; index++)
		{
			table[index] = index;
		}
		byte swapIndex = 0;
		for (index = 0u; index < 256; index += 16)
		{
			for (uint offset = 0u; offset < 16; offset++)
			{
				swapIndex += (byte)(table[index + offset] + key[offset]);
				byte temp = (byte)table[index + offset];
				table[index + offset] = table[swapIndex];
				table[swapIndex] = temp;
			}
		}
		// Clearing both counters starts the keystream fresh from the new table.
		state.LowWord = 0u;
		state.HighWord = 0u;
		return CipherResult.hal;
	}

	/// <summary>
	/// Follows the RC4 key schedule: the key is repeated to fill 256 slots, then each slot i is
	/// swapped with slot (swapIndex + table[i] + expandedKey[i]) mod 256.
	/// </summary>
	private static CipherResult ScheduleKey(ChecksumState2 state, byte[] key, uint keyLength, byte[] data, uint dataLength)
	{
		uint[] expandedKey = new uint[256];
		uint swapIndex = 0u;
		uint index = 0u;
		uint[] table = state.Table;
		for (index = 0u; index < 256; index++)
		{
			table[index] = index;
		}
		uint filled = 0u;
		uint left = 256u;
		// Example: with keyLength 5, whole copies of the key fill 255 slots in 51 passes and left
		// drops to 1, then the tail loop puts key[0] in slot 255.
		while (left > keyLength)
		{
			for (index = 0u; index < keyLength; index++)
			{
				expandedKey[filled + index] = key[index];
			}
			filled += keyLength;
			left -= keyLength;
		}
		for (index = 0u; index < left; index++)
		{
			expandedKey[filled + index] = key[index];
		}
		for (index = 0u; index < 256; index++)
		{
			swapIndex = (swapIndex + table[index] + expandedKey[index]) % 256;
			uint temp = table[index];
			table[index] = table[swapIndex];
			table[swapIndex] = temp;
		}
		state.LowWord = 0u;
		state.HighWord = 0u;
		return CipherResult.hal;
	}

	private static CipherResult EncryptStreamCore(OptionSet2 options, byte[] input, uint inputOffset, uint count, byte[] output, uint outputOffset, uint outputLength)
	{
		if (options == null)
		{
			return CipherResult.hag;
		}
		if (options.Options.Source != CipherState.blp)
		{
			return CipherResult.hah;
		}
		// If Filter is still blh, no key call has succeeded on these options, so hai is returned.
		if (options.Options.Filter == KeyByte.blh)
		{
			return CipherResult.hai;
		}
		return Transform(options.Cache, input, inputOffset, count, output, outputOffset, outputLength);
	}

	/// <summary>
	/// XORs each input byte with the next keystream byte. LowWord and HighWord are kept in state,
	/// so successive calls continue one stream, and the same routine both encrypts and decrypts.
	/// </summary>
	private static CipherResult Transform(ChecksumState2 state, byte[] input, uint inputOffset, uint count, byte[] output, uint outputOffset, uint outputLength)
	{
		if (input == null || output == null)
		{
			return CipherResult.hag;
		}
		// count must be from 1 to outputLength, or hak is returned.
		if (0 >= count || count > outputLength)
		{
			return CipherResult.hak;
		}
		uint[] table = state.Table;
		for (uint index = 0u; index < count; index++)
		{
			uint low = state.LowWord;
			uint high = state.HighWord;
			// For the first byte, low becomes 1 and high becomes table[1]; after the swap, the
			// output uses the table entry at (table[low] + table[high]) mod 256.
			low = (low + 1) % 256;
			high = (high + table[low]) % 256;
			state.LowWord = low;
			state.HighWord = high;
			uint temp = table[low];
			table[low] = table[high];
			table[high] = temp;
			temp = (table[low] + table[high]) % 256;
			output[outputOffset + index] = (byte)(input[inputOffset + index] ^ (byte)table[temp]);
		}
		return CipherResult.hal;
	}

	/// <summary>
	/// Same checks and the same Transform as EncryptStreamCore, since XOR with the keystream undoes
	/// itself.
	/// </summary>
	private static CipherResult DecryptStreamCore(OptionSet2 options, byte[] input, uint inputOffset, uint count, byte[] output, uint outputOffset, uint outputLength)
	{
		if (options == null)
		{
			return CipherResult.hag;
		}
		if (options.Options.Source != CipherState.blp)
		{
			return CipherResult.hah;
		}
		if (options.Options.Filter == KeyByte.blh)
		{
			return CipherResult.hai;
		}
		return Transform(options.Cache, input, inputOffset, count, output, outputOffset, outputLength);
	}
}
