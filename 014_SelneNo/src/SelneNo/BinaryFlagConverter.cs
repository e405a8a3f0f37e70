/*
 * Converts BinaryFlag values to and from text: Encode returns the decoded code for Off or On, and
 * TryParse lowercases its input and compares it with those same two codes.
 */
using System;

namespace SelneNo
{
    internal sealed class BinaryFlagConverter : ValueConverter<BinaryFlag>
    {
        public override string Encode(BinaryFlag value)
        {
            switch (value)
            {
                case BinaryFlag.Off:
                    return StringDecoder.DecodeString(312695756);

                case BinaryFlag.On:
                    return StringDecoder.DecodeString(312695747);
            }

            // Reached only by values outside Off and On, such as an integer cast to BinaryFlag.
            throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }

        public override bool TryParse(string value, out BinaryFlag parsed)
        {
            string str = value.ToLower();
            if (str == StringDecoder.DecodeString(312695756))
            {
                parsed = BinaryFlag.Off;
                return true;
            }

            if (str == StringDecoder.DecodeString(312695747))
            {
                parsed = BinaryFlag.On;
                return true;
            }

            // Text matching neither code throws ArgumentException, so TryParse never returns
            // false.
            throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }
}
