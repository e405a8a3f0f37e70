/*
 * Maps the integer codes 0 to 3 of an image metadata field to display text for
 * EnumValueInterpreter3; codes 0 and 1 carry different wording depending on the model.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Formats;
using GalnoRas.Metadata.Formats.Image;

internal sealed class DescriptionLookup : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> descriptions = new Dictionary<int, string>
    {
        { 0, "Standard (50D, 60D, 500D, 550D, 600D, 1100D, 5DmkII and 7D) Off (other models)" },
        { 1, "Low(50D, 60D, 500D, 550D, 600D, 1100D, 5DmkII and 7D) On (other models)" },
        { 2, "Strong" },
        { 3, "Off" }
    };
}
