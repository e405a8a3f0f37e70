/// <summary>
/// Reads single bits from a byte array, walking each byte from bit 7 down, or from bit 0 up when
/// lsbFirst is set. position indexes the next byte to load, currentByte holds the byte being read
/// and bitIndex the bit last returned, so a new byte is fetched only when bitIndex steps outside
/// 0..7. ReadBits joins bits with the first one read as most significant, and SetPosition restarts
/// reading at the start of a whole byte.
/// </summary>
internal sealed class BitReader2
    {
        private byte[] data;
        private int position;
        private bool lsbFirst;
        private int currentByte;
        private int bitIndex;

        public BitReader2(byte[] data, bool lsbFirst)
        {
            this.data = data;
            this.lsbFirst = lsbFirst;
            // The start sits at the edge so the first ReadBit steps out of range and loads
            // data[0]: 7 becomes 8 in LSB order, and 0 becomes -1 in MSB order.
            bitIndex = (lsbFirst ? 7 : 0);
        }

        public int GetPosition()
        {
            return position;
        }

        public void SetPosition(int value)
        {
            if (value < 0)
            {
                throw new System.ArgumentException(StringDecoder.DecodeString(312651227));
            }
            if (value > data.Length)
            {
                throw new System.ArgumentException(StringDecoder.DecodeString(312651076));
            }
            position = value;
            bitIndex = (lsbFirst ? 7 : 0);
        }

        public bool ReadBit()
        {
            if (lsbFirst)
            {
                return ReadBitLsbFirst();
            }
            return ReadBitMsbFirst();
        }

        public int ReadBits(int count)
        {
            int num = 0;
            // Each new bit shifts the earlier ones left: reading 1, 0, 1 with count 3 gives binary
            // 101, which is 5; a count of 0 or less returns 0.
            for (int i = count - 1; i >= 0; i--)
            {
                num <<= 1;
                if (ReadBit())
                {
                    num |= 1;
                }
            }
            return num;
        }

        private bool ReadBitMsbFirst()
        {
            this.bitIndex--;
            if (this.bitIndex < 0)
            {
                // Reading past the last byte fails at this array access.
                this.currentByte = this.data[this.position];
                this.position++;
                this.bitIndex = 7;
            }
            byte b = (byte)(1 << this.bitIndex);
            return (this.currentByte & (int)b) == (int)b;
        }

        private bool ReadBitLsbFirst()
        {
            this.bitIndex++;
            if (this.bitIndex > 7)
            {
                this.currentByte = this.data[this.position];
                this.position++;
                this.bitIndex = 0;
            }
            byte b = (byte)(1 << this.bitIndex);
            return (this.currentByte & (int)b) == (int)b;
        }
    }
