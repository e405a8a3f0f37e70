/*
 * Computes a tree hash over 64-byte blocks grouped into 1024-byte chunks, with seven-round
 * compression, keyed and context-derived modes, and output of any length. Update buffers input and
 * compresses every block except the latest one, which CompleteInput later compresses with the
 * final flag. The chaining value of each finished chunk is pushed on stack and merged pairwise by
 * AddChunkToStack. On the first read, ProcessStack folds the stack into a root, SetRoot switches
 * to output mode, and NextOutputBlock recompresses the root with increasing counters to yield
 * 64-byte output blocks; Reset must follow a read before new input.
 */
using System;
using System.Collections.Generic;

internal sealed class Blake2sDigest : ByteBuffer3, IPrototype, ByteStream {
	private readonly int digestLength;
	private bool outputting;
	/// <summary>
	/// Holds the bytes still allowed to be read. SetRoot sets it to -1, which disables the length
	/// check in ReadOutput.
	/// </summary>
	private long outputAvailable;
	/// <summary>
	/// Flag bits shared by every compression of this instance: 0 when unkeyed, 16 after a raw key,
	/// 32 while a context string is hashed, and 64 with a key derived from that context.
	/// </summary>
	private int mode;
	/// <summary>
	/// outputFlags and outputBlockLength keep the root block's flags and length from SetRoot, so
	/// that NextOutputBlock can rebuild the same block.
	/// </summary>
	private int outputFlags;
	private int outputBlockLength;
	/// <summary>
	/// Holds the chunk index while absorbing and the output block index after SetRoot. It is split
	/// across state words 12 and 13.
	/// </summary>
	private long counter;
	/// <summary>
	/// Counts the bytes consumed in the current chunk; 0 marks the start of a new chunk.
	/// </summary>
	private int chunkPosition;
	/// <summary>
	/// Points at the next free input byte in buffer while absorbing, and at the next unread output
	/// byte while outputting.
	/// </summary>
	private int bufferPosition;

	public Blake2sDigest() : this(256) {
	}

	private readonly byte[] buffer = new byte[64];
	private readonly uint[] key = new uint[8];
	private readonly uint[] chaining = new uint[8];
	private readonly uint[] state = new uint[16];
	private readonly uint[] message = new uint[16];
	private readonly byte[] indices = new byte[16];
	private readonly List<uint[]> stack = new List<uint[]>();

	public Blake2sDigest(int digestBits) {
		// Uses integer division: 256 bits gives 32 bytes, and 100 bits would give 12.
		digestLength = digestBits / 8;
		Init((SymmetricKey)null);
	}

	public Blake2sDigest(Blake2sDigest source) {
		digestLength = source.digestLength;
		CopyFrom(source);
	}

	private static readonly byte[] Permutation = new byte[] { 2, 6, 3, 10, 7, 0, 4, 13, 1, 11, 12, 5, 9, 14, 15, 8 };
	private static readonly uint[] InitVector = new uint[] { 1779033703u, 3144134277u, 1013904242u, 2773480762u, 1359893119u, 2600822924u, 528734635u, 1541459225u };

	public int GetBlockSize() {
		return 64;
	}

	public string AlgorithmName() {
		return StringTable.cgza(1246041831);
	}

	public int GetDigestSize() {
		return digestLength;
	}

	/// <summary>
	/// Raw key bytes take priority over a wrapped key. With only a wrapped key, the context is
	/// hashed under mode 32, the key words are taken from the resulting root output state, and mode
	/// 64 is used from then on.
	/// </summary>
	public void Init(SymmetricKey symmetricKey) {
		byte[] rawKey = symmetricKey?.GetKey();
		byte[] context = symmetricKey?.GetWrappedKey();
		Reset();
		if (rawKey != null) {
			InitKey(rawKey);
			ArrayComparer.bxfv(rawKey, (byte)0);
			return;
		}
		if (context != null) {
			InitIv();
			mode = 32;
			Update(context, 0, context.Length);
			// Finish writes into this instance's own buffer and then resets. Only state, which
			// still holds the last output block, is read afterwards.
			Finish(buffer, 0);
			InitKeyFromContext();
			Reset();
			return;
		}
		InitIv();
		mode = 0;
	}

