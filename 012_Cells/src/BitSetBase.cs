internal abstract partial class BitSetBase : ObjectBase
{
    [System.Reflection.DefaultMember("Item")]
    private sealed partial class MultiWordBitSet : BitSetBase
    {
        public MultiWordBitSet(int bitCount)
        {
            this.length = bitCount;
            // Rounds up to whole 32-bit words, since + binds before >>: 40 bits give (40+31)>>5 =
            // 2 words.
            this.words = new int[bitCount + 31 >> 5];
        }

        internal MultiWordBitSet(int[] values, int bitCount)
        {
            this.length = bitCount;
            // Keeps the caller's array itself, so later changes to it show in this set.
            this.words = values;
        }

        public MultiWordBitSet(bool[] values, int start, int count) : this(count)
        {
            // Packs each full group of 32 values into one word, lowest bit first, reading
            // values[start] onward; 40 values fill words[0] from the first 32.
            for (int i = 0; i < this.length >> 5; i++)
            {
                int num = 1;
                int num2 = 0;
                for (int j = 0; j < 32; j++)
                {
                    if (values[start++])
                    {
                        num2 |= num;
                    }
                    num <<= 1;
                }
                this.words[i] = num2;
            }
            // The leftover bits go into the last word; for 40 values, 40 % 32 = 8 values fill the
            // low 8 bits of words[1].
            if (this.length % 32 != 0)
            {
                int num3 = 1;
                int num4 = 0;
                for (int k = 0; k < this.length % 32; k++)
                {
                    if (values[start++])
                    {
                        num4 |= num3;
                    }
                    num3 <<= 1;
                }
                this.words[this.length >> 5] = num4;
            }
        }

        public override string ToString()
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(32);
            stringBuilder.Append(this.length);
            stringBuilder.Append(StringTable.bbie(-1017939982));
            // Each word is followed by a comma, and the last character is then overwritten with
            // '}' to close the list.
            for (int i = 0; i < this.length + 31 >> 5; i++)
            {
                stringBuilder.Append(NumberText.bpty(this.words[i]));
                stringBuilder.Append(',');
            }
            stringBuilder[stringBuilder.Length - 1] = '}';
            return stringBuilder.ToString();
        }
    }

    [System.Reflection.DefaultMember("Item")]
    private sealed partial class SingleWordBitSet : BitSetBase
    {
        public SingleWordBitSet(int bitCount)
        {
            this.length = bitCount;
        }

        public SingleWordBitSet(bool[] values, int start, int count)
        {
            // The length is capped at 32, while the loop below still reads every one of the count
            // values.
            this.length = System.Math.Min(count, 32);
            int num = 1;
            // Turns count into the end index, so bit i is set when values[start + i] is true.
            count += start;
            while (start < count)
            {
                if (values[start])
                {
                    this.bits |= num;
                }
                num <<= 1;
                start++;
            }
        }
    }
}
