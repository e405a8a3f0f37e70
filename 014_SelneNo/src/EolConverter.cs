/*
 * Converts Flag values to and from the lowercase names "forward" and "backward". Encode raises an
 * ArgumentException for any other flag.
 */
using System;

internal sealed class EolConverter : ValueConverter<Flag>
{
    public override string Encode(Flag value)
    {
        if (value == Flag.Forward)
        {
            return "forward";
        }

        if (value == Flag.Backward)
        {
            return "backward";
        }

        throw new ArgumentException("The value does not exist.");
    }

    public override bool TryParse(string value, out Flag result)
    {
        // Lowercasing makes the match case-insensitive, so both "Forward" and "BACKWARD" parse.
        switch (value.ToLower())
        {
            case "forward":
                result = Flag.Forward;
                return true;
            case "backward":
                result = Flag.Backward;
                return true;
            default:
                throw new ArgumentException("The value cannot be null.");
        }
    }
}
