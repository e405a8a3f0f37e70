/*
 * Extractor that keeps lookups for the ASCII digits 0 to 9, the signs '+' and '-', and '.' as
 * decimal separator, all filled in the constructor. Its override accepts only ConcreteToken keys,
 * passing this extractor to the token's flhf and returning that result with its value; any other
 * key gives null and false. CreateNumberValue wraps a long, bytes and a double into a ScaledBlock.
 */
using System;
using System.Collections.Generic;

    internal sealed class NumberTokenizer : ExtractorBase
    {
        private readonly List<byte> digits = new List<byte>();
        
        private readonly Dictionary<byte, bool> signs = new Dictionary<byte, bool>();
        
        private readonly Dictionary<byte, bool> decimalSeparators = new Dictionary<byte, bool>();
        
        public NumberTokenizer()
        {
            decimalSeparators.Add(Convert.ToByte('.'), true);
            signs.Add(Convert.ToByte('+'), true);
            signs.Add(Convert.ToByte('-'), true);
            digits.Add(Convert.ToByte('0'));
            digits.Add(Convert.ToByte('1'));
            digits.Add(Convert.ToByte('2'));
            digits.Add(Convert.ToByte('3'));
            digits.Add(Convert.ToByte('4'));
            digits.Add(Convert.ToByte('5'));
            digits.Add(Convert.ToByte('6'));
            digits.Add(Convert.ToByte('7'));
            digits.Add(Convert.ToByte('8'));
            digits.Add(Convert.ToByte('9'));
        }

        public override bool __n30739c64ffaf20fea1bebacd(IHasFlag key, out DataChunk3 value)
        {
            ConcreteToken encodeHandler = key as ConcreteToken;
            if (encodeHandler == null)
            {
                value = null;
                return false;
            }

            if (encodeHandler.flhf(this, out value))
                return true;

            return false;
        }
        
        internal DataChunk3 CreateNumberValue(long a, byte[] b, double c)
        {
            return new ScaledBlock(a, b, c);
        }

        /// <summary>
        /// Copies a key collection into a new array in collection order; a null collection gives an
        /// empty array.
        /// </summary>
        private TKey[] GetKeys<TKey, TValue>(Dictionary<TKey, TValue>.KeyCollection keys)
        {
            if (keys == null)
                return new TKey[] { };
            
            var keyIndex = new TKey[keys.Count];
            keys.CopyTo(keyIndex, 0);
            return keyIndex;
        }
    }
