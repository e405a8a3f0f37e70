/*
 * A mutable struct holding a parsed document and three lists, each behind a get/set pair. Because
 * it is a struct, changing a copy leaves the original's fields as they were.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;

internal struct ResourceLists
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ParsedDocument root;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private global::System.Collections.Generic.IList<CssRuleEntry> entries;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private global::System.Collections.Generic.IList<ConfigEntry> notes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private global::System.Collections.Generic.IList<ConfigSection> markers;

	internal ParsedDocument GetRoot()
	{
		return this.root;
	}

	internal void SetRoot(ParsedDocument value)
	{
		this.root = value;
	}

	internal global::System.Collections.Generic.IList<CssRuleEntry> GetEntries()
	{
		return this.entries;
	}

	/// <summary>
	/// SetEntries is overloaded by list element type, so the argument's static type picks the
	/// field: CssRuleEntry lists go to entries, ConfigEntry lists to notes and ConfigSection lists
	/// to markers.
	/// </summary>
	internal void SetEntries(global::System.Collections.Generic.IList<CssRuleEntry> value)
	{
		this.entries = value;
	}

	internal global::System.Collections.Generic.IList<ConfigEntry> GetNotes()
	{
		return this.notes;
	}

	internal void SetEntries(global::System.Collections.Generic.IList<ConfigEntry> value)
	{
		this.notes = value;
	}

	internal global::System.Collections.Generic.IList<ConfigSection> GetMarkers()
	{
		return this.markers;
	}

	internal void SetEntries(global::System.Collections.Generic.IList<ConfigSection> value)
	{
		this.markers = value;
	}
}
