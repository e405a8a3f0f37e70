using System.Collections.Generic;

internal sealed class ToggleState : EnumValueInterpreter3<int>
{
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> names = new Dictionary<int, string>{{0, "Disable"}, {1, "Enable"}};
}
