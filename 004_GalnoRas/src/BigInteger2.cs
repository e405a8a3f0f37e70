using System;
using System.Runtime.CompilerServices;

internal sealed partial class BigInteger2
{
    /// <summary>
    /// Sign of BigInteger
    /// </summary>
    internal enum Sign
    {
        /// <summary>
        /// Negitive = -1;
        /// </summary>
        Negative = -1,

        /// <summary>
        /// Positive = 1;
        /// </summary>
        Positive = 1,

        /// <summary>
        /// Zero = 0;
        /// </summary>
        Zero = 0
    }

    internal static readonly uint[] lowBitMasks;

    private uint[] data = null;
    /// <summary>
    /// data may be longer than the value; only the first dataLength words, least significant first,
    /// are read.
    /// </summary>
    private uint dataLength = 1;		// number of uints in value

    #region Constructor (s)

    /// <summary>
    /// Creates instance of BigInteger that is set to 0 and 20 uints long.
    /// </summary>
    internal BigInteger2()
    {
        // Holds zero in 20 words, and dataLength counts all 20 of them.
        data = new uint[20];
        dataLength = 20;
    }

    /// <summary>
    /// Creates instance of BigInteger that is set to 0 and len uints long.
    /// </summary>
    internal BigInteger2(BigInteger2.Sign sign, uint len)
    {
        // Allocates len zeroed words and counts all of them as used. Callers fill data before the
        // value is read.
        data = new uint[len];
        dataLength = len;
    }

    /// <summary>
    /// Creates instance of BigInteger that is set to inBigInt
    /// </summary>
    internal BigInteger2(BigInteger2 value)
    {
        data = (uint[])value.data.Clone();
        dataLength = value.dataLength;
    }

    /// <summary>
    /// Creates instance of BigInteger with the value of another, len uints long
    /// </summary>
    internal BigInteger2(BigInteger2 value, uint len)
    {
        // The value is copied into a buffer of len words, so len must be at least value.dataLength
        // or indexing throws. Words above the copied ones stay zero.
        data = new uint[len];
        for (uint i = 0; i < value.dataLength; ++i)
            data[i] = value.data[i];
        dataLength = value.dataLength;
    }


    /// <summary>
    /// Creates a BigInteger from big-endian bytes.
    /// </summary>
    internal BigInteger2(byte[] inData)
    {
        // Packs big-endian bytes into little-endian words, word 0 least significant. For 6 bytes,
        // 6 >> 2 = 1 full word plus 2 leftover bytes gives 2 words: bytes 2..5 form word 0, and
        // bytes 0..1 form word 1.
        dataLength = (uint)inData.Length >> 2;

        int leftOver = inData.Length & 0x3;
        if (leftOver != 0) ++dataLength;

        data = new uint[dataLength];

        // Walks backward from the last byte so the least significant group lands in word 0. It
        // stops before a partial group, which the switch below places in the top word.
        for (int b = inData.Length - 1, i = 0; b >= 3; b -= 4, ++i) {
            data[i] = (uint)(inData[b - 3] << 24 | inData[b - 2] << 16 | inData[b - 1] << 8 | inData[b]);
        }

        switch (leftOver) {
            case 1: data[dataLength - 1] = inData[0]; break;
            case 2: data[dataLength - 1] = (uint)(inData[0] << 8 | inData[1]); break;
            case 3: data[dataLength - 1] = (uint)(inData[0] << 16 | inData[1] << 8 | inData[2]); break;
            default: break; // Do nothing
        }

        SimplifyData();
    }


    /// <summary>
    /// Creates a new BigInteger from the given array of uints.
    /// </summary>
    internal BigInteger2(uint[] inData)
    {
        dataLength = (uint)inData.Length;
        data = new uint[dataLength];

        // The input array is most-significant word first and is reversed into storage. For
        // example, {1, 2} stores data[0] = 2 and data[1] = 1.
        for (long in_index = dataLength - 1, us_index = 0; in_index >= 0; in_index--, us_index++) {
            data[us_index] = inData[in_index];
        }

        SimplifyData();
    }

    /// <summary>
    /// Constructor (Default value = uint)
    /// </summary>
    internal BigInteger2(uint value)
    {
        // dataLength keeps its field initializer of 1, matching the single word.
        data = new[] { value };
    }

