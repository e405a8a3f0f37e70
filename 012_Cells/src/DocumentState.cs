/*
 * Holds per-document state for a workbook: a cross-reference table created with the state, plus
 * attributes and byte chunks that are created lazily. It computes a size total from the table and
 * the chunks.
 */
using System.Collections;

internal sealed class DocumentState
{
	[TrackedAttribute]
	private Workbook3 workbook;

	internal AttributeSet3 attributes;

	private XrefTable xrefTable;

	private ArrayList chunks;

	private ContextKind2 contextKind;

	internal DocumentState(Workbook3 workbook, ContextKind2 contextKind)
	{
		this.workbook = workbook;
		xrefTable = new XrefTable(this);
		this.contextKind = contextKind;
	}

	/// <summary>
	/// Deep-copies chunks, cloning each byte array, and copies attributes from source; this
	/// instance keeps its own workbook, context kind and cross-reference table.
	/// </summary>
	internal void CopyFrom(DocumentState source)
	{
		if (source.chunks != null)
		{
			chunks = new ArrayList();
			foreach (byte[] item in source.chunks)
			{
				byte[] array = new byte[item.Length];
				System.Array.Copy(item, 0, array, 0, item.Length);
				chunks.Add(array);
			}
		}
		else
		{
			chunks = null;
		}
		if (source.attributes != null)
		{
			attributes = new AttributeSet3();
			attributes.bqtn(source.attributes);
		}
		else
		{
			attributes = null;
		}
	}

	internal ContextKind2 GetContext()
	{
		return contextKind;
	}

	internal AttributeSet3 GetAttributes()
	{
		return attributes ?? (attributes = new AttributeSet3());
	}

	internal XrefTable GetLayout()
	{
		return xrefTable;
	}

	internal EntryRef Measure(ShapeCollection2 shapes, DocumentState state)
	{
		return GetLayout().AddEntry(shapes, state);
	}

	internal int GetMetric(int id)
	{
		return GetLayout().FindEntryOffset(id);
	}

	internal ArrayList GetChunks()
	{
		return chunks ?? (chunks = new ArrayList());
	}

	/// <summary>
	/// Unlike GetChunks, this returns null instead of creating the list when none exists.
	/// </summary>
	internal ArrayList PeekChunks()
	{
		return chunks;
	}

	internal int ComputeSize()
	{
		// Example: a layout size of 4 with chunks of 10 and 20 bytes gives 8 + 4 + 30 = 42; with
		// no chunks, or an empty list, it gives 8 + 4 + 50 = 62.
		int num = 8 + GetLayout().GetSize();
		if (chunks == null || chunks.Count == 0)
		{
			num += 50;
		}
		else
		{
			foreach (byte[] item in chunks)
			{
				num += item.Length;
			}
		}
		return num;
	}

	internal int WriteAttribute(byte[] data, string name)
	{
		return GetAttributes().bqtn(data, name);
	}

	internal Workbook3 GetSource()
	{
		return workbook;
	}
}
