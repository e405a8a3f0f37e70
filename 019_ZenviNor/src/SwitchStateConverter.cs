/*
 * Converts SwitchState to and from two fixed strings. Encode maps Off and On and throws
 * ArgumentException for any other value. TryParse lower-cases the input, compares it with the same
 * two strings, and throws ArgumentException instead of returning false when neither matches.
 */
using System;

/// <summary>
/// Implements SwitchState type converter
/// </summary>
internal sealed class SwitchStateConverter : EnumConverterBase<SwitchState>
{
    #region Overridden Methods

    public override string Encode(SwitchState obj)
    {
        if (obj == SwitchState.Off)
        {
            return ResourceStrings2.GetString(-923311307);
        }

        if (obj == SwitchState.On)
        {
            return ResourceStrings2.GetString(-923331156);
        }

        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    public override bool TryParse(string value, out SwitchState obj)
    {
        string lowered = value.ToLower();

        if (lowered == ResourceStrings2.GetString(-923311307))
        {
            obj = SwitchState.Off;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923331156))
        {
            obj = SwitchState.On;
            return true;
        }

        throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }

    #endregion
}
