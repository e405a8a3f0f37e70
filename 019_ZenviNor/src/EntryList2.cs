/*
 * Wraps a coded value as a list of entries. Each entry variant has a static Create factory that
 * builds it from a CodedValue. An entry keeps its source and owner and renders as the source's
 * built name. Count and indexer reads go to the private entries list.
 */
using System.Collections.Generic;

internal sealed partial class EntryList2 : TypedWrapper
{
	public sealed partial class EntryVariantA : Entry
	{
		internal static EntryVariantA Create(CodedValue source)
		{
			return new EntryVariantA(source);
		}
	}

	public sealed partial class EntryVariantB : Entry
	{
		internal static EntryVariantB Create(CodedValue source)
		{
			return new EntryVariantB(source);
		}
	}

	public sealed partial class EntryVariantC : Entry
	{
		internal static EntryVariantC Create(CodedValue source)
		{
			return new EntryVariantC(source);
		}
	}

	public sealed partial class EntryVariantD : Entry
	{
		internal static EntryVariantD Create(CodedValue source)
		{
			return new EntryVariantD(source);
		}
	}

	public sealed partial class TextEntry : Entry
	{
		private string unquotedText;

		internal static TextEntry Create(CodedValue source)
		{
			return new TextEntry(source);
		}

		public string GetUnquotedText()
		{
			// The unquoted text is computed once and cached. Trim strips every leading and
			// trailing quote of either kind, so "'abc'" becomes abc.
			if (unquotedText == null)
			{
				unquotedText = GetSource().BuildName().Trim('\'', '"');
			}
			return unquotedText;
		}
	}

	public class Entry
	{
		private CodedValue source;

		private EntryOwner parent;

		/// <summary>
		/// The owner and source are fixed at construction.
		/// </summary>
		internal Entry(EntryOwner parent, CodedValue source)
		{
			this.source = source;
			this.parent = parent;
		}

		public EntryOwner GetParent()
		{
			return parent;
		}

		internal CodedValue GetSource()
		{
			return source;
		}

		public override string ToString()
		{
			return source.BuildName();
		}
	}

	private List<Entry> entries = new List<Entry>();

	private EntryList2(CodedValue source)
		: base(source)
	{
	}

	internal static EntryList2 Create(CodedValue source)
	{
		return new EntryList2(source);
	}

	public bool IsEmpty()
	{
		return entries.Count == 0;
	}

	public int GetItemCount()
	{
		return entries.Count;
	}

	/// <summary>
	/// An index outside 0..GetItemCount()-1 throws ArgumentOutOfRangeException.
	/// </summary>
	public Entry this[int index]
	{
		get
		{
			return entries[index];
		}
	}
}