	public void Update(byte input) {
		if (outputting) {
			throw new InvalidOperationException(StringTable.cgza(1246041810));
		}
		// A full buffer is compressed only when another byte arrives, so the last block always
		// stays buffered for CompleteInput.
		if (buffer.Length - bufferPosition == 0) {
			CompressBlock(buffer, 0);
			ArrayComparer.bxfv(buffer, (byte)0);
			bufferPosition = 0;
		}
		buffer[bufferPosition] = input;
		bufferPosition++;
	}

	public void Update(byte[] input, int offset, int length) {
		if (input == null) {
			return;
		}
		if (length == 0) {
			return;
		}
		if (outputting) {
			throw new InvalidOperationException(StringTable.cgza(1246041810));
		}
		int filled = 0;
		// Tops up a partly filled buffer first. If the input fits, including input that exactly
		// fills the buffer, it stays buffered and nothing is compressed.
		if (bufferPosition != 0) {
			filled = 64 - bufferPosition;
			if (filled >= length) {
				Array.Copy(input, offset, buffer, bufferPosition, length);
				bufferPosition += length;
				return;
			}
			Array.Copy(input, offset, buffer, bufferPosition, filled);
			CompressBlock(buffer, 0);
			bufferPosition = 0;
			ArrayComparer.bxfv(buffer, (byte)0);
		}
		// Blocks are compressed only while more than 64 bytes remain, which leaves 1 to 64 bytes
		// to buffer. Example: offset 0 and length 128 on an empty buffer compresses bytes 0-63 and
		// buffers bytes 64-127.
		int lastBlockStart = offset + length - 64;
		int position = offset + filled;
		while (position < lastBlockStart) {
			CompressBlock(input, position);
			position += 64;
		}
		// offset + rest equals offset + length - position, which is the count of bytes not yet
		// consumed. bufferPosition is 0 at this point.
		int rest = length - position;
		Array.Copy(input, position, buffer, 0, offset + rest);
		bufferPosition += offset + rest;
	}

	public int Finish(byte[] output, int offset) {
		return ReadAndReset(output, offset, GetDigestSize());
	}

	public int ReadAndReset(byte[] output, int offset, int length) {
		int written = ReadOutput(output, offset, length);
		Reset();
		return written;
	}

	public int ReadOutput(byte[] output, int offset, int length) {
		ValidationHelper.ThrowIfUnsupportedRange(output, offset, length, StringTable.cgza(1247080644));
		// The first read finalizes the input; later reads continue from the current output block.
		if (!outputting) {
			CompleteInput(bufferPosition);
		}
		if (length < 0 || outputAvailable >= 0L && length > outputAvailable) {
			throw new ArgumentException(StringTable.cgza(1246041785));
		}
		int remaining = length;
		int position = offset;
		// Drains whatever remains of the current 64-byte output block before new blocks are
		// generated.
		if (bufferPosition < 64) {
			int count = Math.Min(remaining, 64 - bufferPosition);
			Array.Copy(buffer, bufferPosition, output, position, count);
			bufferPosition += count;
			position += count;
			remaining -= count;
		}
		while (remaining > 0) {
			NextOutputBlock();
			int count = Math.Min(remaining, 64);
			Array.Copy(buffer, 0, output, position, count);
			bufferPosition += count;
			position += count;
			remaining -= count;
		}
		outputAvailable -= length;
		return length;
	}

	public void Reset() {
		ResetCounters();
		bufferPosition = 0;
		outputting = false;
		ArrayComparer.bxfv(buffer, (byte)0);
	}