    /// <summary>
    /// Constructor (Default value = uint)
    /// </summary>
    internal BigInteger2(ulong value)
    {
        // The low 32 bits go in word 0 and the high 32 bits in word 1.
        data = new[] { (uint)value, (uint)(value >> 32) };
        dataLength = 2;
        SimplifyData();
    }

    #endregion

    #region Cast Type to BigInteger

    public static implicit operator BigInteger2(uint value)
    {
        return new BigInteger2(value);
    }

    /// <summary>
    /// Negative ints are rejected because this type holds only non-negative values.
    /// </summary>
    public static implicit operator BigInteger2(int value) {
        if (value < 0)
            throw new ArgumentOutOfRangeException("value");
        int number = value;
        return new BigInteger2((uint)number);
    }

    public static implicit operator BigInteger2(ulong value)
    {
        return new BigInteger2(value);
    }

    #endregion

    #region Operator Overloading

    #region Addition

    /// <summary>
    /// Adds one BigInteger to another.
    /// </summary>
    /// <param name="value">The value to add to.</param>
    /// <param name="bigInt">The value to be added.</param>
    /// <returns>The result of adding two BigIntegers.</returns>
    public static BigInteger2 operator +(BigInteger2 value, BigInteger2 bigInt)
    {
        // The shortcuts return copies, so the result never shares a data array with an operand.
        if (value == 0u) return new BigInteger2(bigInt);
        if (bigInt == 0u) return new BigInteger2(value);

        return Operations.Add(value, bigInt);
    }

    #endregion

    #region Subtraction

    /// <summary>
    /// Substracts one BigInteger from another.
    /// </summary>
    /// <param name="minuend">The value to subtract from.</param>
    /// <param name="subtrahend">The value to be subtracted.</param>
    /// <returns>The result of subtracting on BigInteger from another.</returns>
    public static BigInteger2 operator -(BigInteger2 minuend, BigInteger2 subtrahend)
    {
        if (subtrahend == 0u) return new BigInteger2(minuend);
        // A zero minuend with a nonzero subtrahend would give a negative result.
        if (minuend == 0u) throw new ArithmeticException("Operation would return a negative value");

        switch (Operations.Compare(minuend, subtrahend)) {
            case Sign.Zero: return new BigInteger2(0);
            case Sign.Positive: return Operations.Subtract(minuend, subtrahend);
            case Sign.Negative: throw new ArithmeticException("Operation would return a negative value");
            default: throw new InvalidOperationException();
        }
    }
    #endregion

    #region Remainder

    /// <summary>
    /// Divides a BigInteger into another and returns remainder.
    /// </summary>
    /// <param name="dividend">The number to be divided.</param>
    /// <param name="divisor">The number to divide into.</param>
    /// <returns>The result of the division.</returns>
    public static int operator %(BigInteger2 dividend, int divisor)
    {
        // With a negative divisor, the remainder is taken by its magnitude and negated. For
        // example, 7 % -3 gives -1.
        return (divisor > 0) ? (int)Operations.Remainder(dividend, (uint)divisor) :
            -(int)Operations.Remainder(dividend, (uint)(-divisor));
    }

    /// <summary>
    /// Divides a BigInteger into another and returns remainder.
    /// </summary>
    /// <param name="dividend">The number to be divided.</param>
    /// <param name="divisor">The number to divide into.</param>
    /// <returns>The result of the division.</returns>
    public static uint operator %(BigInteger2 dividend, uint divisor)
    {
        return Operations.Remainder(dividend, divisor);
    }

    /// <summary>
    /// Divides a BigInteger into another and returns remainder.
    /// </summary>
    /// <param name="dividend">The number to be divided.</param>
    /// <param name="divisor">The number to divide into.</param>
    /// <returns>The result of the division.</returns>
    public static BigInteger2 operator %(BigInteger2 dividend, BigInteger2 divisor)
    {
        // DivideWithRemainder returns the quotient at index 0 and the remainder at index 1; the /
        // operator reads index 0.
        return Operations.DivideWithRemainder(dividend, divisor)[1];
    }

    #endregion

    #region Division

    /// <summary>
    /// Divides a BigInteger by another.
    /// </summary>
    /// <param name="dividend">The number to be divided.</param>
    /// <param name="divisor">The number to divide by.</param>
    /// <returns>The floor of that division.</returns>
    public static BigInteger2 operator /(BigInteger2 dividend, int divisor)
    {
        // A zero divisor also takes the throwing branch, since only divisor > 0 is divided.
        return (divisor > 0) ? (BigInteger2)Operations.Divide(dividend, (uint)divisor) :
            throw new ArithmeticException("Operation would return a negative value");
    }

