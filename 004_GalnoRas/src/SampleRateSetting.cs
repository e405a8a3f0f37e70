/*
 * Maps audio quality codes to display text through a static dictionary.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Describes the audio quality values
/// </summary>
internal sealed class SampleRateSetting : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Only codes 0, for 48 kHz, and 1, for 8 kHz, have entries.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly Dictionary<int, string> m_dictionary = new Dictionary<int, string>
        (
        new KeyValuePair<int, string>[]
            {
                new KeyValuePair<int, string>(0, "High (48 kHz)"), 
                new KeyValuePair<int, string>(1, "Low (8 kHz)")
            }
        );
}
