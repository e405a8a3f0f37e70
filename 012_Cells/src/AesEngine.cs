/*
 * Encrypts or decrypts single 16-byte blocks with a table-driven AES cipher that takes 16-, 24- or
 * 32-byte keys. Initialize expands the key once into four-word round keys. For decryption it
 * passes the inner round keys through InverseMixColumn so the inverse rounds can add them straight
 * after the table lookups. TransformBlock unpacks the input into the four state words, runs
 * EncryptBlock or DecryptBlock over the stored keys, then packs the state back out. The key,
 * direction, active S-box and state words are instance fields shared by every call, so Initialize
 * must run before the first block.
 */
using System;

internal sealed class AesEngine : IStreamTransform
{
	/// <summary>
	/// Set by GenerateWorkingKey to the number of key words plus six, so 10, 12 or 14; the working
	/// key holds rounds + 1 round keys.
	/// </summary>
	private int rounds;

	/// <summary>
	/// One four-word round key per round; index 0 is applied first when encrypting and last when
	/// decrypting.
	/// </summary>
	private uint[][] workingKey;

	/// <summary>
	/// The block in flight, as four words: UnpackBlock fills them, the round methods overwrite them
	/// and PackBlock writes them out, so an instance carries one block at a time.
	/// </summary>
	private uint state0;

	private uint state1;

	private uint state2;

	private uint state3;

	private bool forEncryption;

	/// <summary>
	/// Set at Initialize from SBox when encrypting and from InverseSBox otherwise; the last round
	/// of each direction reads some bytes through it and the rest through the fixed table.
	/// </summary>
	private byte[] activeSBox;

	private static readonly byte[] SBox = new byte[256]
	{
		99, 124, 119, 123, 242, 107, 111, 197, 48, 1,
		103, 43, 254, 215, 171, 118, 202, 130, 201, 125,
		250, 89, 71, 240, 173, 212, 162, 175, 156, 164,
		114, 192, 183, 253, 147, 38, 54, 63, 247, 204,
		52, 165, 229, 241, 113, 216, 49, 21, 4, 199,
		35, 195, 24, 150, 5, 154, 7, 18, 128, 226,
		235, 39, 178, 117, 9, 131, 44, 26, 27, 110,
		90, 160, 82, 59, 214, 179, 41, 227, 47, 132,
		83, 209, 0, 237, 32, 252, 177, 91, 106, 203,
		190, 57, 74, 76, 88, 207, 208, 239, 170, 251,
		67, 77, 51, 133, 69, 249, 2, 127, 80, 60,
		159, 168, 81, 163, 64, 143, 146, 157, 56, 245,
		188, 182, 218, 33, 16, 255, 243, 210, 205, 12,
		19, 236, 95, 151, 68, 23, 196, 167, 126, 61,
		100, 93, 25, 115, 96, 129, 79, 220, 34, 42,
		144, 136, 70, 238, 184, 20, 222, 94, 11, 219,
		224, 50, 58, 10, 73, 6, 36, 92, 194, 211,
		172, 98, 145, 149, 228, 121, 231, 200, 55, 109,
		141, 213, 78, 169, 108, 86, 244, 234, 101, 122,
		174, 8, 186, 120, 37, 46, 28, 166, 180, 198,
		232, 221, 116, 31, 75, 189, 139, 138, 112, 62,
		181, 102, 72, 3, 246, 14, 97, 53, 87, 185,
		134, 193, 29, 158, 225, 248, 152, 17, 105, 217,
		142, 148, 155, 30, 135, 233, 206, 85, 40, 223,
		140, 161, 137, 13, 191, 230, 66, 104, 65, 153,
		45, 15, 176, 84, 187, 22
	};

