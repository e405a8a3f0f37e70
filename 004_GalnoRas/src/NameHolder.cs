/*
 * Event arguments that pass a font descriptor to the base and carry a name string fixed at
 * construction.
 */
using System.Diagnostics;

internal sealed class NameHolder : PropertiesEventArgs<FontDescriptor>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string name;

	public NameHolder(FontDescriptor font, string value)
		: base(font)
	{
		SetName(value);
	}

	public string GetName()
	{
		return name;
	}

	private void SetName(string value)
	{
		name = value;
	}
}
