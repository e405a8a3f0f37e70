/// <summary>
/// Holds a fixed table that maps the integer option codes 0 and 1 to readable exposure labels.
/// </summary>
internal sealed class ExposureOptionLabels : EnumValueInterpreter3<int>
{
    readonly static System.Collections.Generic.Dictionary<int, string> accessors = new System.Collections.Generic.Dictionary<int, string>()
    {
        { 0, "Raise built-in flash" },
        { 1, "ISO speed" }
    };
}
