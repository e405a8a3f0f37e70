/*
 * Converts MarkerStyle values to lowercase, hyphenated names and back. Encode and TryParse cover
 * the same ten pairs, so each name encodes and parses back to the same value. Unmatched input
 * makes both methods throw, not return a default.
 */
using System;

internal sealed class CodeNameConverter : ValueConverter<MarkerStyle>
{
    public override string Encode(MarkerStyle value)
    {
        switch (value)
        {
            // Fill is written as "none", and TryParse reads "none" back as Fill.
            case MarkerStyle.Fill:
                return "none";
            case MarkerStyle.Circle:
                return "circle";
            case MarkerStyle.Square:
                return "square";
            case MarkerStyle.Diamond:
                return "diamond";
            case MarkerStyle.Triangle:
                return "triangle";
            case MarkerStyle.Asterisk:
                return "asterisk";
            case MarkerStyle.HalfFilledSquare:
                return "half-filled-square";
            case MarkerStyle.HalfFilledCircle:
                return "half-filled-circle";
            case MarkerStyle.Cross:
                return "cross";
            case MarkerStyle.NullMarker:
                return "null-marker";
        }
        // Any MarkerStyle value not listed above, such as an undefined numeric cast, ends here.
        throw new ArgumentException($"{value} has not supported value.");
    }

    public override bool TryParse(string value, out MarkerStyle result)
    {
        // Names are matched after ToLower, so "Circle" and "CIRCLE" both parse, while a null value
        // fails on that call.
        switch (value.ToLower())
        {
            case "none":
                result = MarkerStyle.Fill;
                return true;
            case "circle":
                result = MarkerStyle.Circle;
                return true;
            case "square":
                result = MarkerStyle.Square;
                return true;
            case "diamond":
                result = MarkerStyle.Diamond;
                return true;
            case "triangle":
                result = MarkerStyle.Triangle;
                return true;
            case "asterisk":
                result = MarkerStyle.Asterisk;
                return true;
            case "half-filled-square":
                result = MarkerStyle.HalfFilledSquare;
                return true;
            case "half-filled-circle":
                result = MarkerStyle.HalfFilledCircle;
                return true;
            case "cross":
                result = MarkerStyle.Cross;
                return true;
            case "null-marker":
                result = MarkerStyle.NullMarker;
                return true;
        }
        // An unknown name throws here instead of returning false, so callers cannot rely on the
        // usual Try pattern to avoid exceptions.
        throw new ArgumentException($"{value} has not supported value.");
    }
}
