/*
 * Converts the eight InterleaveMode members to and from text codes from StringDecoder. Encode
 * picks the code for each member, while TryParse lowercases the input and tests the same codes in
 * the same order, returning on the first match. Sample uses the same code id as BinaryFlag.Off in
 * the BinaryFlag converter.
 */
using System;

namespace SelneNo
{
    internal sealed class InterleaveModeConverter : ValueConverter<InterleaveMode>
    {
        public override string Encode(InterleaveMode value)
        {
            // A value outside the eight named members, such as a cast integer, falls through to
            // the ArgumentException.
            switch (value)
            {
                case InterleaveMode.Component:
                    return StringDecoder.DecodeString(312698024);

                case InterleaveMode.Block:
                    return StringDecoder.DecodeString(312700022);

                case InterleaveMode.Plane:
                    return StringDecoder.DecodeString(312699916);

                case InterleaveMode.Line:
                    return StringDecoder.DecodeString(312699928);

                case InterleaveMode.None:
                    return StringDecoder.DecodeString(312695084);

                case InterleaveMode.Sample:
                    return StringDecoder.DecodeString(312695756);

                case InterleaveMode.Custom:
                    return StringDecoder.DecodeString(312699949);

                case InterleaveMode.Tile:
                    return StringDecoder.DecodeString(312699966);
            }

            throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }

        public override bool TryParse(string value, out InterleaveMode parsed)
        {
            // A null value throws here; every comparison that follows uses the lowercased copy.
            string str = value.ToLower();
            if (str == StringDecoder.DecodeString(312698024))
            {
                parsed = InterleaveMode.Component;
                return true;
            }

            if (str == StringDecoder.DecodeString(312700022))
            {
                parsed = InterleaveMode.Block;
                return true;
            }

            if (str == StringDecoder.DecodeString(312699916))
            {
                parsed = InterleaveMode.Plane;
                return true;
            }

            if (str == StringDecoder.DecodeString(312699928))
            {
                parsed = InterleaveMode.Line;
                return true;
            }

            if (str == StringDecoder.DecodeString(312695084))
            {
                parsed = InterleaveMode.None;
                return true;
            }

            if (str == StringDecoder.DecodeString(312695756))
            {
                parsed = InterleaveMode.Sample;
                return true;
            }

            if (str == StringDecoder.DecodeString(312699949))
            {
                parsed = InterleaveMode.Custom;
                return true;
            }

            if (str == StringDecoder.DecodeString(312699966))
            {
                parsed = InterleaveMode.Tile;
                return true;
            }

            // Text that matches none of the eight codes throws rather than returning false.
            throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }
}
