/*
 * Hashes a byte stream as a tree and produces output of any length. Input is compressed in 64-byte
 * blocks grouped into 1024-byte chunks. Each finished chunk's chaining value goes on a stack,
 * where pairs are merged by parent compressions as the chunk count grows. The last block written
 * stays in the buffer until output is first read; it is then compressed as final, the stack is
 * folded into a root, and the root's inputs are kept so more output blocks can follow with a
 * rising counter. Flush restarts hashing under the same key and mode, and writes throw while
 * output is pending.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Collections.Generic;

internal sealed class Blake2sHash : IByteStream, INodeCloner, IByteStreamReader
{
    /// <summary>
    /// Output size in bytes, the constructor's bit count divided by 8 (256 gives 32); ReadInto
    /// reads this many bytes.
    /// </summary>
    private readonly int digestLength;

    /// <summary>
    /// Set by SetRoot when the final block is compressed. While true, compressions write output
    /// bytes into buffer instead of updating chaining, and writes throw until Flush clears it.
    /// </summary>
    private bool outputting;

    /// <summary>
    /// Output budget checked by PeekChunk; SetRoot sets it to -1, and a negative value means no
    /// upper limit.
    /// </summary>
    private long outputAvailable;

    /// <summary>
    /// Added to the flag word of every chunk and parent compression: 0 for plain hashing, 16 with a
    /// key, 32 while hashing a context string, and 64 after a key is derived from it.
    /// </summary>
    private int mode;

    /// <summary>
    /// Flag word and block length of the root compression, saved by SetRoot so NextOutputBlock can
    /// repeat that compression.
    /// </summary>
    private int outputFlags;

    private int outputDataLength;

    /// <summary>
    /// Index of the chunk being compressed while input is taken; after SetRoot it numbers output
    /// blocks instead.
    /// </summary>
    private long counter;

    /// <summary>
    /// Bytes of the current chunk already compressed. At 0 the next block starts a chunk from key,
    /// and reaching 1024 closes the chunk.
    /// </summary>
    private int currentBytes;

    /// <summary>
    /// While writing, the count of bytes waiting in buffer (0 to 64); while reading, the position
    /// within the current 64-byte output block.
    /// </summary>
    private int bufferPos;

    /// <summary>
    /// Defaults to a 256-bit (32-byte) digest with no key.
    /// </summary>
    public Blake2sHash() : this(256) { }

    private readonly byte[] buffer = new byte[64];

    /// <summary>
    /// Input chaining value for the first block of each chunk and for every parent compression.
    /// </summary>
    private readonly uint[] key = new uint[8];

    /// <summary>
    /// Chaining value carried between the blocks of one chunk; after SetRoot it holds the root's
    /// input chaining value instead.
    /// </summary>
    private readonly uint[] chaining = new uint[8];

    private readonly uint[] state = new uint[16];

    private readonly uint[] message = new uint[16];

    /// <summary>
    /// Order in which message words reach Mix in the current round; only this table is permuted
    /// between rounds, so the message words never move.
    /// </summary>
    private readonly byte[] indices = new byte[16];

    /// <summary>
    /// Chaining values of finished chunks and merged subtrees, newest on top. After each push its
    /// length equals the number of set bits in counter, so counter 6 (binary 110) leaves two
    /// entries.
    /// </summary>
    private readonly List<uint[]> stack = new List<uint[]>();

    public Blake2sHash(int d)
    {
        digestLength = d / 8;
        // With no key material this sets IV as key and mode 0.
        this.InitializeWithParams(null);
    }

    public Blake2sHash(Blake2sHash d)
    {
        digestLength = d.digestLength;
        // digestLength is readonly, so it is copied here rather than in CopyFrom.
        this.CopyFrom(d);
    }

    /// <summary>
    /// Index permutation applied to indices after each of the first six rounds.
    /// </summary>
    private static readonly byte[] Sigma = new byte[]{ 2, 6, 3, 10, 7, 0, 4, 13, 1, 11, 12, 5, 9, 14, 15, 8 };

    /// <summary>
    /// Serves as the key when none is given and fills state words 8 to 11 of every compression.
    /// </summary>
    private static readonly uint[] IV = new uint[]{ 1779033703u, 3144134277u, 1013904242u, 2773480762u, 1359893119u, 2600822924u, 528734635u, 1541459225u };

    /// <summary>
    /// Block size in bytes.
    /// </summary>
    public int GetCapacity()
    {
        return 64;
    }

    [SpecialName]
    public string GetText()
    {
        return StringTable2.Lookup(-2077999702);
    }

    /// <summary>
    /// Returns the digest length in bytes rather than a position; ReadInto uses it as the read
    /// length.
    /// </summary>
    public int GetPosition()
    {
        return this.digestLength;
    }

    public void InitializeWithParams(KeyMaterial3 d)
    {
        byte[] keyBytes = d?.GetPrivateKeyCopy();
        byte[] context = d?.GetPublicKeyCopy();
        // Resets counters, buffer and output state before any branch, so reinitializing
        // mid-message starts fresh.
        this.Flush();
        // A key takes precedence over a context; the decoded copy of the key bytes is zeroed right
        // after use.
        if (keyBytes != null)
        {
            this.InitKey(keyBytes);
            ByteArrayHelper.Fill(keyBytes, 0);
            return;
        }
        // The context is hashed with the IV key in mode 32, and the result becomes the key for
        // later input in mode 64.
        if (context != null)
        {
            this.InitNullKey();
            this.mode = 32;
            this.WriteChunk(context, 0, context.Length);
            // Finalizes the context hash. The bytes read land in buffer and are cleared by the
            // Flush inside ReadChunk, while state keeps the root output words.
            this.ReadInto(this.buffer, 0);
            // After the root compression, the first eight words of state are the first 32 output
            // bytes as words, as long as digestLength is at most 64 so that no later output block
            // rewrites state.
            this.InitKeyFromContext();
            // Resets the counters left by the context hash so the next write starts chunk 0.
            this.Flush();
            return;
        }
        this.InitNullKey();
        this.mode = 0;
    }

    public void WriteByte(byte d)
    {
        // Output has begun; Flush or ReadChunk must run before more input is accepted.
        if (this.outputting)
            throw new InvalidOperationException(StringTable2.Lookup(-2077999707));

        // A full buffer is compressed only when one more byte arrives, so the message's last block
        // is always still buffered for CompressFinalBlock to mark as final.
        if (this.buffer.Length - this.bufferPos == 0)
        {
            this.CompressBlock(this.buffer, 0);
            // Zeroing keeps a short final block padded with zeros.
            ByteArrayHelper.Fill(this.buffer, 0);
            this.bufferPos = 0;
        }

        this.buffer[this.bufferPos] = d;
        this.bufferPos++;
    }

    public void WriteChunk(byte[] d, int e, int x)
    {
        // Null or empty input returns before the outputting check, so it is accepted even after
        // output began.
        if (d == null)
            return;

        if (x == 0)
            return;

        if (this.outputting)
            throw new InvalidOperationException(StringTable2.Lookup(-2077999707));

        int num = 0;
        // First tops up a partly filled or held-back full buffer. With bufferPos 64, num is 0, so
        // the held block is compressed and the buffer emptied.
        if (this.bufferPos != 0)
        {
            num = this.buffer.Length - this.bufferPos;
            // All new bytes fit: they stay buffered, since this block may still be the last one.
            if (num >= x)
            {
                Array.Copy(d, e, this.buffer, this.bufferPos, x);
                this.bufferPos += x;
                return;
            }
            Array.Copy(d, e, this.buffer, this.bufferPos, num);
            this.CompressBlock(this.buffer, 0);
            this.bufferPos = 0;
            ByteArrayHelper.Fill(this.buffer, 0);
        }

        // Whole blocks are compressed straight from the caller's array while more than 64 bytes
        // remain; the strict comparison keeps the last 1 to 64 bytes back. With an empty buffer, e
        // 0 and x 130, the blocks at 0 and 64 are compressed and 2 bytes are buffered; with x 128,
        // only the block at 0 is compressed and 64 bytes stay.
        int num2 = e + x - 64;
        int num3;

        for (num3 = e + num; num3 < num2; num3 += 64)
        {
            this.CompressBlock(d, num3);
        }

        int num4 = x - num3;
        // e + num4 equals the bytes left after num3; bufferPos is 0 here, so they go to the start
        // of buffer.
        Array.Copy(d, num3, this.buffer, 0, e + num4);
        this.bufferPos += e + num4;
    }

    public int ReadInto(byte[] array, int d)
    {
        // Reads exactly digestLength bytes at offset d, then resets.
        return this.ReadChunk(array, d, this.GetPosition());
    }

    /// <summary>
    /// The Flush after reading returns the hasher to its starting state for the same key and mode;
    /// the stack is already empty after finalization.
    /// </summary>
    public int ReadChunk(byte[] d, int e, int x)
    {
        int result = this.PeekChunk(d, e, x);
        this.Flush();
        return result;
    }

    /// <summary>
    /// The first call finalizes the message; later calls without Flush continue the same output
    /// stream from where the previous read stopped.
    /// </summary>
    public int PeekChunk(byte[] array, int d, int e)
    {
        ArgumentChecks.CheckRange(array, d, e, StringTable2.Lookup(-2076847580));

        // bufferPos is the length of the held final block, 0 for an empty message.
        if (!this.outputting)
        {
            this.CompressFinalBlock(this.bufferPos);
        }

        // After SetRoot the budget is -1 and only decreases, so in practice only a negative e is
        // rejected.
        if (e < 0 || (this.outputAvailable >= 0L && e > this.outputAvailable))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077999668));
        }

        int i = e;
        int num = d;

        // Serves what is left of the current output block first. Reading 40 bytes and then 40
        // more: the first call takes bytes 0 to 39 of block 0; the second takes 40 to 63, then 16
        // bytes of block 1.
        if (this.bufferPos < 64)
        {
            int num2 = Math.Min(i, 64 - this.bufferPos);
            Array.Copy(this.buffer, this.bufferPos, array, num, num2);
            this.bufferPos += num2;
            num += num2;
            i -= num2;
        }

        while (i > 0)
        {
            // AdjustChaining resets bufferPos to 0 for each new block, so the += below tracks the
            // position within it.
            this.NextOutputBlock();
            int num3 = Math.Min(i, 64);
            Array.Copy(this.buffer, 0, array, num, num3);
            this.bufferPos += num3;
            num += num3;
            i -= num3;
        }

        this.outputAvailable -= e;
        return e;
    }

    /// <summary>
    /// Leaves key, mode, chaining and stack untouched; the next block starts a chunk from key
    /// because currentBytes is 0.
    /// </summary>
    public void Flush()
    {
        this.ResetBlockCount();
        this.bufferPos = 0;
        this.outputting = false;
        ByteArrayHelper.Fill(this.buffer, 0);
    }

    public void CopyFrom(INodeCloner d)
    {
        // Throws InvalidCastException for any other INodeCloner.
        Blake2sHash other = (Blake2sHash)d;
        this.counter = other.counter;
        this.currentBytes = other.currentBytes;
        this.mode = other.mode;
        this.outputting = other.outputting;
        this.outputAvailable = other.outputAvailable;
        this.outputFlags = other.outputFlags;
        this.outputDataLength = other.outputDataLength;
        // state and indices are rewritten at the start of every compression, so only the fields
        // that persist between calls are copied.
        Array.Copy(other.chaining, 0, this.chaining, 0, this.chaining.Length);
        Array.Copy(other.key, 0, this.key, 0, this.key.Length);
        Array.Copy(other.message, 0, this.message, 0, this.message.Length);
        // Stack entries are cloned so the two hashers never share arrays.
        this.stack.Clear();

        foreach (uint[] src in other.stack)
        {
            this.stack.Add(ByteArrayHelper.Clone(src));
        }

        Array.Copy(other.buffer, 0, this.buffer, 0, this.buffer.Length);
        this.bufferPos = other.bufferPos;
    }

    public INodeCloner Copy()
    {
        return new Blake2sHash(this);
    }

    /// <summary>
    /// Compresses a non-final block. When InitChunkBlock closed the chunk (currentBytes back to 0),
    /// the chunk's chaining value is merged into the stack.
    /// </summary>
    private void CompressBlock(byte[] array, int d)
    {
        this.InitChunkBlock(64, false);
        this.InitMessage(array, d);
        this.Compress();

        if (this.currentBytes == 0)
            this.AdjustStack();
    }

    private void InitMessage(byte[] d, int e)
    {
        EndianBitConverter.ReadUInt32ArrayLittleEndian(d, e, this.message);
    }

    /// <summary>
    /// Merges once per trailing zero bit of counter, popping the left sibling and using the current
    /// chaining value as the right one. With counter 4, chunk 2 merges with chunk 3, that parent
    /// merges with the parent of chunks 0 and 1, bit 2 stops the loop, and the result is pushed as
    /// the only entry. These merges never touch the root, because the last block is always held
    /// back.
    /// </summary>
    private void AdjustStack()
    {
        for (long num = this.counter; num > 0L; num >>= 1)
        {
            if ((num & 1L) == 1L)
                break;

            uint[] array = this.stack[this.stack.Count - 1];
            this.stack.RemoveAt(this.stack.Count - 1);
            Array.Copy(array, 0, this.message, 0, 8);
            Array.Copy(this.chaining, 0, this.message, 8, 8);
            this.InitParentBlock();
            this.Compress();
        }

        this.stack.Add(ByteArrayHelper.CopyOf(this.chaining, 8));
    }

    /// <summary>
    /// d is the count of bytes actually in the final block; when no chunks precede it,
    /// InitChunkBlock has already marked it as root.
    /// </summary>
    private void CompressFinalBlock(int d)
    {
        this.InitChunkBlock(d, true);
        this.InitMessage(this.buffer, 0);
        this.Compress();
        this.ProcessStack();
    }

    /// <summary>
    /// Folds the stack from the top. The merge that empties it gets the root flag before
    /// compressing, so its result is the first output block.
    /// </summary>
    private void ProcessStack()
    {
        while (this.stack.Count > 0)
        {
            uint[] array = this.stack[this.stack.Count - 1];
            this.stack.RemoveAt(this.stack.Count - 1);
            Array.Copy(array, 0, this.message, 0, 8);
            Array.Copy(this.chaining, 0, this.message, 8, 8);
            this.InitParentBlock();

            if (this.stack.Count < 1)
                this.SetRoot();

            this.Compress();
        }
    }

    /// <summary>
    /// Seven rounds with six index permutations between them; AdjustChaining then either stores the
    /// new chaining value or writes output.
    /// </summary>
    private void Compress()
    {
        this.InitIndices();
        for (int num = 0; num < 6; num++)
        {
            this.PerformRound();
            this.PermuteIndices();
        }

        this.PerformRound();
        this.AdjustChaining();
    }

    /// <summary>
    /// Four mixes on the columns of the 4x4 state, then four on its diagonals; the first argument
    /// picks the message word pair indices[2d] and indices[2d+1].
    /// </summary>
    private void PerformRound()
    {
        this.Mix(0, 0, 4, 8, 12);
        this.Mix(1, 1, 5, 9, 13);
        this.Mix(2, 2, 6, 10, 14);
        this.Mix(3, 3, 7, 11, 15);
        this.Mix(4, 0, 5, 10, 15);
        this.Mix(5, 1, 6, 11, 12);
        this.Mix(6, 2, 7, 8, 13);
        this.Mix(7, 3, 4, 9, 14);
    }

    private void AdjustChaining()
    {
        // Output mode: the first 32 bytes are the low half of state XOR its high half, and the
        // last 32 are the high half XOR the input chaining value, giving a full 64-byte block.
        if (this.outputting)
        {
            for (int num = 0; num < 8; num++)
            {
                this.state[num] ^= this.state[num + 8];
                this.state[num + 8] ^= this.chaining[num];
            }

            EndianBitConverter.WriteUInt32ArrayLittleEndian(this.state, this.buffer, 0);
            this.bufferPos = 0;
        }
        else
        {
            // Only the 8-word chaining value is kept between blocks.
            for (int num2 = 0; num2 < 8; num2++)
            {
                this.chaining[num2] = this.state[num2] ^ this.state[num2 + 8];
            }
        }
    }

    /// <summary>
    /// One quarter-round with rotations of 16, 12, 8 and 7 bits; uint additions wrap modulo 2^32.
    /// </summary>
    private void Mix(int d, int e, int x, int y, int a)
    {
        int num = d << 1;
        this.state[e] += this.state[x] + this.message[(int)this.indices[num++]];
        this.state[a] = BitOperations.RotateRight(this.state[a] ^ this.state[e], 16);
        this.state[y] += this.state[a];
        this.state[x] = BitOperations.RotateRight(this.state[x] ^ this.state[y], 12);
        this.state[e] += this.state[x] + this.message[(int)this.indices[num]];
        this.state[a] = BitOperations.RotateRight(this.state[a] ^ this.state[e], 8);
        this.state[y] += this.state[a];
        this.state[x] = BitOperations.RotateRight(this.state[x] ^ this.state[y], 7);
    }

    /// <summary>
    /// Resets the message order to identity before each compression.
    /// </summary>
    private void InitIndices()
    {
        for (byte b = 0; (int)b < this.indices.Length; b += 1)
        {
            this.indices[(int)b] = b;
        }
    }

    /// <summary>
    /// Composes the current order with Sigma, so after r permutations the order is Sigma applied r
    /// times.
    /// </summary>
    private void PermuteIndices()
    {
        for (byte b = 0; (int)b < this.indices.Length; b += 1)
        {
            this.indices[(int)b] = Sigma[(int)this.indices[(int)b]];
        }
    }

    private void InitNullKey()
    {
        Array.Copy(IV, 0, this.key, 0, 8);
    }

    /// <summary>
    /// Decodes the key bytes into the eight key words and switches to keyed mode 16.
    /// </summary>
    private void InitKey(byte[] d)
    {
        EndianBitConverter.ReadUInt32ArrayLittleEndian(d, 0, this.key);
        this.mode = 16;
    }

    /// <summary>
    /// The first eight words of state, at this point output of the context hash, become the key.
    /// </summary>
    private void InitKeyFromContext()
    {
        Array.Copy(this.state, 0, this.key, 0, 8);
        this.mode = 64;
    }

    private void InitChunkBlock(int d, bool e)
    {
        // The chunk's first block (currentBytes 0) starts from key; later blocks continue from
        // chaining.
        Array.Copy((this.currentBytes == 0) ? this.key : this.chaining, 0, this.state, 0, 8);
        Array.Copy(IV, 0, this.state, 8, 4);
        // The 64-bit chunk index is split into low and high words.
        this.state[12] = (uint)this.counter;
        this.state[13] = (uint)(this.counter >> 32);
        this.state[14] = (uint)d;
        // Flags are mode, plus 1 for a chunk's first block, plus 2 for the final block. A 10-byte
        // message in mode 0 gets 1 + 2 = 3 here, and SetRoot adds 8 to make 11.
        this.state[15] = (uint)(this.mode + ((this.currentBytes == 0) ? 1 : 0) + (e ? 2 : 0));
        this.currentBytes += d;

        // A block that fills 1024 bytes gets flag 2 even when it is not final, and counter
        // advances so the next block starts a new chunk.
        if (this.currentBytes >= 1024)
        {
            this.IncrementBlockCount();
            this.state[15] |= (uint)2;
        }

        // A final block with no earlier chunks on the stack is itself the root.
        if (e && this.stack.Count < 1)
        {
            this.SetRoot();
        }
    }

    /// <summary>
    /// Parent compressions always start from key, with counter 0, a 64-byte block and flag 4 added
    /// to mode.
    /// </summary>
    private void InitParentBlock()
    {
        Array.Copy(this.key, 0, this.state, 0, 8);
        Array.Copy(IV, 0, this.state, 8, 4);
        this.state[12] = 0;
        this.state[13] = 0;
        this.state[14] = 64;
        this.state[15] = (uint)(this.mode | 4);
    }

    private void NextOutputBlock()
    {
        // Incremented first, because output block 0 came from the root compression itself, so
        // extra blocks use counters 1, 2 and so on.
        this.counter += 1;
        Array.Copy(this.chaining, 0, this.state, 0, 8);
        Array.Copy(IV, 0, this.state, 8, 4);
        this.state[12] = (uint)this.counter;
        this.state[13] = (uint)(this.counter >> 32);
        this.state[14] = (uint)this.outputDataLength;
        this.state[15] = (uint)this.outputFlags;
        this.Compress();
    }

    private void IncrementBlockCount()
    {
        this.counter += 1;
        this.currentBytes = 0;
    }

    private void ResetBlockCount()
    {
        this.counter = 0L;
        this.currentBytes = 0;
    }

    private void SetRoot()
    {
        // Runs before Compress, so state[0..8] still holds the root's input chaining value. The
        // saved flags and length let NextOutputBlock repeat the same compression with only counter
        // changed.
        this.state[15] |= (uint)8;
        this.outputFlags = (int)this.state[15];
        this.outputDataLength = (int)this.state[14];
        this.counter = 0L;
        this.outputting = true;
        this.outputAvailable = -1L;
        Array.Copy(this.state, 0, this.chaining, 0, 8);
    }
}
