using System.Collections.Generic;

/// <summary>
/// Holds a private static table that labels the value 0 as above sea level and 1 as below sea
/// level.
/// </summary>
internal sealed class SeaLevelLabels : EnumValueInterpreter3<int>
{
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
	{
		{ 0, "Above Sea Level" },
		{ 1, "Below Sea Level" }
	};
}