	private static readonly byte[] InverseSBox = new byte[256]
	{
		82, 9, 106, 213, 48, 54, 165, 56, 191, 64,
		163, 158, 129, 243, 215, 251, 124, 227, 57, 130,
		155, 47, 255, 135, 52, 142, 67, 68, 196, 222,
		233, 203, 84, 123, 148, 50, 166, 194, 35, 61,
		238, 76, 149, 11, 66, 250, 195, 78, 8, 46,
		161, 102, 40, 217, 36, 178, 118, 91, 162, 73,
		109, 139, 209, 37, 114, 248, 246, 100, 134, 104,
		152, 22, 212, 164, 92, 204, 93, 101, 182, 146,
		108, 112, 72, 80, 253, 237, 185, 218, 94, 21,
		70, 87, 167, 141, 157, 132, 144, 216, 171, 0,
		140, 188, 211, 10, 247, 228, 88, 5, 184, 179,
		69, 6, 208, 44, 30, 143, 202, 63, 15, 2,
		193, 175, 189, 3, 1, 19, 138, 107, 58, 145,
		17, 65, 79, 103, 220, 234, 151, 242, 207, 206,
		240, 180, 230, 115, 150, 172, 116, 34, 231, 173,
		53, 133, 226, 249, 55, 232, 28, 117, 223, 110,
		71, 241, 26, 113, 29, 41, 197, 137, 111, 183,
		98, 14, 170, 24, 190, 27, 252, 86, 62, 75,
		198, 210, 121, 32, 154, 219, 192, 254, 120, 205,
		90, 244, 31, 221, 168, 51, 136, 7, 199, 49,
		177, 18, 16, 89, 39, 128, 236, 95, 96, 81,
		127, 169, 25, 181, 74, 13, 45, 229, 122, 159,
		147, 201, 156, 239, 160, 224, 59, 77, 174, 42,
		245, 176, 200, 235, 187, 60, 131, 83, 153, 97,
		23, 43, 4, 126, 186, 119, 214, 38, 225, 105,
		20, 99, 85, 33, 12, 125
	};

	/// <summary>
	/// One constant per round for 16-byte keys. The longer keys shift a running constant instead,
	/// which never passes 128 (eight uses for 24 bytes, seven for 32), so no reduction is needed.
	/// </summary>
	private static readonly byte[] RoundConstants = new byte[10] { 1, 2, 4, 8, 16, 32, 64, 128, 27, 54 };

	/// <summary>
	/// Indexed by one state byte; each round rotates the entry for each byte position and XORs four
	/// of them with a round-key word.
	/// </summary>
	private static readonly uint[] EncryptTable = new uint[256];

	private static readonly uint[] DecryptTable = new uint[256];

	/// <summary>
	/// Callers pass shifts of 8, 16 and 24.
	/// </summary>
	private static uint RotateRight(uint value, int shift)
	{
		return (value >> shift) | (value << 32 - shift);
	}

	/// <summary>
	/// Multiplies each of the four packed bytes by x in GF(2^8): the low seven bits move up one
	/// place, and every byte whose top bit was set gets 27 (0x1B) folded in; e.g. 0x80 becomes 0x1B
	/// and 0x57 becomes 0xAE.
	/// </summary>
	private static uint MultiplyByX(uint value)
	{
		return ((value & 0x7F7F7F7F) << 1) ^ (((value & 0x80808080u) >> 7) * 27);
	}

	/// <summary>
	/// Multiplies each packed byte by x squared in one step: the low six bits move up two places
	/// and the top two bits are reduced through the shifts; e.g. 0x40 gives high 0x60 after the
	/// fold, then 0x18 ^ 0x03 = 0x1B, the same as multiplying by x twice.
	/// </summary>
	private static uint MultiplyByX2(uint value)
	{
		uint low = (value & 0x3F3F3F3F) << 2;
		uint high = value & 0xC0C0C0C0u;
		high ^= high >> 1;
		return low ^ (high >> 2) ^ (high >> 5);
	}

	/// <summary>
	/// Applies the inverse column mixing to one packed column using only rotations and the two
	/// multiply helpers.
	/// </summary>
	private static uint InverseMixColumn(uint value)
	{
		uint column = value;
		uint temp = column ^ RotateRight(column, 8);
		column ^= MultiplyByX(temp);
		temp ^= MultiplyByX2(column);
		column ^= temp ^ RotateRight(temp, 16);
		return column;
	}

	private static uint SubWord(uint value)
	{
		return (uint)(SBox[value & 0xFFu] | (SBox[(value >> 8) & 0xFF] << 8) | (SBox[(value >> 16) & 0xFF] << 16) | (SBox[(value >> 24) & 0xFF] << 24));
	}

