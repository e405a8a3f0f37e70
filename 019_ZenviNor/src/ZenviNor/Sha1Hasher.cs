/*
 * Computes SHA-1 digests with the standard 64-byte block compression. Update keeps partial blocks
 * in buffer and sends full ones to ProcessBlock, which folds each block into the five-word state
 * and counts processed bytes. Finish pads the leftover bytes through ProcessFinalBlock and writes
 * the state out big-endian. ComputeHash runs Update, then Finish, then Reset, so the instance can
 * hash again. Callers who use Update and Finish directly must call Reset before starting a new
 * message, because Finish does not reset.
 */
using System;

namespace ZenviNor
{
	internal class Sha1Hasher
	{
		/// <summary>
		/// Chaining values, loaded by Reset and updated by every ProcessBlock.
		/// </summary>
		private uint[] state;

		/// <summary>
		/// Bytes compressed so far; always a multiple of 64, since only ProcessBlock adds to it.
		/// </summary>
		private long processedLength;

		/// <summary>
		/// Input tail that has not yet filled a block; only its first bufferLength bytes are valid,
		/// and there are always fewer than 64.
		/// </summary>
		private byte[] buffer;

		private int bufferLength;

		/// <summary>
		/// Message schedule for one block, reused on every call.
		/// </summary>
		private uint[] words;

		/// <summary>
		/// Digest last returned by ComputeHash.
		/// </summary>
		private byte[] hashValue;

		/// <summary>
		/// Allocates the buffers once and loads the initial state, so the instance is ready for
		/// Update.
		/// </summary>
		public Sha1Hasher()
		{
			state = new uint[5];
			buffer = new byte[64];
			words = new uint[80];
			Reset();
		}

		/// <summary>
		/// Throws ArgumentNullException for null data. Bytes passed earlier to Update are hashed
		/// together with data, because nothing is cleared first.
		/// </summary>
		public byte[] ComputeHash(byte[] data)
		{
			if (data == null)
			{
				throw new ArgumentNullException(ResourceStrings2.GetString(-923411097));
			}
			Update(data, 0, data.Length);
			hashValue = Finish();
			Reset();
			return hashValue;
		}

		/// <summary>
		/// offset and count are not checked and must lie within data. Example: with 10 bytes
		/// buffered and count 100, 54 bytes complete the buffer, which is then compressed; the
		/// remaining 46 are fewer than a block, so they are copied into buffer and bufferLength
		/// becomes 46.
		/// </summary>
		public void Update(byte[] data, int offset, int count)
		{
			int i;
			if (bufferLength != 0)
			{
				// Not enough bytes to complete a block: append them and wait for more.
				if (count < 64 - bufferLength)
				{
					Array.Copy(data, offset, buffer, bufferLength, count);
					bufferLength += count;
					return;
				}
				i = 64 - bufferLength;
				Array.Copy(data, offset, buffer, bufferLength, i);
				ProcessBlock(buffer, 0);
				bufferLength = 0;
				offset += i;
				count -= i;
			}
			// Compresses each whole block directly from data, without copying it.
			for (i = 0; i < count - count % 64; i += 64)
			{
				ProcessBlock(data, offset + i);
			}
			// Saves the partial tail; offset has already moved past any bytes used to fill the old
			// buffer.
			if (count % 64 != 0)
			{
				Array.Copy(data, count - count % 64 + offset, buffer, 0, count % 64);
				bufferLength = count % 64;
			}
		}

		/// <summary>
		/// Compresses the padded tail and writes state[0..4] as 20 bytes, most significant byte
		/// first; the state is left changed.
		/// </summary>
		protected byte[] Finish()
		{
			byte[] array = new byte[20];
			ProcessFinalBlock(buffer, 0, bufferLength);
			for (int i = 0; i < 5; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					array[i * 4 + j] = (byte)(state[i] >> 8 * (3 - j));
				}
			}
			return array;
		}

		/// <summary>
		/// Loads the standard SHA-1 initial chaining values and marks the buffer empty by zeroing
		/// bufferLength only.
		/// </summary>
		protected void Reset()
		{
			processedLength = 0L;
			bufferLength = 0;
			state[0] = 1732584193u;
			state[1] = 4023233417u;
			state[2] = 2562383102u;
			state[3] = 271733878u;
			state[4] = 3285377520u;
		}

