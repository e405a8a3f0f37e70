/*
 * Tracks the nesting of open HtmlTextWriterTag values as a stack, with the innermost tag on top;
 * PeekTag and IsCurrent throw InvalidOperationException when the stack is empty.
 */
using System.Collections;
using System.Text;
using System.Web.UI;

internal sealed class TagStack
{
	private readonly Stack tags = new Stack();

	internal int GetDepth()
	{
		return tags.Count;
	}

	internal HtmlTextWriterTag PeekTag()
	{
		return (HtmlTextWriterTag)tags.Peek();
	}

	internal bool IsCurrent(HtmlTextWriterTag tag)
	{
		return PeekTag() == tag;
	}

	internal bool ContainsTag(HtmlTextWriterTag tag)
	{
		return tags.Contains(tag);
	}

	internal void PushTag(HtmlTextWriterTag tag)
	{
		tags.Push(tag);
	}

	internal void PopTag()
	{
		tags.Pop();
	}

	public override string ToString()
	{
		if (tags.Count == 0)
		{
			return base.ToString();
		}
		StringBuilder stringBuilder = new StringBuilder();
		bool flag = true;
		// Stack enumerates from the top, and each tag is inserted at the front, so Html, Body and
		// Div pushed in that order print as Html, Body, Div, joined by the pooled separator.
		foreach (object item in tags)
		{
			if (!flag)
			{
				stringBuilder.Insert(0, StringPool.Lookup(-187773958));
			}
			stringBuilder.Insert(0, item.ToString());
			flag = false;
		}
		return stringBuilder.ToString();
	}
}
