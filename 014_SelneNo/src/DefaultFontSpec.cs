using System;
using Newtonsoft.Json;

/// <summary>
/// Represents a float value that supports conversion to other types.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class DefaultFontSpec : FloatValue4, IConvertible
{
    public override BaseValue Clone()
    {
        // The copy carries only Value.
        var defaultFontSpec = new DefaultFontSpec(Value);
        return defaultFontSpec;
    }
}
