/*
 * An attribute allowed once per method or property and inherited by overrides, carrying an
 * AttributeValue source and an integer priority that the constructor sets to -1 by default; its
 * members are hidden from debugger views.
 */
using System;
using System.Diagnostics;
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
internal sealed class MetadataAttribute2 : Attribute {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AttributeValue source;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int priority;
	public MetadataAttribute2() {
		Priority = -1;
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public AttributeValue Source {
		get { return source; }
		set { source = value; }
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Priority {
		get { return priority; }
		set { priority = value; }
	}
}
