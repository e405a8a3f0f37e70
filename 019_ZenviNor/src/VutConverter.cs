/*
 * Maps SwitchState2 values to and from "violet" and "black"; other enum values throw
 * ArgumentException.
 */
using System;

internal sealed class VutConverter : EnumConverterBase<SwitchState2>
{
    public override string Encode(SwitchState2 value)
    {
        switch (value) {
            case SwitchState2.Violet:
                return "violet";
            case SwitchState2.Black:
                return "black";
            default:
                throw new ArgumentException("Property value is not valid");
        }
    }

    public override bool TryParse(string text, out SwitchState2 value)
    {
        // Matching is case-insensitive via ToLower, so "Black" parses; unknown text throws instead
        // of returning false, and null text fails at ToLower.
        switch (text.ToLower()) {
            case "violet":
                value = SwitchState2.Violet;
                return true;
            case "black":
                value = SwitchState2.Black;
                return true;
            default:
                throw new ArgumentException("Property value is not valid");
        }
    }
}
