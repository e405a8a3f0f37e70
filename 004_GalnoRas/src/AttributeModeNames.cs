internal sealed class AttributeModeNames : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Only codes 0, 1 and 2 have a name here.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<int, string> Names = new System.Collections.Generic.Dictionary<int, string>()
    {
        {0, "Enable"},
        {1, "Disable"},
        {2, "IR AF Assist Beam Only"},
    };
}
