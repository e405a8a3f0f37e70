/// <summary>
/// Keeps a byte-array permutation with two byte counters and draws a keystream from it. MixKey
/// folds key bytes into the permutation by swapping entries. GenerateKeystream steps both counters,
/// swaps entries and writes one output byte per position. Both methods update the same shared
/// state, so each call continues from where the previous one stopped.
/// </summary>
internal sealed class Rc4Cipher : IBufferWriter4
{
    private byte index;
    private byte[] state;
    private byte pointer;

    public void MixKey(byte[] key)
    {
      for (int i = 0; i < key.Length; i++)
      {
        // Each key byte advances pointer by the current index entry plus the key byte, then the
        // two entries are swapped. Masking with 255 keeps every index inside 0 to 255.
        this.pointer = this.state[this.pointer + this.state[this.index & 255] + key[i] & 255];
        byte b = this.state[this.index & 255];
        this.state[this.index & 255] = this.state[this.pointer & 255];
        this.state[this.pointer & 255] = b;
        this.index++;
      }
    }

    /// <summary>
    /// Only the low 32 bits are used, most significant byte first: 0x01020304 becomes [1,2,3,4].
    /// </summary>
    public void MixKeyInt(long value)
    {
      byte[] array = new byte[4];
      array[3] = (byte)value;
      array[2] = (byte)((value & 65280L) >> 8);
      array[1] = (byte)((value & 16711680L) >> 16);
      array[0] = (byte)((value & 4278190080L) >> 24);
      this.MixKey(array);
    }

    public void FillKeystream(byte[] buffer)
    {
      this.GenerateKeystream(buffer, 0, buffer.Length);
    }

    public void GenerateKeystream(byte[] buffer, int offset, int count)
    {
      // The lock on the state array keeps concurrent keystream calls from interleaving their
      // counter and swap updates.
      lock (this.state)
      {
        int end = offset + count;
        // A count of 0 writes nothing. The byte counter index wraps from 255 to 0 on increment.
        for (int i = offset; i != end; i++)
        {
          this.pointer = this.state[this.pointer + this.state[this.index & 255] & 255];
          buffer[i] = this.state[this.state[this.state[this.pointer & 255] & 255] + 1 & 255];
          byte b = this.state[this.index & 255];
          this.state[this.index & 255] = this.state[this.pointer & 255];
          this.state[this.pointer & 255] = b;
          this.index++;
        }
      }
    }
}
