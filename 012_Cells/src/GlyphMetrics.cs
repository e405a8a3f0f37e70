/*
 * Mutable value type holding nine plain numbers, two ushort and seven int. Each field is read and
 * written through its own getter and setter, with no checks or links between fields. A default
 * instance has every field zero.
 */
using System.Diagnostics;

internal struct GlyphMetrics
{
	/// <summary>
	/// The debugger hides all these fields from its variable views, so read them through the
	/// getters.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ushort kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ushort level;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int start;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int end;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int row;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int parent;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int column;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int depth;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int tag;

	internal ushort GetKind()
	{
		return kind;
	}

	/// <summary>
	/// Setters store values as given. Called on a copy of the struct, for example one read from a
	/// list, they change only that copy.
	/// </summary>
	internal void SetKind(ushort value)
	{
		kind = value;
	}

	internal ushort GetLevel()
	{
		return level;
	}

	internal void SetLevel(ushort value)
	{
		level = value;
	}

	internal int GetStart()
	{
		return start;
	}

	internal void SetStart(int value)
	{
		start = value;
	}

	internal int GetEnd()
	{
		return end;
	}

	internal void SetEnd(int value)
	{
		end = value;
	}

	internal int GetRow()
	{
		return row;
	}

	internal void SetRow(int value)
	{
		row = value;
	}

	internal int GetParent()
	{
		return parent;
	}

	internal void SetParent(int value)
	{
		parent = value;
	}

	internal int GetColumn()
	{
		return column;
	}

	internal void SetColumn(int value)
	{
		column = value;
	}

	internal int GetDepth()
	{
		return depth;
	}

	internal void SetDepth(int value)
	{
		depth = value;
	}

	internal int GetTag()
	{
		return tag;
	}

	internal void SetTag(int value)
	{
		tag = value;
	}
}
