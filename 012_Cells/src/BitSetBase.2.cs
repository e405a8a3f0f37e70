/*
 * Two nested BitSetBase variants pack booleans into ints, starting from the low bit. IntBitSet
 * spreads them over an int array of 32-bit words, and SmallBitSet holds at most 32 bits in one
 * int.
 */
using System;
using System.Reflection;
using System.Text;

internal abstract partial class BitSetBase {
    [DefaultMember("Item")]
    private sealed class IntBitSet : BitSetBase {

        public IntBitSet(int length) {
            this.axpt = length;
            // Addition binds before the shift, so the word count rounds up; length 33 gives 2
            // words.
            this.axps = new int[length + 31 >> 5];
        }

		internal IntBitSet(int[] array, int length) {
			this.axpt = length;
			// Keeps the caller's array reference as the storage.
			this.axps = array;
		}

		public IntBitSet(bool[] values, int start, int length)
			: this(length) {
			// Full words are filled first, then the remaining length % 32 bits; length 40 fills
			// word 0 and puts 8 bits in word 1.
			for (int i = 0; i < axpt / 32; i++) {
				int bit = 1;
				int currentElement = 0;
				for (int bitCount = 0; bitCount < 32; bitCount++) {
					if (values[start++]) {
						currentElement |= bit;
					}
					bit <<= 1;
				}
				axps[i] = currentElement;
			}
			if (axpt % 32 != 0) {
				int bit = 1;
				int lastElement = 0;
				for (int bitCount = 0; bitCount < axpt % 32; bitCount++) {
					if (values[start++]) {
						lastElement |= bit;
					}
					bit <<= 1;
				}
				axps[axpt / 32] = lastElement;
			}
		}

		public override String ToString() {
			StringBuilder s = new StringBuilder(32);
			s.Append(axpt);
			s.Append(StringResources.ausg(1894888219));
			for (int i = 0; i < axpt + 31 >> 5; i++) {
				s.Append(BitSetFormatter.abme(axps[i]));
				s.Append(',');
			}
			s[s.Length - 1] = '}';
			return s.ToString();
		}

	}

    [DefaultMember("Item")]
    private sealed class SmallBitSet : BitSetBase {

        public SmallBitSet(int length) {
            this.axpv = length;
        }

        public SmallBitSet(bool[] values, int start, int length) {
            // The recorded length is capped at 32, the capacity of one int.
            axpv = Math.Min(length, 32);
            int bit = 1;
            length += start;
            for (; start < length; start++) {
                if (values[start]) {
                    axpu |= bit;
                }
                bit <<= 1;
            }
        }

		public override String ToString() {
			return this.axpv + StringResources.ausg(1894841078) +
				BitSetFormatter.abme(this.axpu);
		}

	}

}