	public void CopyFrom(IPrototype other) {
		// The cast throws InvalidCastException for any other IPrototype. state and indices are
		// scratch space rebuilt on each compression, so they are not copied.
		Blake2sDigest source = (Blake2sDigest)other;
		counter = source.counter;
		chunkPosition = source.chunkPosition;
		mode = source.mode;
		outputting = source.outputting;
		outputAvailable = source.outputAvailable;
		outputFlags = source.outputFlags;
		outputBlockLength = source.outputBlockLength;
		Array.Copy(source.chaining, 0, chaining, 0, chaining.Length);
		Array.Copy(source.key, 0, key, 0, key.Length);
		Array.Copy(source.message, 0, message, 0, message.Length);
		stack.Clear();
		foreach (uint[] entry in source.stack) {
			stack.Add(ArrayComparer.bxfv(entry));
		}
		Array.Copy(source.buffer, 0, buffer, 0, buffer.Length);
		bufferPosition = source.bufferPosition;
	}

	public IPrototype Clone() {
		return new Blake2sDigest(this);
	}

	private void CompressBlock(byte[] input, int offset) {
		// Compresses a non-final block. If chunkPosition is back at 0 afterwards, the block ended
		// a 1024-byte chunk and counter already points at the next chunk.
		InitChunkBlock(64, false);
		LoadMessage(input, offset);
		Compress();
		if (chunkPosition == 0) {
			AddChunkToStack();
		}
	}

	private void LoadMessage(byte[] input, int offset) {
		ByteConverter.bxnj(input, offset, message);
	}

	private void AddChunkToStack() {
		// counter now equals the number of completed chunks, and each trailing zero bit stands for
		// a full subtree whose left half is on the stack. Example: counter 4 (binary 100) merges
		// twice and then pushes, which keeps one stack entry per set bit.
		for (long total = counter; total > 0L; total >>= 1) {
			if ((total & 1L) == 1L) {
				break;
			}
			uint[] left = stack[stack.Count - 1];
			stack.RemoveAt(stack.Count - 1);
			Array.Copy(left, 0, message, 0, 8);
			Array.Copy(chaining, 0, message, 8, 8);
			InitParentBlock();
			Compress();
		}
		stack.Add(ArrayComparer.bxfu(chaining, 8));
	}

	private void CompleteInput(int length) {
		InitChunkBlock(length, true);
		LoadMessage(buffer, 0);
		Compress();
		ProcessStack();
	}

	/// <summary>
	/// Merges stack entries from the newest down, each one as the left half with chaining as the
	/// right half. The last merge is marked root before it is compressed.
	/// </summary>
	private void ProcessStack() {
		while (stack.Count > 0) {
			uint[] left = stack[stack.Count - 1];
			stack.RemoveAt(stack.Count - 1);
			Array.Copy(left, 0, message, 0, 8);
			Array.Copy(chaining, 0, message, 8, 8);
			InitParentBlock();
			if (stack.Count < 1) {
				SetRoot();
			}
			Compress();
		}
	}

	/// <summary>
	/// Runs seven rounds, permuting indices between rounds but not after the last one. indices is
	/// reset to identity on every call.
	/// </summary>
	private void Compress() {
		InitIndices();
		for (int round = 0; round < 6; round++) {
			PerformRound();
			PermuteIndices();
		}
		PerformRound();
		AdjustChaining();
	}

	private void PerformRound() {
		Mix(0, 0, 4, 8, 12);
		Mix(1, 1, 5, 9, 13);
		Mix(2, 2, 6, 10, 14);
		Mix(3, 3, 7, 11, 15);
		Mix(4, 0, 5, 10, 15);
		Mix(5, 1, 6, 11, 12);
		Mix(6, 2, 7, 8, 13);
		Mix(7, 3, 4, 9, 14);
	}

	private void AdjustChaining() {
		// In output mode the full 16-word result goes to buffer. The low half is XORed with the
		// high half, and the high half is XORed with the input chaining value that SetRoot stored.
		if (outputting) {
			for (int i = 0; i < 8; i++) {
				state[i] ^= state[i + 8];
				state[i + 8] ^= chaining[i];
			}
			ByteConverter.bxnj(state, buffer, 0);
			bufferPosition = 0;
			return;
		}
		for (int i = 0; i < 8; i++) {
			chaining[i] = state[i] ^ state[i + 8];
		}
	}

