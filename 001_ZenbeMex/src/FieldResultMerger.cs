/*
 * Collapses each run of adjacent child elements that have a looked-up name, at most one text child
 * and equal attribute keys into the run's first element, joining their texts, and recurses into
 * other child elements; the joined text is written back only when the run ends.
 */
using System;
using System.Text;

internal static class FieldResultMerger
{
	/// <summary>
	/// Merges the texts of adjacent result elements that have the same attributes.
	/// </summary>
	internal static void MergeFieldResults(ElementNode4 element)
	{
		ElementNode4 current = null;
		string currentId = string.Empty;
		StringBuilder text = new StringBuilder();
		int i = 0;
		// The extra pass at index Count has no child and flushes the last pending run.
		while (i <= element.GetChildren2().Count())
		{
			ElementNode4 child = null;
			if (i < element.GetChildren2().Count())
			{
				child = element.GetChildren2()[i] as ElementNode4;
			}
			i++;
			if (child != null && child.GetName2() == StringTable2.Lookup(-2076940222) && child.GetChildren2().Count() <= 1)
			{
				string childText = string.Empty;
				if (child.GetChildren2().Count() == 1)
				{
					TextNode2 textNode = child.GetChildren2()[0] as TextNode2;
					// A single non-text child gives null text, so that element ends the run
					// instead of joining it.
					childText = textNode != null ? textNode.GetText() : null;
				}
				string id = GetAttributesKey(child);
				if (childText != null)
				{
					if (current == null || id != currentId)
					{
						SetText(current, text.ToString());
						current = child;
						currentId = id;
						text.Length = 0;
					}
					else
					{
						// Later members are removed and the index is stepped back so the sibling
						// shifting into this slot is not skipped; for example texts "a", "b", "c"
						// leave one element holding "abc".
						child.Data.GetChildren2().Remove(child);
						i--;
					}
					text.Append(childText);
					continue;
				}
			}
			SetText(current, text.ToString());
			current = null;
			if (child != null)
			{
				MergeFieldResults(child);
			}
		}
	}

	private static void SetText(ElementNode4 element, string text)
	{
		if (element != null)
		{
			if (element.GetChildren2().Count() > 0)
			{
				element.GetChildren2().Remove(element.GetChildren2()[0]);
			}
			element.GetChildren2().Add(new TextNode2(text));
		}
	}

	private static string GetAttributesKey(ElementNode4 element)
	{
		if (element.GetAttributes().Count() == 0)
		{
			return string.Empty;
		}
		ItemMap<string> attributes = new ItemMap<string>();
		foreach (Attribute3 attribute in element.GetAttributes())
		{
			attributes.Add(attribute.GetName(), attribute.GetValue());
		}
		StringBuilder key = new StringBuilder();
		for (int i = 0; i < attributes.Count; i++)
		{
			key.Append(attributes.GetKeyAt(i));
			key.Append(StringTable2.Lookup(-2076195158));
			key.Append(attributes.GetValueAt(i));
			key.Append(StringTable2.Lookup(-2076259278));
		}
		return key.ToString();
	}
}