		/// <summary>
		/// Reads 64 bytes at offset as sixteen big-endian words, expands them to 80, then runs 80
		/// unrolled rounds. Rounds 0-19 use the choose function, 20-39 and 60-79 use parity, and
		/// 40-59 use majority, each with its own constant. The registers are not shifted each
		/// round; instead their roles rotate in the code. Each line updates the register holding
		/// the new value and rotates the B-role register left by 30.
		/// </summary>
		private void ProcessBlock(byte[] data, int offset)
		{
			processedLength += 64L;
			for (int i = 0; i < 16; i++)
			{
				int position = offset + 4 * i;
				words[i] = ((uint)data[position] << 24) | ((uint)data[position + 1] << 16) | ((uint)data[position + 2] << 8) | data[position + 3];
			}
			for (int i = 16; i < 80; i++)
			{
				// Each schedule word is the XOR of four earlier words, rotated left by one.
				uint word = words[i - 3] ^ words[i - 8] ^ words[i - 14] ^ words[i - 16];
				word = (word << 1) | (word >> 31);
				words[i] = word;
			}
			uint regA = state[0];
			uint regB = state[1];
			uint regC = state[2];
			uint regD = state[3];
			uint regE = state[4];
			// (x << 5) | (x >> 27) rotates a uint left by 5.
			regE += ((regA << 5) | (regA >> 27)) + ((regC ^ regD) & regB ^ regD) + 1518500249 + words[0];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + ((regB ^ regC) & regA ^ regC) + 1518500249 + words[1];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + ((regA ^ regB) & regE ^ regB) + 1518500249 + words[2];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + ((regE ^ regA) & regD ^ regA) + 1518500249 + words[3];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + ((regD ^ regE) & regC ^ regE) + 1518500249 + words[4];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + ((regC ^ regD) & regB ^ regD) + 1518500249 + words[5];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + ((regB ^ regC) & regA ^ regC) + 1518500249 + words[6];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + ((regA ^ regB) & regE ^ regB) + 1518500249 + words[7];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + ((regE ^ regA) & regD ^ regA) + 1518500249 + words[8];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + ((regD ^ regE) & regC ^ regE) + 1518500249 + words[9];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + ((regC ^ regD) & regB ^ regD) + 1518500249 + words[10];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + ((regB ^ regC) & regA ^ regC) + 1518500249 + words[11];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + ((regA ^ regB) & regE ^ regB) + 1518500249 + words[12];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + ((regE ^ regA) & regD ^ regA) + 1518500249 + words[13];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + ((regD ^ regE) & regC ^ regE) + 1518500249 + words[14];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + ((regC ^ regD) & regB ^ regD) + 1518500249 + words[15];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + ((regB ^ regC) & regA ^ regC) + 1518500249 + words[16];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + ((regA ^ regB) & regE ^ regB) + 1518500249 + words[17];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + ((regE ^ regA) & regD ^ regA) + 1518500249 + words[18];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + ((regD ^ regE) & regC ^ regE) + 1518500249 + words[19];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + (regB ^ regC ^ regD) + 1859775393 + words[20];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + (regA ^ regB ^ regC) + 1859775393 + words[21];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + (regE ^ regA ^ regB) + 1859775393 + words[22];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + (regD ^ regE ^ regA) + 1859775393 + words[23];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + (regC ^ regD ^ regE) + 1859775393 + words[24];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + (regB ^ regC ^ regD) + 1859775393 + words[25];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + (regA ^ regB ^ regC) + 1859775393 + words[26];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + (regE ^ regA ^ regB) + 1859775393 + words[27];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + (regD ^ regE ^ regA) + 1859775393 + words[28];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + (regC ^ regD ^ regE) + 1859775393 + words[29];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + (regB ^ regC ^ regD) + 1859775393 + words[30];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + (regA ^ regB ^ regC) + 1859775393 + words[31];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + (regE ^ regA ^ regB) + 1859775393 + words[32];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + (regD ^ regE ^ regA) + 1859775393 + words[33];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + (regC ^ regD ^ regE) + 1859775393 + words[34];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + (regB ^ regC ^ regD) + 1859775393 + words[35];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + (regA ^ regB ^ regC) + 1859775393 + words[36];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + (regE ^ regA ^ regB) + 1859775393 + words[37];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + (regD ^ regE ^ regA) + 1859775393 + words[38];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + (regC ^ regD ^ regE) + 1859775393 + words[39];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + (regB & regC | regB & regD | regC & regD) + 2400959708u + words[40];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + (regA & regB | regA & regC | regB & regC) + 2400959708u + words[41];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + (regE & regA | regE & regB | regA & regB) + 2400959708u + words[42];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + (regD & regE | regD & regA | regE & regA) + 2400959708u + words[43];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + (regC & regD | regC & regE | regD & regE) + 2400959708u + words[44];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + (regB & regC | regB & regD | regC & regD) + 2400959708u + words[45];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + (regA & regB | regA & regC | regB & regC) + 2400959708u + words[46];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + (regE & regA | regE & regB | regA & regB) + 2400959708u + words[47];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + (regD & regE | regD & regA | regE & regA) + 2400959708u + words[48];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + (regC & regD | regC & regE | regD & regE) + 2400959708u + words[49];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + (regB & regC | regB & regD | regC & regD) + 2400959708u + words[50];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + (regA & regB | regA & regC | regB & regC) + 2400959708u + words[51];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + (regE & regA | regE & regB | regA & regB) + 2400959708u + words[52];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + (regD & regE | regD & regA | regE & regA) + 2400959708u + words[53];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + (regC & regD | regC & regE | regD & regE) + 2400959708u + words[54];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + (regB & regC | regB & regD | regC & regD) + 2400959708u + words[55];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + (regA & regB | regA & regC | regB & regC) + 2400959708u + words[56];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + (regE & regA | regE & regB | regA & regB) + 2400959708u + words[57];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + (regD & regE | regD & regA | regE & regA) + 2400959708u + words[58];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + (regC & regD | regC & regE | regD & regE) + 2400959708u + words[59];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + (regB ^ regC ^ regD) + 3395469782u + words[60];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + (regA ^ regB ^ regC) + 3395469782u + words[61];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + (regE ^ regA ^ regB) + 3395469782u + words[62];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + (regD ^ regE ^ regA) + 3395469782u + words[63];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + (regC ^ regD ^ regE) + 3395469782u + words[64];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + (regB ^ regC ^ regD) + 3395469782u + words[65];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + (regA ^ regB ^ regC) + 3395469782u + words[66];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + (regE ^ regA ^ regB) + 3395469782u + words[67];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + (regD ^ regE ^ regA) + 3395469782u + words[68];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + (regC ^ regD ^ regE) + 3395469782u + words[69];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + (regB ^ regC ^ regD) + 3395469782u + words[70];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + (regA ^ regB ^ regC) + 3395469782u + words[71];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + (regE ^ regA ^ regB) + 3395469782u + words[72];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + (regD ^ regE ^ regA) + 3395469782u + words[73];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + (regC ^ regD ^ regE) + 3395469782u + words[74];
			regC = (regC << 30) | (regC >> 2);
			regE += ((regA << 5) | (regA >> 27)) + (regB ^ regC ^ regD) + 3395469782u + words[75];
			regB = (regB << 30) | (regB >> 2);
			regD += ((regE << 5) | (regE >> 27)) + (regA ^ regB ^ regC) + 3395469782u + words[76];
			regA = (regA << 30) | (regA >> 2);
			regC += ((regD << 5) | (regD >> 27)) + (regE ^ regA ^ regB) + 3395469782u + words[77];
			regE = (regE << 30) | (regE >> 2);
			regB += ((regC << 5) | (regC >> 27)) + (regD ^ regE ^ regA) + 3395469782u + words[78];
			regD = (regD << 30) | (regD >> 2);
			regA += ((regB << 5) | (regB >> 27)) + (regC ^ regD ^ regE) + 3395469782u + words[79];
			regC = (regC << 30) | (regC >> 2);
			// Adds the working registers back into the chaining values, wrapping modulo 2^32.
			state[0] += regA;
			state[1] += regB;
			state[2] += regC;
			state[3] += regD;
			state[4] += regE;
		}

