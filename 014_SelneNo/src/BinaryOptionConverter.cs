/*
 * Maps BinaryOption values to and from the text "off" and "on": Encode writes lower-case text, and
 * TryParse lower-cases its input before matching, so "ON" and "On" both parse to BinaryOption.On;
 * any other value or text throws an ArgumentException.
 */
using System;

sealed class BinaryOptionConverter : ValueConverter<BinaryOption>
{
    public override string Encode(BinaryOption value)
    {
        switch (value)
        {
            case BinaryOption.Off:
                return "off";
            case BinaryOption.On:
                return "on";
            default:
                throw new ArgumentException("Not supported compression");
        }
    }

    public override bool TryParse(string value, out BinaryOption result)
    {
        switch (value.ToLower())
        {
            case "off":
                result = BinaryOption.Off;
                return true;
            case "on":
                result = BinaryOption.On;
                return true;
            default:
                throw new ArgumentException("Not supported compression");
        }
    }
}
