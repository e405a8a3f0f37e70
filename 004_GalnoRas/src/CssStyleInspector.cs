/*
 * Answers whether any item held by the export context contains a given CSS property name. Each of
 * the four checks scans the items from last to first and returns true at the first match, or false
 * when there are no items. The test is a plain substring match on the item text.
 */
using System;

internal sealed class CssStyleInspector
{
	private readonly ExportContext2 context;

	internal CssStyleInspector(ExportContext2 handler)
	{
		this.context = handler;
	}

	internal bool HasLetterSpacing()
	{
		for (int i = this.context.GetItemCount() - 1; i >= 0; i--)
		{
			if (this.context.GetItems()[i].Contains("letter-spacing"))
			{
				return true;
			}
		}
		return false;
	}

	internal bool HasFontSize()
	{
		for (int i = this.context.GetItemCount() - 1; i >= 0; i--)
		{
			if (this.context.GetItems()[i].Contains("font-size"))
			{
				return true;
			}
		}
		return false;
	}

	internal bool HasColor()
	{
		// A substring match, so an item with "background-color" also returns true here.
		for (int i = this.context.GetItemCount() - 1; i >= 0; i--)
		{
			if (this.context.GetItems()[i].Contains("color"))
			{
				return true;
			}
		}
		return false;
	}

	internal bool HasTextTransform()
	{
		for (int i = this.context.GetItemCount() - 1; i >= 0; i--)
		{
			if (this.context.GetItems()[i].Contains("text-transform"))
			{
				return true;
			}
		}
		return false;
	}
}
