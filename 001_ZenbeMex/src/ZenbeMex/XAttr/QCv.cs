/*
 * Attribute for types, methods and properties that records a single wCl value. The constructor
 * assigns it through the t property.
 */
using System;
using System.Diagnostics;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
internal sealed class QCv : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private wCl kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public wCl t
	{
		get
		{
			return this.kind;
		}
		set
		{
			this.kind = value;
		}
	}

	public QCv(wCl kind)
	{
		this.t = kind;
	}
}
