/*
 * Class attribute that can be applied more than once and exposes a settable Key string and an mzl
 * Owner through properties hidden from the debugger; the constructor assigns neither, so Key is
 * null until set.
 */
using System.Diagnostics;

[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
internal sealed class MappingAttribute2 : AttributeBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string key;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private mzl owner;

	public MappingAttribute2(System.Type attributedType)
	{
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public string Key
	{
		get
		{
			return key;
		}
		set
		{
			key = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public mzl Owner
	{
		get
		{
			return owner;
		}
		set
		{
			owner = value;
		}
	}
}
