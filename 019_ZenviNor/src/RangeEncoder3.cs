/*
 * Buffers a stream of bits and counts the zeros and ones, then range-codes the bits with one fixed
 * probability taken from those counts. WriteBit and Write pack bits into 32-bit words starting at
 * bit 0. Draw encodes the buffered bits newest first, writes a probability byte, a varint length
 * and the coded bytes, and then resets. Begin only calls End.
 */
using System.Collections.Generic;
using System.Text;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.Internal.Eps.Model;
using ZenviNor.Fonts;
using ZenviNor.System;
using ZenviNor.System.Collections.Generic;
using ZenviNor.Caching;
using ZenviNor.Extensions;
using ZenviNor.Sources;
using ZenviNor.FileFormats.Cad;
using ZenviNor.Common;
using System;
using ZenviNor.Exceptions;
using ZenviNor.System.IO;
using ZenviNor.Export;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadObjects.Units;
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class RangeEncoder3 : Metrics, IPlotSink
{
	private uint currentWord;

	private uint bitCount;

	/// <summary>
	/// Index 0 counts zero bits and index 1 counts one bits.
	/// </summary>
	private ulong[] bitCounts = new ulong[2];

	private System.Collections.Generic.List<uint> words = new System.Collections.Generic.List<uint>();

	public RangeEncoder3()
	{
	}

	public void Begin()
	{
		End();
	}

	public void WriteBit(bool bit)
	{
		if (bit)
		{
			bitCounts[1]++;
			currentWord = currentWord | (1u << (int)bitCount);
		}
		else
		{
			bitCounts[0]++;
		}
		bitCount = bitCount + 1;
		if (bitCount == 32)
		{
			words.Add(currentWord);
			bitCount = 0;
			currentWord = 0;
		}
	}

	public void Write(int count, uint value)
	{
		// Keeps the low count bits of value in reversed order. For example, count 3 and value
		// 0b110 give 0b011.
		uint reversed = NumericHelpers.ReverseBits(value) >> 32 - count;
		int ones = NumericHelpers.CountBits(reversed);
		bitCounts[0] += (ulong)(count - ones);
		bitCounts[1] += (ulong)ones;
		int remaining = 32 - (int)bitCount;
		// A field that does not fit fills the rest of the current word, the word is stored, and
		// the remaining bits start a new word.
		if (count <= remaining)
		{
			NumericHelpers.SetBitField(ref currentWord, (int)bitCount, reversed, 0, count);
			bitCount += ((uint)count);
			if (bitCount == 32)
			{
				words.Add(currentWord);
				currentWord = 0;
				bitCount = 0;
			}
		}
		else
		{
			NumericHelpers.SetBitField(ref currentWord, (int)bitCount, reversed, 0, remaining);
			words.Add(currentWord);
			currentWord = 0;
			NumericHelpers.SetBitField(ref currentWord, 0, reversed, remaining, count - remaining);
			bitCount = (uint)(count - remaining);
		}
	}

	public void Draw(BitWriter9 writer)
	{
		byte probability;
		ulong total = bitCounts[1] + bitCounts[0];
		if (total == 0L)
		{
			total++;
		}
		// The zero-bit share is scaled to 0..256, rounded, and clamped to 1..255. For example, 3
		// zeros out of 4 bits give 192, all zeros give 255, and all ones or an empty stream give
		// 1.
		uint scaled = (uint)((double)bitCounts[0] / (double)total * 256 + 0.5);
		probability = 255;
		if (scaled < 255u)
		{
			probability = (byte)scaled;
		}
		probability = (byte)(probability + (probability == 0 ? 1 : 0));
		byte[] buffer = new byte[(words.Count + 8) * 8];
		RangeCoderState state;
		state = new RangeCoderState();
		InitState(ref state, buffer);
		// Feeds the partial word from its highest filled bit down, then the full words from last
		// to first, each from bit 31 down.
		for (int i = (int)bitCount - 1; i >= 0; i--)
		{
			uint bit = currentWord >> (i & 63) & 1;
			EncodeBit(ref state, bit, probability);
		}
		for (int j = this.words.Count - 1; j >= 0; j--)
		{
			uint word = this.words[j];
			for (int k = 31; k >= 0; k--)
			{
				uint bit = word >> (k & 63) & 1;
				EncodeBit(ref state, bit, probability);
			}
		}
		int length = Flush(ref state);
		writer.Write(probability);
		ResidualCoder.WriteVarint(length, writer);
		writer.Write(buffer, length);
		End();
	}

	/// <summary>
	/// A zero bit uses frequency probability and a one bit uses 256 minus it. The new state is
	/// quotient times 256 plus remainder, plus 256 - probability for zero bits, which puts zeros in
	/// the top slots of each 256 and ones below them. For example, probability 192, state 4096 and
	/// bit 0 give 21*256+64+64 = 5504.
	/// </summary>
	private static void EncodeBit(ref RangeCoderState state, uint bit, byte probability)
	{
		int complement = 256 - probability;
		int frequency = (bit != 1) ? (int)probability : complement;
		// If the state has reached 4096 times the frequency, its low byte is emitted and it is
		// divided by 256 first.
		if ((long)state.Range >= (long)(4096 * frequency))
		{
			byte[] buffer = state.Buffer;
			int position = state.Position;
			state.Position = position + 1;
			buffer[position] = (byte)state.Range;
			state.Range = state.Range / 256u;
		}
		long range = (long)(ulong)state.Range;
		uint quotient = (uint)(range / (long)frequency);
		uint remainder = (uint)(range - (long)quotient * (long)frequency);
		int offset = (bit != 1) ? complement : 0;
		state.Range = (uint)(quotient * 256u + remainder + offset);
	}

	private static void InitState(ref RangeCoderState state, byte[] buffer)
	{
		state.Buffer = buffer;
		state.Position = 0;
		state.Range = 4096;
	}

	/// <summary>
	/// Stores the final state minus 4096 in one, two or three bytes according to its size, adding
	/// 16384 or 8388608 in the longer forms; a value of 4194304 or more throws.
	/// </summary>
	private static int Flush(ref RangeCoderState state)
	{
		uint value = state.Range - 4096;
		if (value < 64)
		{
			state.Buffer[state.Position] = (byte)value;
			return state.Position + 1;
		}
		if (value < 16384)
		{
			ByteConverter2.dvat(state.Buffer, state.Position, (ushort)(16384 + value));
			return state.Position + 2;
		}
		if (value >= 4194304)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923581184));
		}
		ByteConverter2.WriteUInt24(state.Buffer, state.Position, 8388608u + value);
		return state.Position + 3;
	}

	public void End()
	{
		bitCounts[0] = bitCounts[1] = 0L;
		words.Clear();
		currentWord = bitCount = 0;
	}

	private struct RangeCoderState
	{
		internal byte[] Buffer;

		internal int Position;

		internal uint Range;
	}
}
