/*
 * Converts BinaryOption2 values to and from text: Encode returns the decoded code for Disabled or
 * Enabled, and TryParse lowercases its input and compares it with those same codes, Disabled
 * first.
 */
using System;

namespace SelneNo
{
    internal sealed class BinaryOptionConverter2 : ValueConverter<BinaryOption2>
    {
        public override string Encode(BinaryOption2 value)
        {
            switch (value)
            {
                case BinaryOption2.Disabled:
                    return StringDecoder.DecodeString(312695968);
                case BinaryOption2.Enabled:
                    return StringDecoder.DecodeString(312695990);
            }

            // Only a value other than the two named members, such as a cast integer, gets here.
            throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }

        public override bool TryParse(string value, out BinaryOption2 parsed)
        {
            string str = value.ToLower();
            if (str == StringDecoder.DecodeString(312695968))
            {
                parsed = BinaryOption2.Disabled;
                return true;
            }

            if (str == StringDecoder.DecodeString(312695990))
            {
                parsed = BinaryOption2.Enabled;
                return true;
            }

            // Unmatched text throws instead of returning false, and a null input already fails at
            // ToLower.
            throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }
}