	/// <summary>
	/// Expands the key into rounds + 1 round keys and sets rounds as a side effect. The length test
	/// admits only 16, 24 and 32 bytes; e.g. 24 bytes gives keyWords 6 and rounds 12, so 13 round
	/// keys.
	/// </summary>
	private uint[][] GenerateWorkingKey(byte[] key, bool encrypting)
	{
		int keyLength = key.Length;
		if (keyLength < 16 || keyLength > 32 || (keyLength & 7) != 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188387309));
		}
		int keyWords = keyLength >> 2;
		rounds = keyWords + 6;
		uint[][] result = new uint[rounds + 1][];
		for (int i = 0; i <= rounds; i++)
		{
			result[i] = new uint[4];
		}
		uint[] roundKey;
		// Each case stores the raw key words first, then derives each later word by XOR with the
		// word one key length back, packing the running words four per round key.
		switch (keyWords)
		{
		case 4:
		{
			uint w0 = ArrayUtil.bgrc(key, 0);
			result[0][0] = w0;
			uint w1 = ArrayUtil.bgrc(key, 4);
			result[0][1] = w1;
			uint w2 = ArrayUtil.bgrc(key, 8);
			result[0][2] = w2;
			uint w3 = ArrayUtil.bgrc(key, 12);
			result[0][3] = w3;
			for (int round = 1; round <= 10; round++)
			{
				// Each new group starts with rotate, substitute and the round constant applied to
				// the last word of the previous group.
				uint temp = SubWord(RotateRight(w3, 8)) ^ RoundConstants[round - 1];
				w0 ^= temp;
				result[round][0] = w0;
				w1 ^= w0;
				result[round][1] = w1;
				w2 ^= w1;
				result[round][2] = w2;
				w3 ^= w2;
				result[round][3] = w3;
			}
			break;
		}
		case 6:
		{
			uint w0 = ArrayUtil.bgrc(key, 0);
			result[0][0] = w0;
			uint w1 = ArrayUtil.bgrc(key, 4);
			result[0][1] = w1;
			uint w2 = ArrayUtil.bgrc(key, 8);
			result[0][2] = w2;
			uint w3 = ArrayUtil.bgrc(key, 12);
			result[0][3] = w3;
			// A 24-byte key fills round key 0 and half of round key 1, so generated words begin at
			// slot 2 of round key 1.
			uint w4 = ArrayUtil.bgrc(key, 16);
			result[1][0] = w4;
			uint w5 = ArrayUtil.bgrc(key, 20);
			result[1][1] = w5;
			uint rcon = 1u;
			uint temp = SubWord(RotateRight(w5, 8)) ^ rcon;
			rcon <<= 1;
			w0 ^= temp;
			result[1][2] = w0;
			w1 ^= w0;
			result[1][3] = w1;
			w2 ^= w1;
			result[2][0] = w2;
			w3 ^= w2;
			result[2][1] = w3;
			w4 ^= w3;
			result[2][2] = w4;
			w5 ^= w4;
			result[2][3] = w5;
			// Each pass yields two six-word groups, filling three round keys; passes at 3, 6 and 9
			// reach round key 11, and the closing step fills round key 12.
			for (int round = 3; round < 12; round += 3)
			{
				temp = SubWord(RotateRight(w5, 8)) ^ rcon;
				rcon <<= 1;
				w0 ^= temp;
				result[round][0] = w0;
				w1 ^= w0;
				result[round][1] = w1;
				w2 ^= w1;
				result[round][2] = w2;
				w3 ^= w2;
				result[round][3] = w3;
				w4 ^= w3;
				result[round + 1][0] = w4;
				w5 ^= w4;
				result[round + 1][1] = w5;
				temp = SubWord(RotateRight(w5, 8)) ^ rcon;
				rcon <<= 1;
				w0 ^= temp;
				result[round + 1][2] = w0;
				w1 ^= w0;
				result[round + 1][3] = w1;
				w2 ^= w1;
				result[round + 2][0] = w2;
				w3 ^= w2;
				result[round + 2][1] = w3;
				w4 ^= w3;
				result[round + 2][2] = w4;
				w5 ^= w4;
				result[round + 2][3] = w5;
			}
			// Only four more words are needed, so the last group stops after w3.
			temp = SubWord(RotateRight(w5, 8)) ^ rcon;
			w0 ^= temp;
			result[12][0] = w0;
			w1 ^= w0;
			result[12][1] = w1;
			w2 ^= w1;
			result[12][2] = w2;
			w3 ^= w2;
			result[12][3] = w3;
			break;
		}
		case 8:
		{
			uint w0 = ArrayUtil.bgrc(key, 0);
			result[0][0] = w0;
			uint w1 = ArrayUtil.bgrc(key, 4);
			result[0][1] = w1;
			uint w2 = ArrayUtil.bgrc(key, 8);
			result[0][2] = w2;
			uint w3 = ArrayUtil.bgrc(key, 12);
			result[0][3] = w3;
			uint w4 = ArrayUtil.bgrc(key, 16);
			result[1][0] = w4;
			uint w5 = ArrayUtil.bgrc(key, 20);
			result[1][1] = w5;
			uint w6 = ArrayUtil.bgrc(key, 24);
			result[1][2] = w6;
			uint w7 = ArrayUtil.bgrc(key, 28);
			result[1][3] = w7;
			uint rcon = 1u;
			uint temp;
			// Each pass yields one eight-word group, filling two round keys; passes at 2 through
			// 12 fill keys 2 to 13, and the closing step fills key 14.
			for (int round = 2; round < 14; round += 2)
			{
				temp = SubWord(RotateRight(w7, 8)) ^ rcon;
				rcon <<= 1;
				w0 ^= temp;
				result[round][0] = w0;
				w1 ^= w0;
				result[round][1] = w1;
				w2 ^= w1;
				result[round][2] = w2;
				w3 ^= w2;
				result[round][3] = w3;
				// For 32-byte keys the middle word of each group also goes through SubWord, with
				// no rotation and no constant.
				temp = SubWord(w3);
				w4 ^= temp;
				result[round + 1][0] = w4;
				w5 ^= w4;
				result[round + 1][1] = w5;
				w6 ^= w5;
				result[round + 1][2] = w6;
				w7 ^= w6;
				result[round + 1][3] = w7;
			}
			temp = SubWord(RotateRight(w7, 8)) ^ rcon;
			w0 ^= temp;
			result[14][0] = w0;
			w1 ^= w0;
			result[14][1] = w1;
			w2 ^= w1;
			result[14][2] = w2;
			w3 ^= w2;
			result[14][3] = w3;
			break;
		}
		default:
			throw new InvalidOperationException(StringPool.Lookup(-188387080));
		}
		// Inner keys 1 to rounds - 1 are mixed so DecryptBlock can XOR them after its table
		// lookups; keys 0 and rounds stay raw because the first and last steps add them without
		// mixing.
		if (!encrypting)
		{
			for (int round = 1; round < rounds; round++)
			{
				roundKey = result[round];
				for (int column = 0; column < 4; column++)
				{
					roundKey[column] = InverseMixColumn(roundKey[column]);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Only KeyBytes parameters are accepted; anything else throws with the type name appended.
	/// Calling it again replaces the key and the direction.
	/// </summary>
	public void Initialize(bool encrypting, CipherParameters parameters)
	{
		if (!(parameters is KeyBytes keyBytes))
		{
			throw new ArgumentException(StringPool.Lookup(-188387108) + StreamUtil.GetTypeName(parameters));
		}
		workingKey = GenerateWorkingKey(keyBytes.GetKey(), encrypting);
		forEncryption = encrypting;
		activeSBox = ByteUtil.mhb(encrypting ? SBox : InverseSBox);
	}

	public string GetText()
	{
		return StringPool.Lookup(-188292032);
	}

	public bool IsDone()
	{
		return false;
	}

	/// <summary>
	/// The block length in bytes, the same 16 that TransformBlock reads, writes and returns.
	/// </summary>
	public int GetPosition()
	{
		return 16;
	}

	/// <summary>
	/// Throws if no working key has been set, and the guards confirm 16 bytes fit at each offset
	/// before any state is touched.
	/// </summary>
	public int TransformBlock(byte[] input, int inOffset, byte[] output, int outOffset)
	{
		if (workingKey == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188387198));
		}
		ArgumentGuard.CheckInputLength(input, inOffset, 16, StringPool.Lookup(-188386451));
		ArgumentGuard.CheckOutputLength(output, outOffset, 16, StringPool.Lookup(-188389629));
		UnpackBlock(input, inOffset);
		if (forEncryption)
		{
			EncryptBlock(workingKey);
		}
		else
		{
			DecryptBlock(workingKey);
		}
		PackBlock(output, outOffset);
		return 16;
	}

	/// <summary>
	/// Each block is independent and UnpackBlock overwrites the state, so nothing needs clearing;
	/// the key stays until Initialize runs again.
	/// </summary>
	public void Reset()
	{
	}

	/// <summary>
	/// Reads four consecutive four-byte words with ArrayUtil.bgrc; PackBlock writes them back in
	/// the same order with ArrayUtil.bgrb.
	/// </summary>
	private void UnpackBlock(byte[] bytes, int offset)
	{
		state0 = ArrayUtil.bgrc(bytes, offset);
		state1 = ArrayUtil.bgrc(bytes, offset + 4);
		state2 = ArrayUtil.bgrc(bytes, offset + 8);
		state3 = ArrayUtil.bgrc(bytes, offset + 12);
	}

	private void PackBlock(byte[] bytes, int offset)
	{
		ArrayUtil.bgrb(state0, bytes, offset);
		ArrayUtil.bgrb(state1, bytes, offset + 4);
		ArrayUtil.bgrb(state2, bytes, offset + 8);
		ArrayUtil.bgrb(state3, bytes, offset + 12);
	}

	/// <summary>
	/// Adds key 0, runs two table rounds per loop pass, one more table round, then a final
	/// substitution-only round. For 10 rounds the loop uses keys 1 to 8, the extra round key 9 and
	/// the final round key 10.
	/// </summary>
	private void EncryptBlock(uint[][] keys)
	{
		uint[] roundKey = keys[0];
		uint r0 = state0 ^ roundKey[0];
		uint r1 = state1 ^ roundKey[1];
		uint r2 = state2 ^ roundKey[2];
		uint r3 = state3 ^ roundKey[3];
		int round = 1;
		while (round < rounds - 1)
		{
			roundKey = keys[round++];
			// Output word i takes byte 0 from column i, byte 1 from i+1, byte 2 from i+2 and byte
			// 3 from i+3, wrapping, which performs the row shift.
			uint t0 = EncryptTable[r0 & 0xFF] ^ RotateRight(EncryptTable[(r1 >> 8) & 0xFF], 24) ^ RotateRight(EncryptTable[(r2 >> 16) & 0xFF], 16) ^ RotateRight(EncryptTable[r3 >> 24], 8) ^ roundKey[0];
			uint t1 = EncryptTable[r1 & 0xFF] ^ RotateRight(EncryptTable[(r2 >> 8) & 0xFF], 24) ^ RotateRight(EncryptTable[(r3 >> 16) & 0xFF], 16) ^ RotateRight(EncryptTable[r0 >> 24], 8) ^ roundKey[1];
			uint t2 = EncryptTable[r2 & 0xFF] ^ RotateRight(EncryptTable[(r3 >> 8) & 0xFF], 24) ^ RotateRight(EncryptTable[(r0 >> 16) & 0xFF], 16) ^ RotateRight(EncryptTable[r1 >> 24], 8) ^ roundKey[2];
			// r3 doubles as the fourth temporary and is assigned last because t0, t1 and t2 still
			// read its old value.
			r3 = EncryptTable[r3 & 0xFF] ^ RotateRight(EncryptTable[(r0 >> 8) & 0xFF], 24) ^ RotateRight(EncryptTable[(r1 >> 16) & 0xFF], 16) ^ RotateRight(EncryptTable[r2 >> 24], 8) ^ roundKey[3];
			roundKey = keys[round++];
			r0 = EncryptTable[t0 & 0xFF] ^ RotateRight(EncryptTable[(t1 >> 8) & 0xFF], 24) ^ RotateRight(EncryptTable[(t2 >> 16) & 0xFF], 16) ^ RotateRight(EncryptTable[r3 >> 24], 8) ^ roundKey[0];
			r1 = EncryptTable[t1 & 0xFF] ^ RotateRight(EncryptTable[(t2 >> 8) & 0xFF], 24) ^ RotateRight(EncryptTable[(r3 >> 16) & 0xFF], 16) ^ RotateRight(EncryptTable[t0 >> 24], 8) ^ roundKey[1];
			r2 = EncryptTable[t2 & 0xFF] ^ RotateRight(EncryptTable[(r3 >> 8) & 0xFF], 24) ^ RotateRight(EncryptTable[(t0 >> 16) & 0xFF], 16) ^ RotateRight(EncryptTable[t1 >> 24], 8) ^ roundKey[2];
			r3 = EncryptTable[r3 & 0xFF] ^ RotateRight(EncryptTable[(t0 >> 8) & 0xFF], 24) ^ RotateRight(EncryptTable[(t1 >> 16) & 0xFF], 16) ^ RotateRight(EncryptTable[t2 >> 24], 8) ^ roundKey[3];
		}
		roundKey = keys[round++];
		uint f0 = EncryptTable[r0 & 0xFF] ^ RotateRight(EncryptTable[(r1 >> 8) & 0xFF], 24) ^ RotateRight(EncryptTable[(r2 >> 16) & 0xFF], 16) ^ RotateRight(EncryptTable[r3 >> 24], 8) ^ roundKey[0];
		uint f1 = EncryptTable[r1 & 0xFF] ^ RotateRight(EncryptTable[(r2 >> 8) & 0xFF], 24) ^ RotateRight(EncryptTable[(r3 >> 16) & 0xFF], 16) ^ RotateRight(EncryptTable[r0 >> 24], 8) ^ roundKey[1];
		uint f2 = EncryptTable[r2 & 0xFF] ^ RotateRight(EncryptTable[(r3 >> 8) & 0xFF], 24) ^ RotateRight(EncryptTable[(r0 >> 16) & 0xFF], 16) ^ RotateRight(EncryptTable[r1 >> 24], 8) ^ roundKey[2];
		r3 = EncryptTable[r3 & 0xFF] ^ RotateRight(EncryptTable[(r0 >> 8) & 0xFF], 24) ^ RotateRight(EncryptTable[(r1 >> 16) & 0xFF], 16) ^ RotateRight(EncryptTable[r2 >> 24], 8) ^ roundKey[3];
		roundKey = keys[round];
		// The last round has no column mixing: bytes pass through the S-box alone, in the same
		// shifted positions, before the final key is added.
		state0 = (uint)(SBox[f0 & 0xFF] ^ (SBox[(f1 >> 8) & 0xFF] << 8) ^ (activeSBox[(f2 >> 16) & 0xFF] << 16) ^ (activeSBox[r3 >> 24] << 24)) ^ roundKey[0];
		state1 = (uint)(activeSBox[f1 & 0xFF] ^ (SBox[(f2 >> 8) & 0xFF] << 8) ^ (SBox[(r3 >> 16) & 0xFF] << 16) ^ (activeSBox[f0 >> 24] << 24)) ^ roundKey[1];
		state2 = (uint)(activeSBox[f2 & 0xFF] ^ (SBox[(r3 >> 8) & 0xFF] << 8) ^ (SBox[(f0 >> 16) & 0xFF] << 16) ^ (SBox[f1 >> 24] << 24)) ^ roundKey[2];
		state3 = (uint)(activeSBox[r3 & 0xFF] ^ (activeSBox[(f0 >> 8) & 0xFF] << 8) ^ (activeSBox[(f1 >> 16) & 0xFF] << 16) ^ (SBox[f2 >> 24] << 24)) ^ roundKey[3];
	}

	/// <summary>
	/// Walks the keys from rounds down to 0. Byte 1 comes from the previous column and byte 3 from
	/// the next, reversing the row shift. For 10 rounds the loop uses keys 9 to 2, then key 1, then
	/// key 0.
	/// </summary>
	private void DecryptBlock(uint[][] keys)
	{
		uint[] roundKey = keys[rounds];
		uint r0 = state0 ^ roundKey[0];
		uint r1 = state1 ^ roundKey[1];
		uint r2 = state2 ^ roundKey[2];
		uint r3 = state3 ^ roundKey[3];
		int round = rounds - 1;
		while (round > 1)
		{
			roundKey = keys[round--];
			uint t0 = DecryptTable[r0 & 0xFF] ^ RotateRight(DecryptTable[(r3 >> 8) & 0xFF], 24) ^ RotateRight(DecryptTable[(r2 >> 16) & 0xFF], 16) ^ RotateRight(DecryptTable[r1 >> 24], 8) ^ roundKey[0];
			uint t1 = DecryptTable[r1 & 0xFF] ^ RotateRight(DecryptTable[(r0 >> 8) & 0xFF], 24) ^ RotateRight(DecryptTable[(r3 >> 16) & 0xFF], 16) ^ RotateRight(DecryptTable[r2 >> 24], 8) ^ roundKey[1];
			uint t2 = DecryptTable[r2 & 0xFF] ^ RotateRight(DecryptTable[(r1 >> 8) & 0xFF], 24) ^ RotateRight(DecryptTable[(r0 >> 16) & 0xFF], 16) ^ RotateRight(DecryptTable[r3 >> 24], 8) ^ roundKey[2];
			r3 = DecryptTable[r3 & 0xFF] ^ RotateRight(DecryptTable[(r2 >> 8) & 0xFF], 24) ^ RotateRight(DecryptTable[(r1 >> 16) & 0xFF], 16) ^ RotateRight(DecryptTable[r0 >> 24], 8) ^ roundKey[3];
			roundKey = keys[round--];
			r0 = DecryptTable[t0 & 0xFF] ^ RotateRight(DecryptTable[(r3 >> 8) & 0xFF], 24) ^ RotateRight(DecryptTable[(t2 >> 16) & 0xFF], 16) ^ RotateRight(DecryptTable[t1 >> 24], 8) ^ roundKey[0];
			r1 = DecryptTable[t1 & 0xFF] ^ RotateRight(DecryptTable[(t0 >> 8) & 0xFF], 24) ^ RotateRight(DecryptTable[(r3 >> 16) & 0xFF], 16) ^ RotateRight(DecryptTable[t2 >> 24], 8) ^ roundKey[1];
			r2 = DecryptTable[t2 & 0xFF] ^ RotateRight(DecryptTable[(t1 >> 8) & 0xFF], 24) ^ RotateRight(DecryptTable[(t0 >> 16) & 0xFF], 16) ^ RotateRight(DecryptTable[r3 >> 24], 8) ^ roundKey[2];
			r3 = DecryptTable[r3 & 0xFF] ^ RotateRight(DecryptTable[(t2 >> 8) & 0xFF], 24) ^ RotateRight(DecryptTable[(t1 >> 16) & 0xFF], 16) ^ RotateRight(DecryptTable[t0 >> 24], 8) ^ roundKey[3];
		}
		roundKey = keys[1];
		uint f0 = DecryptTable[r0 & 0xFF] ^ RotateRight(DecryptTable[(r3 >> 8) & 0xFF], 24) ^ RotateRight(DecryptTable[(r2 >> 16) & 0xFF], 16) ^ RotateRight(DecryptTable[r1 >> 24], 8) ^ roundKey[0];
		uint f1 = DecryptTable[r1 & 0xFF] ^ RotateRight(DecryptTable[(r0 >> 8) & 0xFF], 24) ^ RotateRight(DecryptTable[(r3 >> 16) & 0xFF], 16) ^ RotateRight(DecryptTable[r2 >> 24], 8) ^ roundKey[1];
		uint f2 = DecryptTable[r2 & 0xFF] ^ RotateRight(DecryptTable[(r1 >> 8) & 0xFF], 24) ^ RotateRight(DecryptTable[(r0 >> 16) & 0xFF], 16) ^ RotateRight(DecryptTable[r3 >> 24], 8) ^ roundKey[2];
		r3 = DecryptTable[r3 & 0xFF] ^ RotateRight(DecryptTable[(r2 >> 8) & 0xFF], 24) ^ RotateRight(DecryptTable[(r1 >> 16) & 0xFF], 16) ^ RotateRight(DecryptTable[r0 >> 24], 8) ^ roundKey[3];
		roundKey = keys[0];
		// Final inverse substitution without mixing; the raw key 0 then yields the output words.
		state0 = (uint)(InverseSBox[f0 & 0xFF] ^ (activeSBox[(r3 >> 8) & 0xFF] << 8) ^ (activeSBox[(f2 >> 16) & 0xFF] << 16) ^ (InverseSBox[f1 >> 24] << 24)) ^ roundKey[0];
		state1 = (uint)(activeSBox[f1 & 0xFF] ^ (activeSBox[(f0 >> 8) & 0xFF] << 8) ^ (InverseSBox[(r3 >> 16) & 0xFF] << 16) ^ (activeSBox[f2 >> 24] << 24)) ^ roundKey[1];
		state2 = (uint)(activeSBox[f2 & 0xFF] ^ (InverseSBox[(f1 >> 8) & 0xFF] << 8) ^ (InverseSBox[(f0 >> 16) & 0xFF] << 16) ^ (activeSBox[r3 >> 24] << 24)) ^ roundKey[2];
		state3 = (uint)(InverseSBox[r3 & 0xFF] ^ (activeSBox[(f2 >> 8) & 0xFF] << 8) ^ (activeSBox[(f1 >> 16) & 0xFF] << 16) ^ (activeSBox[f0 >> 24] << 24)) ^ roundKey[3];
	}
}
