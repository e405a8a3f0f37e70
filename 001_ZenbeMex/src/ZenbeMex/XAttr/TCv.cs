/*
 * Attribute for constructors and methods that holds two strings, exposed as the settable
 * properties b and m.
 */
using System;
using System.Diagnostics;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
internal sealed class TCv : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string first;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string second;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public string b
	{
		get
		{
			return this.first;
		}
		set
		{
			this.first = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public string m
	{
		get
		{
			return this.second;
		}
		set
		{
			this.second = value;
		}
	}

	/// <summary>
	/// The first argument goes to b and the second to m, so swapping the arguments swaps what
	/// readers of b and m see. Both properties can still be reassigned afterwards.
	/// </summary>
	public TCv(string first, string second)
	{
		this.b = first;
		this.m = second;
	}
}
