/*
 * Keeps media-query entries in a list that never holds null, renders them comma-separated, and
 * builds them from parsed CSS component values. Parse walks the components once, collecting text
 * into a pooled StringBuilder and cutting an entry at each comma token. Equality checks reference
 * identity, then null, then count, and leaves the element comparison to SequenceSetEquals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

internal sealed class CommaSeparatedList : IList<MediaQueryContent>, ICollection<MediaQueryContent>, IEnumerable<MediaQueryContent>, IEnumerable, IEquatable<CommaSeparatedList>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<MediaQueryContent> items = new List<MediaQueryContent>();
	public IEnumerator<MediaQueryContent> GetEnumerator()
	{
		// Boxes List's struct enumerator behind the interface, so changing the list during
		// enumeration still throws from that enumerator.
		return (IEnumerator<MediaQueryContent>)items.GetEnumerator();
	}
	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
	public void Add(MediaQueryContent item)
	{
		// Add, Insert and the indexer setter all reject null, so stored entries are never null;
		// Contains, Remove and IndexOf also throw on null instead of returning false or -1.
		if (item == null)
		{
			throw new ArgumentNullException("item");
		}
		items.Add(item);
	}
	public void Clear()
	{
		items.Clear();
	}
	public bool Contains(MediaQueryContent item)
	{
		if (item == null)
		{
			throw new ArgumentNullException("item");
		}
		return items.Contains(item);
	}
	public void CopyTo(MediaQueryContent[] array, int arrayIndex)
	{
		items.CopyTo(array, arrayIndex);
	}
	public bool Remove(MediaQueryContent item)
	{
		if (item == null)
		{
			throw new ArgumentNullException("item");
		}
		return items.Remove(item);
	}
	public int Count => items.Count;
	public bool IsReadOnly => false;
	public int IndexOf(MediaQueryContent item)
	{
		if (item == null)
		{
			throw new ArgumentNullException("item");
		}
		return items.IndexOf(item);
	}
	public void Insert(int index, MediaQueryContent item)
	{
		if (item == null)
		{
			throw new ArgumentNullException("item");
		}
		items.Insert(index, item);
	}
	public void RemoveAt(int index)
	{
		items.RemoveAt(index);
	}
	public MediaQueryContent this[int index]
	{
		get
		{
			return items[index];
		}
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			items[index] = value;
		}
	}
	public override string ToString()
	{
		if (items.Count == 0)
		{
			return string.Empty;
		}
		StringBuilder sb = StringBuilderPool.Acquire();
		// Every entry except the last is followed by ", ", so ["screen", "print"] becomes "screen,
		// print" with no trailing separator.
		for (int i = 0; i < items.Count - 1; i++)
		{
			MediaQueryContent item = items[i];
			sb.Append(item);
			sb.Append(", ");
		}
		sb.Append(items[items.Count - 1]);
		// Hands the pooled builder back while producing the string.
		return StringBuilderPool.GetStringAndRelease(sb);
	}
	public override bool Equals(object obj)
	{
		return AreEqual(this, obj as CommaSeparatedList);
	}
	public bool Equals(CommaSeparatedList other)
	{
		return AreEqual(this, other);
	}
	public static bool AreEqual(CommaSeparatedList left, CommaSeparatedList right)
	{
		if ((object)left == right)
		{
			return true;
		}
		if (left == null || right == null)
		{
			return false;
		}
		// Different counts fail fast, before any element comparison.
		if (left.Count != right.Count)
		{
			return false;
		}
		return SequenceUtilities.SequenceSetEquals(left, right);
	}
	public static CommaSeparatedList Parse(List<ComponentValue2> components)
	{
		// Null or empty input yields null, not an empty list.
		if (SequenceUtilities.IsNullOrEmpty(components))
		{
			return null;
		}
		CommaSeparatedList list = new CommaSeparatedList();
		StringBuilder stringBuilder = StringBuilderPool.Acquire();
		for (int index = 0; index < components.Count; index++)
		{
			ComponentValue2 component = components[index];
			if (component.GetKind() == ComponentValueKind.PreservedToken && component.GetToken().GetTokenKind() == CssTokenKind.WhitespaceToken)
			{
				// Each whitespace token becomes one space; trimming when an entry is cut removes
				// spaces at its ends.
				stringBuilder.Append(' ');
			}
			else if (component.GetKind() == ComponentValueKind.PreservedToken && component.GetToken().GetTokenKind() == CssTokenKind.CommaToken)
			{
				// A comma always emits an entry, even when nothing precedes it, so "a,,b" yields
				// "a", "" and "b". For [screen, ws, comma, ws, print] the builder holds "screen "
				// here and the entry is "screen".
				MediaQueryContent item = new MediaQueryContent(stringBuilder.ToString().Trim());
				list.Add(item);
				// The same builder is reused for the next entry and is released only after the
				// loop.
				StringBuilderUtils.Clear(stringBuilder);
			}
			else
			{
				stringBuilder.Append(component);
			}
		}
		// Unlike a comma, the trailing segment is dropped when blank; both branches release the
		// builder so it always returns to the pool.
		if (!StringBuilderUtils.IsBlank(stringBuilder))
		{
			MediaQueryContent item2 = new MediaQueryContent(StringBuilderPool.GetStringAndRelease(stringBuilder).Trim());
			list.Add(item2);
		}
		else
		{
			StringBuilderPool.GetStringAndRelease(stringBuilder);
		}
		return list;
	}
}
