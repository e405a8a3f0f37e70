/*
 * Holds TemplateNode entries in a CollectionBase list. Entries are appended with AddEntry, read by
 * position through the indexer and found by source name with FindByName. ToText renders the whole
 * list into a string through ReportArchiveWriter, together with the entries of the Context4 given
 * at construction.
 */
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

#pragma warning disable 1591
#pragma warning disable 0169

internal sealed class ItemList2 : System.Collections.CollectionBase
{
	[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private readonly Context4 context;

	[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string label;

	[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte[] data;

	internal ItemList2(Context4 context)
	{
		this.context = context;
	}

	internal void AddEntry(TemplateNode node)
	{
		InnerList.Add(node);
	}

	[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[IndexerName("cdfj")]
	public TemplateNode this[int index] => (TemplateNode)InnerList[index];

	#region Method's

	/// <summary>
	/// Returns the entry whose source matches the given name, or null.
	/// </summary>
	public TemplateNode FindByName(string name)
	{
		// Scans in insertion order, and the first node whose source equals name under ordinal,
		// case-sensitive string equality wins; an empty list or no match gives null.
		foreach (TemplateNode frm_header_field in this)
		{
			if (frm_header_field.GetSource() == name)
			{
				return frm_header_field;
			}
		}

		return null;
	}

	internal string ToText()
	{
		StringBuilder stringBuilder = new StringBuilder();
		StringWriter stringWriter = new StringWriter(stringBuilder);
		ReportArchiveWriter.WriteMemberList(this, context.Entries, stringWriter);
		stringWriter.Flush();
		return stringBuilder.ToString();
	}
	#endregion
}