		/// <summary>
		/// Pads so that the data, the 0x80 marker and the zeros end 8 bytes short of a 64-byte
		/// boundary, then appends the length in bits. With 55 leftover bytes, paddingLength is 1
		/// and the block is 64 bytes. With 56, paddingLength goes from 0 to 64, giving a 128-byte
		/// block that is compressed as two blocks.
		/// </summary>
		private void ProcessFinalBlock(byte[] data, int offset, int length)
		{
			long totalLength = processedLength + length;
			int paddingLength = 56 - (int)(totalLength % 64);
			if (paddingLength < 1)
			{
				paddingLength += 64;
			}
			byte[] block = new byte[length + paddingLength + 8];
			for (int i = 0; i < length; i++)
			{
				block[i] = data[i + offset];
			}
			// The 0x80 marker takes the first padding byte, so paddingLength must be at least 1.
			block[length] = 128;
			for (int i = length + 1; i < length + paddingLength; i++)
			{
				block[i] = 0;
			}
			// The length field counts bits, so the byte total is multiplied by 8.
			long bitLength = totalLength << 3;
			WriteBigEndianLength(bitLength, block, length + paddingLength);
			ProcessBlock(block, 0);
			// The block is always 64 or 128 bytes long here, because processedLength is a multiple
			// of 64 and length is below 64.
			if (length + paddingLength + 8 == 128)
			{
				ProcessBlock(block, 64);
			}
		}

		/// <summary>
		/// Writes value as eight bytes, most significant first, into target[offset..offset+7];
		/// target must have room for all eight.
		/// </summary>
		internal void WriteBigEndianLength(long value, byte[] target, int offset)
		{
			target[offset++] = (byte)(value >> 56);
			target[offset++] = (byte)(value >> 48);
			target[offset++] = (byte)(value >> 40);
			target[offset++] = (byte)(value >> 32);
			target[offset++] = (byte)(value >> 24);
			target[offset++] = (byte)(value >> 16);
			target[offset++] = (byte)(value >> 8);
			target[offset] = (byte)value;
		}
	}
}