    /// <summary>
    /// Divides a BigInteger by another.
    /// </summary>
    /// <param name="dividend">The number to be divided.</param>
    /// <param name="divisor">The number to divide by.</param>
    /// <returns>The floor of that division.</returns>
    public static BigInteger2 operator /(BigInteger2 dividend, BigInteger2 divisor)
    {
        return Operations.DivideWithRemainder(dividend, divisor)[0];
    }

    #endregion

    #region Multiply

    /// <summary>
    /// Multiply on BigInteger by another.
    /// </summary>
    /// <param name="value">A BigInteger to multiply.</param>
    /// <param name="bigInt">A BigInteger to multiply.</param>
    /// <returns>A BigInteger of the product of the two passed as arguments.</returns>
    public static BigInteger2 operator *(BigInteger2 value, BigInteger2 bigInt)
    {
        if (value == 0u || bigInt == 0u) return 0;

        // These guard against dataLength claiming more words than data holds before Multiply
        // indexes them.
        if (value.data.Length < value.dataLength) throw new IndexOutOfRangeException("bi1 out of range");
        if (bigInt.data.Length < bigInt.dataLength) throw new IndexOutOfRangeException("bi2 out of range");

        // A product of m-word and n-word values fits in m + n words. For example, (2^32 - 1)^2 <
        // 2^64 fits in 2 words.
        var result = new BigInteger2(Sign.Positive, value.dataLength + bigInt.dataLength);

        Operations.Multiply(value.data, 0, value.dataLength, bigInt.data, 0, bigInt.dataLength, result.data, 0);
        result.SimplifyData();

        return result;
    }

    /// <summary>
    /// Multiply on BigInteger by another.
    /// </summary>
    /// <param name="value">A BigInteger to multiply.</param>
    /// <param name="factor">A BigInteger to multiply.</param>
    /// <returns>A BigInteger of the product of the two passed as arguments.</returns>
    public static BigInteger2 operator *(BigInteger2 value, int factor)
    {
        // 0 and 1 are answered without multiplying; negative factors throw because the result
        // would be negative.
        if (factor >= 0) {
            switch (factor) {
                case 0: return 0;
                case 1: return new BigInteger2(value);
                default: return Operations.Multiply(value, (uint)factor);
            }
        }

        throw new ArithmeticException("Operation would return a negative value");
    }


    #endregion

    #region ShiftLeft

    /// <summary>
    /// Shift a BigInteger left by n bits.
    /// </summary>
    /// <param name="value">The value to shift left.</param>
    /// <param name="shift">The amout to shift it by.</param>
    /// <returns></returns>
    public static BigInteger2 operator <<(BigInteger2 value, int shift)
    {
        return Operations.ShiftLeft(value, shift);
    }

    #endregion

    #region ShiftRight

    public static BigInteger2 operator >>(BigInteger2 value, int shift)
    {
        return Operations.ShiftRight(value, shift);
    }

    #endregion

    #region Compare

    /// <summary>
    /// Compares one BigInteger to a number (uint). The BigInteger must be on the left side of the sign.
    /// </summary>
    /// <param name="number">The number to compare to.</param>
    /// <returns></returns>
    public static bool operator ==(BigInteger2 value, uint number)
    {
        // Equality holds only when the value occupies exactly one word.
        if (value.dataLength > 1) value.SimplifyData();

        return value.dataLength == 1 && value.data[0] == number;
    }

    /// <summary>
    /// Compares one BigInteger to a number (uint). The BigInteger must be on the left side of the sign.
    /// </summary>
    /// <param name="number">The number to compare to.</param>
    /// <returns></returns>
    public static bool operator !=(BigInteger2 value, uint number)
    {
        if (value.dataLength > 1) value.SimplifyData();

        return value.dataLength != 1 || value.data[0] != number;
    }

    //Operator Overload =, !=
    public static bool operator ==(BigInteger2 value, BigInteger2 bigInt)
    {
        // The reference check comes first, so two nulls compare equal without calling Compare.
        if ((object)value == (object)bigInt) return true;

        // A single null operand gives false instead of reaching Compare.
        if (null == (object)value || null == (object)bigInt) return false;

        return Operations.Compare(value, bigInt) == Sign.Zero;
    }

