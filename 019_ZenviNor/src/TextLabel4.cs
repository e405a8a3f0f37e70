/*
 * Keeps the name behind the ComponentBase GetName and SetName overrides in a private field that is
 * hidden from debugger views.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class TextLabel4 : ComponentBase, ICaptioned4, IStyleInfo
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string name;

	[SpecialName]
	public override string GetName()
	{
		return name;
	}

	[SpecialName]
	public override void SetName(string value)
	{
		name = value;
	}
}