	private void Mix(int messageIndex, int a, int b, int c, int d) {
		// Each Mix reads message words indices[2*messageIndex] and indices[2*messageIndex+1]; for
		// example, Mix(4, ...) uses indices 8 and 9.
		int index = messageIndex << 1;
		state[a] += state[b] + message[indices[index++]];
		state[d] = BitCounter.beax(state[d] ^ state[a], 16);
		state[c] += state[d];
		state[b] = BitCounter.beax(state[b] ^ state[c], 12);
		state[a] += state[b] + message[indices[index]];
		state[d] = BitCounter.beax(state[d] ^ state[a], 8);
		state[c] += state[d];
		state[b] = BitCounter.beax(state[b] ^ state[c], 7);
	}

	private void InitIndices() {
		for (byte i = 0; i < indices.Length; i++) {
			indices[i] = i;
		}
	}

	private void PermuteIndices() {
		for (byte i = 0; i < indices.Length; i++) {
			indices[i] = Permutation[indices[i]];
		}
	}

	private void InitIv() {
		Array.Copy(InitVector, 0, key, 0, 8);
	}

	private void InitKey(byte[] rawKey) {
		ByteConverter.bxnj(rawKey, 0, key);
		mode = 16;
	}

	private void InitKeyFromContext() {
		Array.Copy(state, 0, key, 0, 8);
		mode = 64;
	}

	private void InitChunkBlock(int dataLength, bool isFinal) {
		// The first block of a chunk starts from key; later blocks start from the previous
		// chaining value.
		Array.Copy(chunkPosition == 0 ? key : chaining, 0, state, 0, 8);
		Array.Copy(InitVector, 0, state, 8, 4);
		state[12] = (uint)counter;
		state[13] = (uint)(counter >> 32);
		state[14] = (uint)dataLength;
		// The flags are mode, plus 1 for a chunk's first block, plus 2 for the final block. The |=
		// 2 below sets that same bit when the chunk fills, so the bit is never counted twice.
		state[15] = (uint)(mode + (chunkPosition == 0 ? 1 : 0) + (isFinal ? 2 : 0));
		chunkPosition += dataLength;
		if (chunkPosition >= 1024) {
			NextChunk();
			state[15] |= 2u;
		}
		// Only a final block with an empty stack is itself the root, as happens for input of at
		// most 1024 bytes.
		if (isFinal && stack.Count < 1) {
			SetRoot();
		}
	}

	private void InitParentBlock() {
		Array.Copy(key, 0, state, 0, 8);
		Array.Copy(InitVector, 0, state, 8, 4);
		state[12] = 0u;
		state[13] = 0u;
		state[14] = 64u;
		// Parent blocks always start from key, use counter 0 and block length 64, and add bit 4 to
		// mode.
		state[15] = (uint)(mode | 4);
	}

	private void NextOutputBlock() {
		// SetRoot reset counter to 0, so output blocks are numbered 0, 1, 2 and so on.
		counter++;
		Array.Copy(chaining, 0, state, 0, 8);
		Array.Copy(InitVector, 0, state, 8, 4);
		state[12] = (uint)counter;
		state[13] = (uint)(counter >> 32);
		state[14] = (uint)outputBlockLength;
		state[15] = (uint)outputFlags;
		Compress();
	}

	private void NextChunk() {
		counter++;
		chunkPosition = 0;
	}

	private void ResetCounters() {
		counter = 0L;
		chunkPosition = 0;
	}

	private void SetRoot() {
		// This runs before Compress, so state words 0 to 7 are still the input chaining value.
		// They are copied into chaining for later output blocks.
		state[15] |= 8u;
		outputFlags = (int)state[15];
		outputBlockLength = (int)state[14];
		counter = 0L;
		outputting = true;
		outputAvailable = -1L;
		Array.Copy(state, 0, chaining, 0, 8);
	}
}