    public static bool operator !=(BigInteger2 value, BigInteger2 bigInt)
    {
        if ((object)value == (object)bigInt) return false;

        if (null == (object)value || null == (object)bigInt) return true;

        // This is the exact negation of the == operator above.
        return ((false == (BigInteger2.Sign.Zero == Operations.Compare(value, bigInt))));
    }

    /// <summary>
    /// Greater than &gt;
    /// </summary>
    /// <param name="value">BigInteger object to compare</param>
    /// <param name="bigInt">BigInteger object to compare</param>
    /// <returns>True if BigInteger value is greater than BigInteger bigInt.
    /// False if otherwise.</returns>
    public static bool operator >(BigInteger2 value, BigInteger2 bigInt)
    {
        return (Operations.Compare(value, bigInt) > 0);
    }

    /// <summary>
    /// Less than &lt;
    /// </summary>
    /// <param name="value">BigInteger object to compare</param>
    /// <param name="bigInt">BigInteger object to compare</param>
    /// <returns>True if BigInteger value is less than BigInteger bigInt.
    /// False if otherwise.</returns>
    public static bool operator <(BigInteger2 value, BigInteger2 bigInt)
    {
        return (Operations.Compare(value, bigInt) < 0);
    }

    /// <summary>
    /// Greater than or equal to &gt;=
    /// </summary>
    /// <param name="value">BigInteger object to compare</param>
    /// <param name="bigInt">BigInteger object to compare</param>
    /// <returns>True if BigInteger value is greater than or equal to BigInteger bigInt.
    /// False if otherwise.</returns>
    public static bool operator >=(BigInteger2 value, BigInteger2 bigInt)
    {
        return (Operations.Compare(value, bigInt) >= 0);
    }

    /// <summary>
    /// Less than or equal to &lt;=
    /// </summary>
    /// <param name="value">BigInteger object to compare</param>
    /// <param name="bigInt">BigInteger object to compare</param>
    /// <returns>True if BigInteger value is less than or equal to BigInteger bigInt.
    /// False if otherwise.</returns>
    public static bool operator <=(BigInteger2 value, BigInteger2 bigInt)
    {
        return (Operations.Compare(value, bigInt) <= 0);
    }
    #endregion

    #endregion Operator Overloading

    #region HelperClass Funcs
    /// <summary>
    /// Constructed with a modulus as argument. This modulus
    /// is used for all subsequent calculations.
    /// </summary>
    internal sealed class BarrettReducer
    {
        private BigInteger2 modulus;

        /// <summary>
        /// Barret reduction factor
        /// </summary>
        private BigInteger2 constant;

        /// <summary>
        /// Creates an environment for modular calculations.
        /// </summary>
        /// <param name="modulus">A BigInteger with the modulus value.</param>
        internal BarrettReducer(BigInteger2 modulus) {
            this.modulus = modulus;
            // k is twice the modulus word count. Setting word k of a (k + 1)-word value gives
            // 2^(32k). For a 1-word modulus m, the constant is 2^64 / m.
            var k = this.modulus.dataLength << 1;

            constant = new BigInteger2(Sign.Positive, k + 1);
            constant.data[k] = 1;

            constant /= this.modulus;
        }
    }
    #endregion

    #region OVERRIDE FUNCS

    /// <summary>
    /// Compares a BigInteger to an object.
    /// </summary>
    /// <param name="obj">The object to compare with.</param>
    /// <returns>Whether this instance of BigInteger is equal to the specified object.</returns>
    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        // Boxed ints are compared as uint, and a negative int is never equal. Any other non-null
        // type that is not a BigInteger2 is never equal.
        if (obj is int) return (int)obj >= 0 && (this == (uint)obj);
        return obj is BigInteger2 && (BigInteger2.Operations.Compare(this, (BigInteger2)obj) == 0);
    }

    /// <summary>
    /// Gets the hash code for the current instance.
    /// </summary>
    /// <returns>The hash code for the current instance.</returns>
    public override int GetHashCode()
    {
        // XOR of the used words. Zero high words add nothing, so equal values hash alike.
        uint val = 0;
        for (uint i = 0; i < dataLength; i++)
            val ^= data[i];

        return (int)val;
    }

    /// <summary>
    ///  Returns the decimal string representation of the current instance.
    /// </summary>
    /// <returns>The value written in base 10.</returns>
    public override string ToString()
    {
        return ToString(10u);
    }
    #endregion
}
