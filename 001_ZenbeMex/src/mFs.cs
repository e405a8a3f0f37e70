/*
 * This attribute holds two fixed strings, read through b and m, plus four optional strings K, I, V
 * and U that a use site can set as named arguments. AllowMultiple lets one target carry several
 * instances. Inherited = false keeps the attribute off derived types.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
internal sealed class mFs : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string first;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string second;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string kValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string iValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string vValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string uValue;

	public string b()
	{
		return first;
	}

	public string m()
	{
		return second;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public string K
	{
		get
		{
			return kValue;
		}
		set
		{
			kValue = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public string I
	{
		get
		{
			return iValue;
		}
		set
		{
			iValue = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public string V
	{
		get
		{
			return vValue;
		}
		set
		{
			vValue = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public string U
	{
		get
		{
			return uValue;
		}
		set
		{
			uValue = value;
		}
	}

	/// <summary>
	/// first and second are readonly, so only this constructor fixes them. K, I, V and U stay null
	/// unless they are named at the use site.
	/// </summary>
	public mFs(string first, string second)
	{
		this.first = first;
		this.second = second;
	}
}
