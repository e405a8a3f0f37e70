using System.Collections.Generic;

/// <summary>
/// Display names of the selection actions.
/// </summary>
internal sealed class SelectionActionNames : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Keys are the selection action values 0 to 3; any other value has no entry here.
    /// </summary>
    private static readonly Dictionary<int, string> Names = new Dictionary<int, string>
    {
        { 0, "Cancel selected" },
        { 1, "Erase selected" },
        { 2, "Erase RAW selected" },
        { 3, "Erase non-RAW selected" }
    };
}
