/*
 * Converts ResourcePayload values to and from their names. Encode returns the member name with its
 * original casing, while TryParse lowercases the key before matching, so "TOP" and "top" both
 * parse. Both methods throw ArgumentException for anything outside the five members, so TryParse
 * never returns false.
 */
using System;

internal sealed class TokenFormatConverter : ValueConverter<ResourcePayload>
{
    public override string Encode(ResourcePayload enumValue)
    {
        switch (enumValue)
        {
            case ResourcePayload.Left: return "Left";
            case ResourcePayload.Top: return "Top";
            case ResourcePayload.Right: return "Right";
            case ResourcePayload.Bottom: return "Bottom";
            case ResourcePayload.StartRow: return "StartRow";
            default:
                throw new ArgumentException("Unknown enum key name : ColorPlacements.");
        }
    }

    public override bool TryParse(string key, out ResourcePayload pixelOrder)
    {
        const string top = "top";
        const string left = "left";
        const string right = "right";
        const string bottom = "bottom";
        const string startRow = "startrow";

        // ToLower uses the current culture, and a null key throws NullReferenceException here
        // before any match.
        switch (key.ToLower())
        {
            case top:
                pixelOrder = ResourcePayload.Top;
                return true;
            
            case left:
                pixelOrder = ResourcePayload.Left;
                return true;

            case right:
                pixelOrder = ResourcePayload.Right;
                return true;

            case bottom:
                pixelOrder = ResourcePayload.Bottom;
                return true;

            case startRow:
                pixelOrder = ResourcePayload.StartRow;
                return true;

            default:
                throw new ArgumentException("Unknown enum key name : ColorPlacements.");
        }
    }
}
