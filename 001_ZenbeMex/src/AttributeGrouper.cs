/// <summary>
/// Merges runs of adjacent child elements that share the same non-empty value of one attribute,
/// recursing first so that children are grouped before their parent. Each run of two or more loses
/// that attribute from its members. The value then moves onto the parent if the run covers all of a
/// nested element's children; otherwise it is set on the node that zCeiFn returns for the run.
/// </summary>
internal static class AttributeGrouper
{
	internal static void GroupAttributes(aCe element)
	{
		GroupChildren(element, isNested: false);
	}

	private static void GroupChildren(aCe element, bool isNested)
	{
		foreach (VCE item in element.Y())
		{
			if (item is aCe childElement)
			{
				GroupChildren(childElement, isNested: true);
			}
		}
		string current = string.Empty;
		int start = 0;
		int count = 0;
		// Runs one step past the last child, where an empty sentinel value ends and flushes the
		// final run.
		for (int index = 0; index <= element.Y().zCeiFm(); index++)
		{
			string value = ((index < element.Y().zCeiFm()) ? GetGroupingValue(element.Y()[index]) : string.Empty);
			if (value != current)
			{
				if (current != string.Empty && count > 1)
				{
					RemoveAttributeFromRange(element.Y(), start, count);
					if (start == 0 && count == element.Y().zCeiFm() && isNested)
					{
						element.M().t(YFP.O(-745827814));
						element.M().c(new fCe(YFP.O(-745827814), current));
					}
					else
					{
						WrapRange(element.Y(), start, count, current);
						index = start + 1;
					}
				}
				start = index;
				count = 1;
				current = value;
			}
			else
			{
				count++;
			}
		}
	}

	private static string GetGroupingValue(VCE node)
	{
		if (!(node is aCe element))
		{
			return string.Empty;
		}
		return ((ZCr)element).ZCriFe(YFP.O(-745827814), string.Empty);
	}

	private static void WrapRange(zCe nodes, int start, int count, string value)
	{
		nodes.zCeiFn(YFP.O(-745914563), start, count).M().c(new fCe(YFP.O(-745827814), value));
	}

	private static void RemoveAttributeFromRange(zCe nodes, int start, int count)
	{
		for (int i = 0; i < count; i++)
		{
			if (nodes[start + i] is aCe element && element.I() != wCe.d)
			{
				element.M().t(YFP.O(-745827814));
			}
		}
	}
}
